using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Releases what a closing view still holds: its input bindings (and their command bindings),
    /// and the closing of the frames it contains.
    /// </summary>
    public static class CleanupHelper
    {
        /// <summary>Clears the command-parameter bindings of every input binding, then the collection.</summary>
        public static void ClearInputBindings(this InputBindingCollection inputBindings)
        {
            if (inputBindings == null)
                return;

            foreach (var inputBinding in inputBindings.OfType<InputBinding>().ToList())
                BindingOperations.ClearAllBindings(inputBinding);

            inputBindings.Clear();
        }

        /// <summary>Tells every descendant that is an IClosingFrame that its frame is closing.</summary>
        public static void InvokeClosingFrameForChildren(DependencyObject parent)
        {
            if (parent == null)
                return;

            int count = parent is Visual ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is IClosingFrame closingFrame)
                    closingFrame.ClosingFrame();
                else
                    InvokeClosingFrameForChildren(child);
            }
        }
    }
}
