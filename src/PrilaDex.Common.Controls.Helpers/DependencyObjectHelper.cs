using System.Windows;
using System.Windows.Data;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>Drops the bindings an element holds, so that its sources no longer keep it alive.</summary>
    public static class DependencyObjectHelper
    {
        public static void ClearBindings(DependencyObject element)
        {
            if (element != null)
                BindingOperations.ClearAllBindings(element);
        }
    }
}
