using System;
using System.ComponentModel;
using System.Reflection;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Extension methods of the common tools.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The text of the enum member's DescriptionAttribute, or the member's name without one.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>(false);
            return attribute != null ? attribute.Description : name;
        }
    }
}
