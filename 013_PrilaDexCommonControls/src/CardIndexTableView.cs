/*
 * A TableView whose row-navigation mode uses a CardIndexSelectionStrategy backed by a
 * CardIndexSelectionState it owns. The state is created once and passed to every strategy the view
 * creates, so the selection survives when the strategy is recreated. CloneSelection and
 * RestoreSelectedItems let callers take a copy of the selection and put it back later. Closing
 * clears the selection and closes floating popup containers, and disposal releases bindings, the
 * strategy and the state.
 */
using System;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls.Helpers;

namespace PrilaDex.Common.Controls
{
    public class CardIndexTableView : TableView, IClosingFrame, IDisposable
    {
        public CardIndexTableView()
        {
            // This class-wide binding maps F5 on every TableView to
            // ApplicationCommands.NotACommand, a command that does nothing.
            CommandManager.RegisterClassInputBinding(
                typeof(TableView), new InputBinding(ApplicationCommands.NotACommand, new KeyGesture(Key.F5)));
        }

        public CardIndexSelectionState CloneSelection()
        {
            return state_.Clone();
        }

        protected override SelectionStrategyBase CreateSelectionStrategy()
        {
            // Only row navigation gets the id-based strategy; other navigation styles use the base
            // strategy and keep no state.
            if (NavigationStyle == GridViewNavigationStyle.Row)
            {
                if (null == state_)
                    state_ = new CardIndexSelectionState();
                SelectionStrategy = new CardIndexSelectionStrategy(this, state_);
            }
            else
            {
                SelectionStrategy = base.CreateSelectionStrategy();
            }
            return SelectionStrategy;
        }

        public void RestoreSelectedItems(CardIndexSelectionState selection)
        {
            // The given state replaces the view's own, and a new strategy built on it immediately
            // re-applies it to the grid.
            var ss = new CardIndexSelectionStrategy(this, state_ = selection);
            SelectionStrategy = ss;
            ss.RestoreSelectedItems();
        }

        public SelectionStrategyBase SelectionStrategy { get; private set; } = null;

        public void ClosingFrame()
        {
            (SelectionStrategy as CardIndexSelectionStrategy)?.ClosingFrame();
            ClosePopupWindows();
        }

        private void ClosePopupWindows()
        {
            // The loop goes over a list copy of the logical children while closing each
            // FloatingContainer among them.
            foreach (var child in LogicalChildren.ToList())
            {
                var fc = child as FloatingContainer;
                fc?.Close();
            }
        }

        private CardIndexSelectionState state_;

        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    CleanupHelper.ClearInputBindings(InputBindings);
                    System.Windows.Data.BindingOperations.ClearAllBindings(this);

                    (SelectionStrategy as IDisposable)?.Dispose();
                    // The strategy disposes the same state just before this call, so this second
                    // dispose is a no-op because of the state's disposed flag.
                    state_?.Dispose();
                }
                Header = null;
                Navigation = null;
                SelectionStrategy = null;
                state_ = null;

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
