/*
 * Base WPF view for a card-index screen: it wraps a CardIndexViewModel and the CardIndexControl it
 * is given, and joins views into link chains, acting both as a server that sends chosen row ids to
 * a linked view and as a client that receives them. The constructor subscribes to focus events,
 * and Initialize must then supply the control, since buttons, grid, selection and navigation are
 * all reached through it and stay inert until it is set. Link state is guarded by closingFrame_
 * plus re-entrancy locks (ServerLinkUseLock, ServerLinkCloseLock, a counted ClientLinkLock and
 * AutoCloseLock), so calls that arrive while sending or closing are ignored. Grid row visibility
 * changes are forwarded to list-navigation clients and the list-server proxy. ClosingFrame ends
 * both links and detaches the control, and Dispose clears bindings, nested controls and
 * references.
 */
using Prism;
using Prism.Events;
using Prism.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Styles.Generic.Behaviors;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
namespace PrilaDex.Common.Controls.Views
{
    public abstract class CardIndexView : UserControl,
        IFrameManager,
        ILinkServer,
        ILinkClient,
        IListServer,
        IListNavigationServer,
        ICardIndexItemSource,
        ICardIndexOpenParamSource,
        IAutoClosingAware,
        IClosingAware,
        IAskBeforeClose,
        IClosingFrame,
        IActiveAware,
        ICustomZoomAreas,
        IFocusableContent,
        IDisposableExt,
        IDisposable
    {
        #region Wstrzykniete 
        private IShowMessage showMessageService;
        /// <summary>
        /// Source of SignalManager, open params and the push count; Dispose sets it to null, after
        /// which those members return null or their fallbacks.
        /// </summary>
        private CardIndexViewModel viewModel;

        #endregion

        #region Konstruktor
        /// <summary>
        /// The view model must be non-null here, because SignalManager is read through it and the
        /// Subscribe call has no null guard.
        /// </summary>
        public CardIndexView(CardIndexViewModel viewModel)
        {
            this.viewModel = viewModel;
            SignalManager.Subscribe<LastFocusedControlEvent>(OnLastFocusedControlEvent);
        }
        #endregion

        #region Wlasnosci

        /// <summary>
        /// Null until Initialize runs and again after ClosingFrame or Dispose; every grid-based
        /// member below has a fallback for that case (0, false, unchanged id or default).
        /// </summary>
        public ICardIndexGrid CardIndexGrid => CardIndexControl?.CardIndexGrid;

        public EventPubSubManager SignalManager => viewModel?.SignalManager;

        CardIndexControl CardIndexControl { get; set; }

        public IDictionary<string, object> OpenParams => viewModel?.OpenParams;

        public void SetParams(IDictionary<string, object> dictParams) =>
            viewModel?.SetParams(dictParams);

        public object GetOpenParam(string name) =>
            viewModel?.GetOpenParam(name);

        #endregion

        #region Metody 
        /// <summary>
        /// Stores this view and the control in the CommandHelper attached properties on this
        /// element; Dispose sets both back to null. Call it before any link is set, because the
        /// ServerLink setter only updates buttons and grid filters when the control is present.
        /// </summary>
        public void Initialize(CardIndexControl control, IShowMessage showMessageService)
        {
            this.showMessageService = showMessageService;
            CardIndexControl = control;

            SetValue(Helpers.CommandHelper.MainViewProperty, this);
            SetValue(Helpers.CommandHelper.MainControlProperty, control);
        }

        protected void AcceptRemoteBasUpdate(bool value) =>
            CardIndexControl?.AcceptRemoteBasUpdate(value);

        protected void AcceptRemoteBasUpdateRefresh(bool value) =>
            CardIndexControl?.AcceptRemoteBasUpdateRefresh(value);

        public int CurrentRowId => CardIndexGrid?.CurrentRowId ?? 0;

        public int SelectedRowsCount => CardIndexGrid?.SelectedRowsCount ?? 0;

        public bool AllRowsSelected => CardIndexGrid?.AllRowsSelected ?? false;
        #endregion

        #region Obsluga frame-a

        /// <summary>
        /// Set by CloseFrame or ClosingFrame and never reset here; once true, frame operations do
        /// nothing, both links count as disabled, and EndLink calls report true.
        /// </summary>
        bool closingFrame_;

        public void ActivateFrame()
        {
            if (!closingFrame_)
                ViewHelper.ActivateView(this);
        }

        public void BuryFrame()
        {
            if (!closingFrame_)
                ViewHelper.BuryView(this);
        }

        public void MinimizeFrame()
        {
            if (!closingFrame_)
                ViewHelper.MinimizeView(this);
        }

        /// <summary>
        /// The flag is set before CloseView runs, so a second call, including one made while
        /// CloseView is still running, does nothing.
        /// </summary>
        public void CloseFrame()
        {
            if (!closingFrame_)
            {
                closingFrame_ = true;
                ViewHelper.CloseView(this, true);
            }
        }

        #endregion

        #region Obsluga linku serwera 

        private Button UseLinkButton => CardIndexControl?.UseLinkButton;

        private Button PushLinkButton => CardIndexControl?.PushLinkButton;

        private DevExpress.Xpf.Editors.SpinEdit PushLinkCounter => CardIndexControl?.PushLinkCounter;

        private Label PushLinkLabel => CardIndexControl?.PushLinkLabel;

        /// <summary>
        /// Switches the push feature on; when false the push label, counter and button are never
        /// shown and the count is fixed at 1.
        /// </summary>
        protected bool ShowPushLinkButton { get; set; }

        /// <summary>
        /// Reads the view model's counter only when pushing is enabled; otherwise it reads 1 and
        /// writes are dropped. Example: with ShowPushLinkButton false, Server_UseLink always sends
        /// a count of 1.
        /// </summary>
        private decimal PushLinkCount
        {
            get
            {
                return (ShowPushLinkButton && (null != viewModel))
                    ? viewModel.PushLinkCount : decimal.One;
            }
            set
            {
                if (ShowPushLinkButton && (null != viewModel))
                    viewModel.PushLinkCount = value;
            }
        }

        public FrameClosingMode Server_ClosingMode { get; set; }

        public bool Server_Connected => (null != ServerLink);

        /// <summary>
        /// The close lock is held while the old link is ended and the new one stored. That keeps
        /// ServerLinkCloseEnabled false, so a Server_CloseLink made during EndLink neither buries
        /// nor closes this frame, and the null assignment it makes does not clear the grid's link
        /// filter.
        /// </summary>
        public void Server_SetLink(ILinkServerProxy control)
        {
            try
            {
                ServerLinkCloseLock.SetTrue();
                Server_EndLink();
                ServerLink = control;
            }
            finally { ServerLinkCloseLock.SetFalse(); }
        }

        /// <summary>
        /// Clearing ServerLink first hides the use button and push controls and, unless locked,
        /// removes the grid filter. The frame action then runs only if closing is enabled; in Close
        /// mode, closeFrame false buries instead of closing.
        /// </summary>
        public void Server_CloseLink(bool closeFrame)
        {
            ServerLink = null;
            if (ServerLinkCloseEnabled)
            {
                switch (Server_ClosingMode)
                {
                    case FrameClosingMode.Bury:
                        BuryFrame();
                        break;
                    case FrameClosingMode.Minimize:
                        MinimizeFrame();
                        break;
                    case FrameClosingMode.Close:
                        if (closeFrame)
                            CloseFrame();
                        else
                            BuryFrame();
                        break;
                }
            }
        }

        #endregion

        #region Wysywanie informacji do serwera 

        /// <summary>
        /// Held while data is sent; it makes ServerLinkUseEnabled false, so use or push requests
        /// raised from inside a send are ignored.
        /// </summary>
        BooleanInterlocked ServerLinkUseLock { get; } = new BooleanInterlocked(false);

        void OnUseLinkData(object sender, RoutedEventArgs e) => Server_UseLink();

        void OnPushLinkData(object sender, RoutedEventArgs e) => Server_PushData();

        BooleanInterlocked ServerLinkCloseLock { get; } = new BooleanInterlocked(false);
        /// <summary>
        /// The count is captured before sending. For SelectedRows the grid hands the selected ids
        /// to a callback that sends them and clears the selection; the early return skips the count
        /// reset below, so on that path the count keeps its value. DataProvider and UseSelectedRows
        /// send only the current row and count. An unknown type ends the link, then still clears
        /// selection and resets the count.
        /// </summary>
        protected virtual void Server_UseLink()
        {
            if (ServerLinkUseEnabled)
            {
                try
                {
                    ServerLinkUseLock.SetTrue();
                    var cnt = PushLinkCount;
                    var type = ServerLink.GetLinkType();
                    switch (type)
                    {
                        case LinkType.SelectedRows:
                            CardIndexGrid?.UseSelectedRowsId(selected => {
                                var data = new UseLinkData(CurrentRowId, selected, cnt);
                                ServerLink.UseLink(data);
                                CardIndexGrid?.ClearSelection();
                                return;
                            });
                            return;
                        case LinkType.DataProvider:
                        case LinkType.UseSelectedRows:
                            {
                                var data = new UseLinkData(CurrentRowId, cnt);
                                ServerLink.UseLink(data);
                            }
                            break;
                        default:
                            Server_EndLink();
                            break;
                    }
                    CardIndexGrid?.ClearSelection();
                    PushLinkCount = decimal.One;
                }
                finally { ServerLinkUseLock.SetFalse(); }
            }
        }

        /// <summary>
        /// Forwards prepared data unchanged for the three known link types and ends the link for
        /// any other; unlike the parameterless overload it leaves selection and count alone.
        /// Client_UseLink uses it to pass data along a chain.
        /// </summary>
        protected virtual void Server_UseLink(UseLinkData data)
        {
            if (ServerLinkUseEnabled)
            {
                try
                {
                    ServerLinkUseLock.SetTrue();
                    var type = ServerLink.GetLinkType();
                    switch (type)
                    {
                        case LinkType.UseSelectedRows:
                        case LinkType.DataProvider:
                        case LinkType.SelectedRows:
                            {
                                ServerLink.UseLink(data);
                            }
                            break;
                        default:
                            Server_EndLink();
                            break;
                    }
                }
                finally { ServerLinkUseLock.SetFalse(); }
            }
        }

        /// <summary>
        /// Pushing also needs the push button to exist and be both enabled and visible; it becomes
        /// visible only after a ping reply is accepted.
        /// </summary>
        private bool ServerLinkPushEnabled
            => ServerLinkUseEnabled && (null != PushLinkButton) && PushLinkButton.IsEnabled && PushLinkButtonVisible;

        /// <summary>
        /// Null or empty data falls back to the parameterless overload, which reads the grid
        /// selection. Otherwise the data is published to all tabs only for a SelectedRows link with
        /// a non-empty id.
        /// </summary>
        public void Server_PushData(UseLinkData data)
        {

            if (null == data || data.Empty)
                Server_PushData();
            else
            {
                if (ServerLinkPushEnabled)
                {
                    var clientId = ServerLinkId;
                    var type = ServerLink.GetLinkType();
                    if ((Guid.Empty != clientId) && (LinkType.SelectedRows == type))
                    {
                        try
                        {
                            ServerLinkUseLock.SetTrue();
                            SignalManager?.Publish(new PushLinkDataEvent(this, clientId, data), EventPubSubScope.AllTabs);
                        }
                        finally { ServerLinkUseLock.SetFalse(); }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the current row, selected ids and count to all tabs, then resets selection and
        /// count to 1. Focus is returned to the grid at Background priority, so it is applied after
        /// the dispatcher has handled the work already queued.
        /// </summary>
        public void Server_PushData()
        {
            if (ServerLinkPushEnabled)
            {
                var clientId = ServerLinkId;
                var type = ServerLink.GetLinkType();
                if ((Guid.Empty != clientId) && (LinkType.SelectedRows == type))
                {
                    try
                    {
                        ServerLinkUseLock.SetTrue();
                        var count = PushLinkCount;
                        CardIndexGrid?.UseSelectedRowsId(selected => {
                            SignalManager?.Publish(new PushLinkDataEvent(this, clientId, CurrentRowId, selected, count), EventPubSubScope.AllTabs);
                            CardIndexGrid?.ResetSelection();
                            PushLinkCount = decimal.One;
                            Dispatcher.BeginInvoke(new Action(() => { CardIndexGrid?.SetFocus(); }), System.Windows.Threading.DispatcherPriority.Background);
                            return;
                        });
                    }
                    finally { ServerLinkUseLock.SetFalse(); }
                }
            }
        }

        /// <summary>
        /// Passes closingFrame_ so the linked side learns whether this frame is closing.
        /// </summary>
        protected void Server_EndLink()
        {
            if (null != ServerLink)
                ServerLink.EndLink(closingFrame_);
        }

        ILinkServerProxy control_;
        /// <summary>
        /// Each assignment updates the UI: the use-button handler is removed before it is added, so
        /// repeated non-null assignments leave one subscription. For the push controls, a new link
        /// triggers a ping and a null link hides them. The grid filter gets useData true for
        /// DataProvider and UseSelectedRows and false otherwise. A null link clears the filter only
        /// outside Server_SetLink, whose lock keeps it.
        /// </summary>
        protected ILinkServerProxy ServerLink
        {
            get => control_;
            set
            {
                control_ = value;
                if (null != CardIndexControl)
                {
                    if (null != UseLinkButton)
                    {
                        if (null != value)
                        {
                            CardIndexControl.OnUseLinkData -= OnUseLinkData;
                            CardIndexControl.OnUseLinkData += OnUseLinkData;
                            UseLinkButton.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            CardIndexControl.OnUseLinkData -= OnUseLinkData;
                            UseLinkButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    if(ShowPushLinkButton)
                    {
                        if (null != value)
                            PingLinkClient();
                        else
                            PushLinkButtonVisible = false;
                    }
                }
                if (null != CardIndexGrid)
                {
                    if (null != value)
                    {
                        if (CardIndexGrid is BaseGridControl bgc)
                        {
                            var useData = false;
                            var type = value.GetLinkType();
                            if((type == LinkType.DataProvider) || (type == LinkType.UseSelectedRows))
                                useData = true;
                            bgc.SetupLinkFilterCriteria(useData);
                        }
                    }
                    else
                    {
                        if (!ServerLinkCloseLock)
                        {
                            if (CardIndexGrid is BaseGridControl bgc)
                                bgc.ClearLinkFilterCriteria();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Label, counter and button are shown or hidden together; with ShowPushLinkButton false it
        /// reads false and writes are ignored.
        /// </summary>
        bool PushLinkButtonVisible
        {
            get
            {
                if (ShowPushLinkButton)
                    return PushLinkButton?.Visibility == Visibility.Visible;
                return false;
            }
            set
            {
                if (ShowPushLinkButton)
                {
                    Visibility vis = value ? Visibility.Visible : Visibility.Collapsed;
                    if (null != PushLinkLabel)
                        PushLinkLabel.Visibility = vis;
                    if (null != PushLinkCounter)
                        PushLinkCounter.Visibility = vis;
                    if (null != PushLinkButton)
                        PushLinkButton.Visibility = vis;
                }
            }
        }

        Guid ServerLinkId => ServerLink?.GetLinkId() ?? Guid.Empty;

        LinkType ServerLinkType => ServerLink?.GetLinkType() ?? LinkType.UnKnown;

        bool pingLinkDataEventSubscribed = false;
        /// <summary>
        /// Only SelectedRows links with push enabled take part. The all-tabs subscription is made
        /// once and reused, and nothing is published while SignalManager is null or the link id is
        /// empty. The push button appears only when OnPingLinkData accepts a reply.
        /// </summary>
        void PingLinkClient()
        {
            if ((ServerLinkType != LinkType.SelectedRows) || !ShowPushLinkButton)
                return;

            if (!pingLinkDataEventSubscribed && (null != SignalManager))
            {
                SignalManager.Subscribe<PingLinkDataEvent>(OnPingLinkData, EventPubSubScope.AllTabs);
                pingLinkDataEventSubscribed = true;
            }

            if (pingLinkDataEventSubscribed)
            {
                var linkId = ServerLinkId;
                if (Guid.Empty == linkId)
                    return;
                SignalManager?.Publish(new PingLinkDataEvent(this, linkId, false), EventPubSubScope.AllTabs);
            }
        }

        /// <summary>
        /// When the ping's AcceptResponse returns true for this view and its link id, the push
        /// handler is attached without duplicates and the push controls are shown.
        /// </summary>
        void OnPingLinkData(PingLinkDataEvent ping)
        {
            if ((null != ping) && (ping.AcceptResponse(this, ServerLinkId)))
            {
                CardIndexControl.OnPushLinkData -= OnPushLinkData;
                CardIndexControl.OnPushLinkData += OnPushLinkData;
                PushLinkButtonVisible = true;
            }
        }

        /// <summary>
        /// Closing actions run only when the frame is not closing, no link swap is in progress and
        /// AutoCloseLock has never been set.
        /// </summary>
        private bool ServerLinkCloseEnabled =>
            (!closingFrame_) && (!ServerLinkCloseLock) && (!AutoCloseLock);

        private bool ServerLinkUseEnabled =>
            (!closingFrame_) && (!ServerLinkUseLock) && (null != ServerLink);

        #endregion

        #region Obsluga linku klienta 

        ILinkClientProxy ClientLink { get; set; }

        Action<UseLinkData> UseClientLinkAction { get; set; }
        /// <summary>
        /// True after a client use was forwarded to this view's server link; Client_CloseLink then
        /// closes that server link (burying or minimizing, never closing) instead of activating the
        /// frame.
        /// </summary>
        bool UsingLinkChain { get; set; } = false;
        /// <summary>
        /// UsingLinkChain is reset and the counted lock is held so that callbacks from ending the
        /// previous client link are ignored.
        /// </summary>
        public void Client_SetLink(ILinkClientProxy control)
        {
            try
            {
                UsingLinkChain = false;
                ClientLinkLock = true;
                Client_EndLink();
                ClientLink = control;
            }
            finally { ClientLinkLock = false; }
        }

        /// <summary>
        /// Clears the use action and link first. In a chain the server link is closed. Otherwise,
        /// if closing is allowed, the frame is activated when asked or when this view still serves
        /// another link.
        /// </summary>
        public void Client_CloseLink(bool activateFrame)
        {
            UseClientLinkAction = null;
            ClientLink = null;
            if (UsingLinkChain)
            {
                UsingLinkChain = false;
                if (null != ServerLink)
                    Server_CloseLink(false);
            }
            else if (ClientLinkEnabled)
            {
                if (activateFrame || (null != ServerLink))
                    ActivateFrame();
            }
        }

        /// <summary>
        /// If this view has its own server link, the data goes up the chain; otherwise it is passed
        /// to the action set by Client_SetUseAction. The lock blocks re-entrant client calls while
        /// this runs.
        /// </summary>
        public void Client_UseLink(UseLinkData data)
        {
            if (ClientLinkEnabled)
            {
                try
                {
                    ClientLinkLock = true;
                    if (null != ServerLink)
                    {
                        UsingLinkChain = true;
                        Server_UseLink(data);
                    }
                    else
                    {
                        UseClientLinkAction?.Invoke(data);
                    }
                }
                finally { ClientLinkLock = false; }
            }
        }

        public void Client_SetUseAction(Action<UseLinkData> action) => UseClientLinkAction = action;

        private void Client_EndLink()
        {
            if (null != ClientLink)
                ClientLink.EndLink(closingFrame_);
        }

        /// <summary>
        /// A counter, so nested locks must all be released: two true assignments and one false
        /// leave it locked, and a false at 0 keeps it at 0.
        /// </summary>
        int clientLinkLock_ = 0;
        bool ClientLinkLock
        {
            get => (0 != clientLinkLock_);
            set
            {
                if (value)
                    clientLinkLock_++;
                else
                {
                    if (0 < clientLinkLock_)
                        clientLinkLock_--;
                }
            }
        }

        private bool ClientLinkEnabled => (!closingFrame_) && (!ClientLinkLock);

        #endregion

        #region Metody IListNavigationServer 

        /// <summary>
        /// The grid's RowVisibilityChanged handler is attached when the first client registers and
        /// detached when the list becomes empty. Duplicates are allowed: registering A twice and
        /// unregistering once keeps the handler attached.
        /// </summary>
        private readonly List<IListNavigationClient> listNavigationClients = new List<IListNavigationClient>();

        public void RegisterListNavigationClient(IListNavigationClient client)
        {
            if ((0 == listNavigationClients.Count)
                && (null != CardIndexGrid))
            {
                CardIndexGrid.RowVisibilityChanged += RefreshListClient_RowVisibilityChanged;
            }
            listNavigationClients.Add(client);
        }
        public void UnregisterListNavigationClient(IListNavigationClient client)
        {
            listNavigationClients.Remove(client);
            if ((0 == listNavigationClients.Count)
                && (null != CardIndexGrid))
            {
                CardIndexGrid.RowVisibilityChanged -= RefreshListClient_RowVisibilityChanged;
            }
        }

        /// <summary>
        /// Iterates a snapshot, so the list may change while the loop runs without breaking
        /// enumeration.
        /// </summary>
        public void UnregisterListNavigationAllClients()
        {
            foreach (var iv in listNavigationClients.ToList())
            {
                iv.ListNavigationServer = null;
            }
        }

        private void RefreshListClient_RowVisibilityChanged(object sender, EventArgs e)
        {
            foreach (var iv in listNavigationClients)
            {
                iv.ResetNavigationButtons();
            }
        }

        /// <summary>
        /// Moves relative to rows visible for the given client; with no grid, or a move not handled
        /// by the switch, the incoming id is returned unchanged.
        /// </summary>
        public int ChangePosition(int id, ListViewMove move, IListNavigationClient client)
        {
            if (null != CardIndexGrid)
            {
                switch (move)
                {
                    case ListViewMove.First:
                        id = CardIndexGrid.GetFirstVisibleRowId(client);
                        break;
                    case ListViewMove.Previous:
                        id = CardIndexGrid.GetPreviousVisibleRowId(id, client);
                        break;
                    case ListViewMove.Next:
                        id = CardIndexGrid.GetNextVisibleRowId(id, client);
                        break;
                    case ListViewMove.Last:
                        id = CardIndexGrid.GetLastVisibleRowId(client);
                        break;
                }
            }
            return id;
        }

        #endregion

        #region Nawigacja lista-listserver 

        IListServerProxy listServerProxy_;
        /// <summary>
        /// Each non-null assignment adds the row-visibility handler and each null assignment
        /// removes one, provided the grid exists at that time.
        /// </summary>
        public IListServerProxy ListServerProxy
        {
            get => listServerProxy_;
            set
            {
                listServerProxy_ = value;
                if (null != CardIndexGrid)
                {
                    if (null != value)
                        CardIndexGrid.RowVisibilityChanged += ListControl_RowVisibilityChanged;
                    else
                        CardIndexGrid.RowVisibilityChanged -= ListControl_RowVisibilityChanged;
                }
            }
        }

        public int ChangePosition(int id, ListViewMove move)
        {
            if (null != CardIndexGrid)
            {
                switch (move)
                {
                    case ListViewMove.First:
                        id = CardIndexGrid.GetFirstVisibleRowId();
                        break;
                    case ListViewMove.Previous:
                        id = CardIndexGrid.GetPreviousVisibleRowId(id);
                        break;
                    case ListViewMove.Next:
                        id = CardIndexGrid.GetNextVisibleRowId(id);
                        break;
                    case ListViewMove.Last:
                        id = CardIndexGrid.GetLastVisibleRowId();
                        break;
                }
            }
            return id;
        }

        /// <summary>
        /// Without a grid it returns the enum's default value rather than querying positions.
        /// </summary>
        public CardIndexPosition CurrentPositionType(int id)
        {
            if (null != CardIndexGrid)
                return CardIndexGrid.GetRowPositionType(id);
            return default(CardIndexPosition);
        }

        private void ListControl_RowVisibilityChanged(object sender, EventArgs e)
        {
            ListServerProxy?.ResetNavigationButtons();
        }

        #endregion

        #region IClosingFrame, IClosingAware, IAskBeforeClose, IAutoClosingAware, IActiveAware

        public bool CanClose() => true;

        /// <summary>
        /// Each step has its own try, so a failure in one does not stop the rest. Links are ended
        /// only on the first call. Handlers are detached and the control dropped, so grid-based
        /// members return their fallbacks afterwards.
        /// </summary>
        public virtual void ClosingFrame()
        {
            try { if (!closingFrame_) { closingFrame_ = true; Client_EndLink(); Server_EndLink(); } } catch { }
            try { if(null != ListServerProxy) { ListServerProxy.ClosingListView(); ListServerProxy = null; } } catch { }
            try { (CardIndexControl as IClosingFrame)?.ClosingFrame(); } catch { }
            if (null != CardIndexControl)
            {
                CardIndexControl.OnUseLinkData -= OnUseLinkData;
                CardIndexControl.OnPushLinkData -= OnPushLinkData;
                CardIndexControl = null;
            }
            UnsubscribeEvents_();
        }
        /// <summary>
        /// Assigning true increments the counter and assigning false does nothing, so once set the
        /// lock stays on and ServerLinkCloseEnabled stays false.
        /// </summary>
        public bool AutoCloseLock { get => 0 != autoCloseLock_; set { if (value) autoCloseLock_++; } }

        private int autoCloseLock_ = 0;

        private bool isActive;
        /// <summary>
        /// IsActiveChanged is raised only when the value actually changes.
        /// </summary>
        public bool IsActive
        {
            get => isActive;
            set
            {
                if (value != isActive)
                {
                    isActive = value;
                    IsActiveChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        public event EventHandler IsActiveChanged;

        #endregion

        #region IFocusableContent

        /// <summary>
        /// Focus goes first to the last focused control, then to the grid, and only then to the
        /// card-index control itself, with keyboard focus set explicitly.
        /// </summary>
        public void FocusContent()
        {
            if (null != LastFocusedControl)
                LastFocusedControl.Focus();
            else if (null != CardIndexGrid)
                CardIndexGrid.SetFocus();
            else if (null != CardIndexControl)
            {
                CardIndexControl.Focus();
                Keyboard.Focus(CardIndexControl);
            }
        }

        public UIElement LastFocusedControl { get; private set; }

        /// <summary>
        /// Accepts every LastFocusedControlEvent received through this view's SignalManager,
        /// without checking its source.
        /// </summary>
        void OnLastFocusedControlEvent(LastFocusedControlEvent notifocation)
        {
            LastFocusedControl = notifocation.Control;
        }

        #endregion

        #region IDisposable members & protected methods

        #region Properties

        public bool IsDisposed { get; private set; }

        #endregion

        #region Events

        public event EventHandler Disposed;

        #endregion

        #region Protected methods

        /// <summary>
        /// Disposes the content itself if it is disposable; otherwise it searches the visual tree
        /// for a CardIndexControl and disposes that if it is disposable.
        /// </summary>
        protected virtual void DisposeNestedControls()
        {
            if (Content is IDisposable disposableContentControl)
                disposableContentControl.Dispose();
            else if (Content is DependencyObject dependencyContentControl)
            {
                if (Helpers.VisualTreeHelpers.FindChild<CardIndexControl>(dependencyContentControl) is IDisposable disposableChild)
                {
                    disposableChild.Dispose();
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Exceptions from the overridable unsubscribe are swallowed, so closing and disposing
        /// always finish.
        /// </summary>
        void UnsubscribeEvents_()
        {
            try { UnsubscribeEvents(); } catch (Exception) { }
        }

        #endregion

        protected virtual void UnsubscribeEvents() { }

        #region IDisposable members

        /// <summary>
        /// Repeated calls do nothing after the first. Managed cleanup runs only when disposing, but
        /// the references are always cleared. Disposed is raised once and then its handlers are
        /// dropped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    UnsubscribeEvents_();

                    UnregisterListNavigationAllClients();

                    Helpers.CleanupHelper.ClearInputBindings(InputBindings);
                    BindingOperations.ClearAllBindings(this);

                    LastFocusedControl = null;

                    try
                    {
                        SetValue(Helpers.CommandHelper.MainViewProperty, null);
                        SetValue(Helpers.CommandHelper.MainControlProperty, null);
                    }
                    catch (Exception) { }
                    DisposeNestedControls();
                }
                CardIndexControl = null;
                showMessageService = null;
                viewModel = null;
                IsDisposed = true;
                Disposed?.Invoke(this, new EventArgs());
                Disposed = null;
            }
        }

        public void Dispose() => Dispose(true);

        #endregion

        #endregion
    }
}
