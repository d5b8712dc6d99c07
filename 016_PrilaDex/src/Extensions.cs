/*
 * Helpers for a timer-based async wait and for walking a WinForms control tree to find controls
 * that need cross-thread invocation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Timers;


namespace PrilaDex
{   

    public static class Extensions
    {
        /// <summary>
        /// Returns a task completed by a one-shot System.Timers.Timer; AutoReset false makes it
        /// fire once, and the task completes on the timer's thread, not the caller's.
        /// </summary>
        public static Task TaskDelay(double milliseconds)
        {
            var tcs = new TaskCompletionSource<bool>();
            var t = new System.Timers.Timer();
            t.Elapsed += new ElapsedEventHandler((obj, args) =>
            {
                tcs.TrySetResult(true);
            });
            t.Interval = milliseconds;
            t.AutoReset = false;
            t.Start();
            return tcs.Task;
        }

        public static IEnumerable<Control> GetAllChilds(this Control control)
        {
            IEnumerable<Control> collection = control.Controls.Cast<Control>();
            // Recursive: the descendants of every child come before the direct children
            // themselves, and the result is lazy, so each enumeration walks the tree again.
            return collection.SelectMany<Control, Control>((Control ctrl) => GetAllChilds(ctrl)).Concat<Control>(collection);
        }

        public static IEnumerable<Control> GetAllChildsToInvoke(this Control control)
        {
            return control.GetAllChilds().Where<Control>((Control x) => x.InvokeRequired);
        }

        public static bool HasChildsToInvoke(this Control control)
        {
            // Counts every matching descendant rather than stopping at the first one.
            return (control.GetAllChildsToInvoke().Count<Control>() > 0);
        }
    }
}
