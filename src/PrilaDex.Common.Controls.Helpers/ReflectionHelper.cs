/*
 * FindProperty walks from the runtime type up through BaseType, asking each level only for its own
 * declared properties, so private properties of base classes are found and the most derived
 * declaration wins. Both accessors go through it.
 */
using System;
using System.Reflection;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Reads and writes a property by name, public or not, declared on the object's type or a base type.
    /// </summary>
    public static class ReflectionHelper
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static PropertyInfo FindProperty(object obj, string propertyName)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            for (var type = obj.GetType(); type != null; type = type.BaseType)
            {
                // DeclaredOnly is needed because GetProperty on a derived type does not return
                // private members declared on its base types.
                var property = type.GetProperty(propertyName, Flags | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            throw new MissingMemberException(obj.GetType().FullName, propertyName);
        }

        public static object GetPropertyValue(object obj, string propertyName) => FindProperty(obj, propertyName).GetValue(obj, null);

        public static void SetPropertyValue(object obj, string propertyName, object value) => FindProperty(obj, propertyName).SetValue(obj, value, null);
    }
}
