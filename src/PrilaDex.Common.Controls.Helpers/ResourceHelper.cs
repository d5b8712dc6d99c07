using System.Windows;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>Looks a resource up in the application's resources by key.</summary>
    public static class ResourceHelper
    {
        /// <summary>The resource of type T under the key, or null when absent or of another type.</summary>
        public static T TryFindResource<T>(object resourceKey) where T : class
        {
            if (resourceKey == null || System.Windows.Application.Current == null)
                return null;
            return System.Windows.Application.Current.TryFindResource(resourceKey) as T;
        }

        /// <summary>The resource of type T under the key; throws when it is missing.</summary>
        public static T FindResource<T>(object resourceKey) where T : class
        {
            if (System.Windows.Application.Current == null)
                throw new ResourceReferenceKeyNotFoundException("No application resources", resourceKey);
            return (T)System.Windows.Application.Current.FindResource(resourceKey);
        }
    }
}
