using System.Linq;

namespace PrilaDex.Common.Interfaces.UserSettings
{
    /// <summary>
    /// A category of user settings: its Section properties, each marked with a SectionAttribute.
    /// </summary>
    public abstract class Category
    {
        /// <summary>The section of type T of this category; null when it has none.</summary>
        public T GetSection<T>() where T : Section
        {
            return GetType().GetProperties()
                .Where(p => typeof(T).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
                .Select(p => p.GetValue(this) as T)
                .FirstOrDefault(s => s != null);
        }
    }
}
