/*
 * Wraps a dialog view model in a DynamicDialogBox, shows the box through the shell navigator, and
 * returns the result the box recorded when it closed. The constructor binds the box to the view
 * model and subscribes to every action element in both action panels. When an element's state
 * change asks to close the dialog, the box closes with that element's new state as its result.
 * Dispose removes those subscriptions, disposes any disposable panel elements and the message
 * panel while ignoring their exceptions, and then raises Disposed at most once.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using PrilaDex.Common.Interfaces.DynamicDialogs.Validation;
using PrilaDex.Navigation.Interfaces;
using System;
using System.Linq;

namespace PrilaDex.Common.Controls.DynamicDialogs
{
    internal partial class DynamicDialog : IDynamicDialog
    {
        private readonly DynamicDialogBox dialog;
        private readonly IDialogDefinitionViewModel viewModel;
        private readonly IShellNavigator2 shellNavigator;

        public bool IsDisposed { get; private set; } = false;
        public event EventHandler Disposed;

        internal DynamicDialog(IDialogDefinitionViewModel viewModel, IShellNavigator2 shellNavigator)
        {
            // Only the view model is checked for null; the navigator is stored as given and is
            // first used in ShowDialog.
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            this.shellNavigator = shellNavigator;
            this.dialog = new DynamicDialogBox() { DataContext = this.viewModel };
            // Only elements already in the panels at this point are subscribed, because the
            // handlers are attached once here and not on collection changes.
            RegisterStateChanged();
        }

        public object ShowDialog(bool disposeAfterClose)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(typeof(DynamicDialog).FullName);

            try
            {
                this.shellNavigator.ShowDialog(dialog, new OpenViewParams() { Title = this.viewModel.Title, WindowLayoutType = WindowLayoutType.Content });
                // Result is read only after the navigator call returns, so it holds whatever the
                // last RequestForClosingDialog stored, or null if none was made.
                return this.dialog.Result;
            }
            finally
            {
                // This runs in finally, so with disposeAfterClose set the dialog is disposed even
                // when showing it throws.
                if (disposeAfterClose)
                    Dispose();
            }
        }

        private void ActionPanel_ActionStateChanged(object sender, StateChangedEventArgs args)
        {
            // A state change that does not ask to close the dialog is ignored, and the new state
            // only becomes the result on a closing change.
            if (args.ShouldCloseDialog)
                this.dialog.RequestForClosingDialog(args.NewState);
        }

        private void DynamicActionPanel_ActionStateChanged(object sender, StateChangedEventArgs args)
        {
            if (args.ShouldCloseDialog)
                this.dialog.RequestForClosingDialog(args.NewState);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DynamicDialog()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls, or a finalizer after an explicit Dispose, do
            // nothing further.
            if (IsDisposed)
                return;

            // From the finalizer, disposing is false, so the panels are not touched and the dialog
            // is only marked disposed.
            if (disposing)
            {
                UnregisterStateChanged();
                // OfType skips elements that are not IDisposable, and TryDispose keeps one failing
                // element from stopping the rest.
                viewModel.ActionsPanel?
                    .OfType<IDisposable>()
                    .ForEach(TryDispose);

                viewModel.DynamicActionsPanel?
                    .OfType<IDisposable>()
                    .ForEach(TryDispose);


                viewModel.SummaryPanel?
                    .OfType<IDisposable>()
                    .ForEach(TryDispose);

                TryDispose(this.viewModel.MessagePanel as IDisposable);
            }

            this.IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        private void RegisterStateChanged()
        {
            if(viewModel.ActionsPanel != null)
            {
                foreach (IActionElementDefinition actionElement in viewModel.ActionsPanel)
                    actionElement.ActionStateChanged += ActionPanel_ActionStateChanged;
            }

            if (viewModel.DynamicActionsPanel != null)
            {
                foreach (IActionElementDefinition actionElement in viewModel.DynamicActionsPanel)
                    actionElement.ActionStateChanged += DynamicActionPanel_ActionStateChanged;
            }
        }

        private void UnregisterStateChanged()
        {
            // Unsubscription walks the panels as they are now, so it covers elements present both
            // now and at construction.
            if (viewModel.ActionsPanel != null)
            {
                foreach (IActionElementDefinition actionElement in viewModel.ActionsPanel)
                {
                    try
                    {
                        actionElement.ActionStateChanged -= ActionPanel_ActionStateChanged;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (viewModel.DynamicActionsPanel != null)
            {
                foreach (IActionElementDefinition actionElement in viewModel.DynamicActionsPanel)
                {
                    try
                    {
                        actionElement.ActionStateChanged -= DynamicActionPanel_ActionStateChanged;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void TryDispose(IDisposable disposable)
        {
            try
            {
                disposable?.Dispose();
            }
            catch
            {
            }
        }
    }
}
