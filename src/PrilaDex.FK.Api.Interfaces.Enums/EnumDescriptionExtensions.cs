using System;
using System.ComponentModel;
using System.Reflection;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    public static class EnumDescriptionExtensions
    {
        /// <summary>The text of the member's DescriptionAttribute, or the member's name without one.</summary>
        public static string GetDescription<T>(this T value) where T : struct, Enum
        {
            string name = value.ToString();
            var attribute = typeof(T).GetField(name)?.GetCustomAttribute<DescriptionAttribute>(false);
            return attribute != null ? attribute.Description : name;
        }
    }
}
