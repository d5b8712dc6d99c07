/*
 * Abstract WPF base control for card index detail views that ties a detail view model to its
 * frame, its signals and a card index link. Construction or SetViewModel registers the view as the
 * model's link client, then stores a clone of the model's signal manager, either at once or when
 * the model raises SignalManagerReady, and calls SubscribeSignals for subclasses. Frame commands
 * go through ViewHelper and stop once the closing flag is set. ClosingFrame tears down signals,
 * handlers, popups and the link. Link calls are gated by that flag and by a nesting counter.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.ViewModels;
using PrilaDex.Common.Styles.Generic.Behaviors;

namespace PrilaDex.Common.Controls.Views.CardIndex
{
    public abstract class CardIndexDetailsView : UserControl, IFrameManager, IDisposable, IClosingAware, IAskBeforeClose, IClosingFrame, ILinkClient
    {
        /// <summary>
        /// Null until the argument constructor or SetViewModel runs; CanClose treats null as
        /// closable.
        /// </summary>
        private ICardIndexDetailsViewModel viewModel = null;
        /// <summary>
        /// Holds a clone made by the SignalManager setter, not the view model's own instance.
        /// </summary>
        private EventPubSubManager signalManager;
        /// <summary>
        /// Set by CloseFrame or ClosingFrame and never reset; once true, frame commands do nothing,
        /// link actions are disabled and EndLink receives true.
        /// </summary>
        private bool closingFrame_ = false;

        private bool disposedValue;
        /// <summary>
        /// Makes UnregisterEventHandlers run at most once, though both ClosingFrame and Dispose
        /// call DetachEventHandlers.
        /// </summary>
        private bool eventHandlersCleanup_ = false;
        /// <summary>
        /// Nesting depth behind LinkActionLock; zero means unlocked.
        /// </summary>
        private int linkActionLock_ = 0;
        #region INIT
        /// <summary>
        /// Used after the parameterless constructor; viewModel must not be null because
        /// RegisterLinkClient is called on it unchecked.
        /// </summary>
        public void SetViewModel(ICardIndexDetailsViewModel viewModel)
        {
            this.viewModel = viewModel;
            viewModel.RegisterLinkClient(this);
            InitializeSignalManager();
        }

        public CardIndexDetailsView()
        {
        }

        public CardIndexDetailsView(ICardIndexDetailsViewModel viewModel) : this()
        {
            this.viewModel = viewModel;
            viewModel.RegisterLinkClient(this);
            InitializeSignalManager();
        }

        public EventPubSubManager SignalManager
        {
            get => signalManager;
            set
            {
                // Null clears the field without unsubscribing; the caller disposes the old manager
                // first, as ClosingFrame does.
                if (value is object)
                {
                    // The comparison is against the stored clone, so only assigning that exact
                    // clone back is skipped; any other non-null value is cloned and subscribed
                    // again.
                    if ((signalManager is null) || !ReferenceEquals(signalManager, value))
                    {
                        signalManager = value.Clone();
                        SubscribeSignals();
                    }
                }
                else
                {
                    signalManager = null;
                }
            }
        }

        /// <summary>
        /// Called after each new clone is stored, so SignalManager already holds it here.
        /// </summary>
        protected virtual void SubscribeSignals() { }

        private void InitializeSignalManager()
        {
            if (viewModel.SignalManager is object)
            {
                SignalManager = viewModel.SignalManager;
            }
            else
            {
                // The model has no manager yet, so assignment waits for its SignalManagerReady
                // event.
                viewModel.SignalManagerReady += DelayedSignalManagerInitialization;
            }
        }

        private void DelayedSignalManagerInitialization(EventPubSubManager signalManager)
        {
            // Unsubscribes first, so the deferred assignment happens once.
            viewModel.SignalManagerReady -= DelayedSignalManagerInitialization;
            SignalManager = signalManager;
        }
        #endregion
        #region VIEW FRAME CONTROL

        /// <summary>
        /// Activate view in way depending on ViewManager implementation
        /// </summary>
        public void ActivateFrame()
        {
            if(!closingFrame_)
                ViewHelper.ActivateView(this);
        }

        /// <summary>
        /// Bury view in way depending on ViewManager implementation
        /// </summary>
        public void BuryFrame()
        {
            if (!closingFrame_)
                ViewHelper.BuryView(this);
        }

        /// <summary>
        /// Minimize view in way depending on ViewManager implementation
        /// </summary>
        public void MinimizeFrame()
        {
            if (!closingFrame_)
                ViewHelper.MinimizeView(this);
        }

        /// <summary>
        /// Invoke view close in way depending on ViewManager implementation.
        /// Controlled by closingFrame_ flag.
        /// </summary>
        public void CloseFrame()
        {
            if (!closingFrame_)
            {
                closingFrame_ = true;

                // Setting the flag before CloseView means a later ClosingFrame call skips its
                // teardown block and runs only its finally step.
                ViewHelper.CloseView(this, true);
            }
        }

        /// <summary>
        /// Invoked before close attemption. Delegated do viewModel (if any)
        /// </summary>
        /// <returns>CanClose() is delegated to viewModel and result represents response from viewModel</returns>
        public virtual bool CanClose()
        {
            // A missing view model never blocks closing.
            return viewModel is null || viewModel.CanClose();
        }

        /// <summary>
        /// Runs teardown once, in order: dispose signals, stop deferred signal setup, notify the
        /// model, detach handlers, close popups, end the link, then cascade to children. Exceptions
        /// are swallowed, and the finally block runs every time.
        /// </summary>
        public virtual void ClosingFrame()
        {
            try
            {
                if (!closingFrame_)
                {
                    closingFrame_ = true;

                    if (SignalManager is object)
                    {
                        SignalManager.Dispose();
                        SignalManager = null;
                    }

                    if (viewModel is object)
                    {
                        // Removes a pending deferred setup so a manager cannot be assigned after
                        // closing.
                        viewModel.SignalManagerReady -= DelayedSignalManagerInitialization;
                        ((IClosingFrame)viewModel).ClosingFrame();
                    }

                    DetachEventHandlers();

                    // Iterates a ToList snapshot because closing a FloatingContainer may change
                    // LogicalChildren.
                    ClosePopupWindows();

                    // remove link to card index
                    this.Client_EndLink();

                    // invoke for all contained controls
                    CleanupHelper.InvokeClosingFrameForChildren(this);
                }
            }
            catch { }
            finally
            {
                // Unregisters this view from the model even when teardown threw or was skipped.
                viewModel?.RegisterLinkClient(null);

                MemoryCleanupHelper.RequestFullCleanup();
            }
        }

        private void ClosePopupWindows()
        {
            foreach (var child in LogicalChildren.ToList())
            {
                if (child is FloatingContainer container)
                {
                    container.Close();
                }
            }
        }

        #endregion
        #region IDisposable Support
        /// <summary>
        /// Becomes true when Dispose(bool) first runs and is never reset.
        /// </summary>
        public bool IsDisposing { get; private set; }

        /// <summary>
        /// Unlike ClosingFrame, this disposes the view model; managed cleanup happens only when
        /// disposing is true, while the model reference and DataContext are cleared either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                IsDisposing = true;

                if (disposing)
                {
                    DetachEventHandlers();
                    CleanupHelper.ClearInputBindings(this.InputBindings);
                    DependencyObjectHelper.ClearBindings(this);

                    viewModel?.Dispose();
                }

                viewModel = null;
                this.DataContext = null;

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void DetachEventHandlers()
        {
            if (!eventHandlersCleanup_)
            {
                eventHandlersCleanup_ = true;
                try
                {
                    // Subclass exceptions are swallowed; the flag is already set, so there is no
                    // retry.
                    UnregisterEventHandlers();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Override to remove handlers a subclass attached.
        /// </summary>
        protected virtual void UnregisterEventHandlers()
        {
        }

        #endregion
        #region ILinkClient Members

        /// <summary>
        /// Holds the lock while ending the previous link, so a UseLink callback during EndLink is
        /// ignored, then stores the new proxy; finally releases the lock even on failure.
        /// </summary>
        public void Client_SetLink(ILinkClientProxy control)
        {
            try
            {
                LinkActionLock = true;

                Client_EndLink();

                ClientLink = control;
            }
            finally
            {
                LinkActionLock = false;
            }
        }

        /// <summary>
        /// Activation happens only when not closing and no link action is in progress.
        /// </summary>
        public void Client_CloseLink(bool activateFrame)
        {
            UseLinkAction = null;

            ClientLink = null;

            if (this.EnableLinkAction & activateFrame)
            {
                this.ActivateFrame();
            }
        }

        /// <summary>
        /// Ignored while closing or during another link action, so a use action cannot re-enter
        /// itself.
        /// </summary>
        public void Client_UseLink(UseLinkData data)
        {
            if (EnableLinkAction)
            {
                try
                {
                    LinkActionLock = true;

                    UseLinkAction?.Invoke(data);
                }
                finally
                {
                    LinkActionLock = false;
                }
            }
        }

        public void Client_SetUseAction(Action<UseLinkData> action)
        {
            UseLinkAction = action;
        }

        #endregion

        #region Internal Link controls

        /// <summary>
        /// Passes whether the frame is closing to the proxy.
        /// </summary>
        private void Client_EndLink()
        {
            if (ClientLink is object)
            {
                ClientLink.EndLink(closingFrame_);
            }
        }

        private ILinkClientProxy ClientLink { get; set; }

        private Action<UseLinkData> UseLinkAction { get; set; }

        /// <summary>
        /// True increments and false decrements, never below zero: two locks and one release leave
        /// 1, still locked.
        /// </summary>
        private bool LinkActionLock
        {
            get => linkActionLock_ > 0;
            set
            {
                if (value)
                {
                    ++linkActionLock_;
                }
                else
                {
                    if (linkActionLock_ > 0)
                    {
                        --linkActionLock_;
                    }
                }
            }
        }

        /// <summary>
        /// True only when not closing and the lock count is zero.
        /// </summary>
        private bool EnableLinkAction => !closingFrame_ & !LinkActionLock;

        #endregion
    }
}
