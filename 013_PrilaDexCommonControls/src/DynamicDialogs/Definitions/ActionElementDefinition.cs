/*
 * Base for dialog elements that report the result of an action. Subclasses call
 * OnActionStateChanged, which raises ActionStateChanged with an action name, the state value, the
 * concrete type and a close-dialog flag. Disposal follows the standard pattern, and Dispose(bool)
 * is left empty for subclasses to override.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using StateChangedEventHandler = PrilaDex.Common.Interfaces.DynamicDialogs.StateChangedEventHandler;

namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions
{
    public abstract class ActionElementDefinition<TElement> : DialogElementDefinition<TElement>,
        IActionElementDefinition,
        IActionStateChanged,
        IDisposable
        where TElement : UIElement
    {
        public event StateChangedEventHandler ActionStateChanged;

        /// <summary>
        /// actionName is filled in by the compiler with the calling member's name unless a name is
        /// passed, so a subclass method that calls this reports its own name.
        /// </summary>
        protected virtual void OnActionStateChanged<TState>(TState state, bool shouldCloseDialog = false, [CallerMemberName]string actionName = "")
        {
            ActionStateChanged?.Invoke(this, new StateChangedEventArgs<TState>(actionName, state, GetType(), shouldCloseDialog));
        }

        #region Dispose

        /// <summary>
        /// This is implemented explicitly, so callers must cast to IDisposable. Suppressing
        /// finalization skips the later Dispose(false) call from the finalizer.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ~ActionElementDefinition()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
