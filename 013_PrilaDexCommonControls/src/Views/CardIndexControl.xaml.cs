/*
 * Hosts a DevExpress card-index grid with dockable sidebars and binds it to a CardIndexViewModel
 * and a set of injected services. The constructor builds the XAML tree and hooks grid events.
 * Initialize stores the services, sets the DataContext, applies the view model's default filter
 * and subscribes to view-model and signal-manager events; ClosingFrame and Dispose release these.
 * Mouse preview handlers turn a left press on a row cell followed by movement into a drag of row
 * ids. Export methods write the grid to PDF through a composite print link, to XLSX either from
 * the view or from data read with the grid's filter, or to an in-memory DataTable through a CSV
 * round trip. Keyboard handlers route Tab among the search box, layout selector and grid, and
 * routed commands focus sidebars or raise link events.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Export;
using DevExpress.Export.Xl;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;
using Prism.Commands;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.Services;
using PrilaDex.Common.Application;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Controls.Converters;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Controls.Views.CardIndex;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Interfaces.UserSettingsDefinitions.Sections;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Common.Styles.Generic.Commons;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Wpf.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Unity;

namespace PrilaDex.Common.Controls.Views
{
	public partial class CardIndexControl : BaseCardIndexControl, ICardIndexControl, IClosingFrame, IDataContextHolder, ICustomZoomAreas
	{
        /// <summary>
        /// Holds 'M' after a left mouse press and 'K' after a Tab key press anywhere in the
        /// control; CardIndexGridControl_PreviewGotKeyboardFocus redirects focus only while the
        /// value is 'K'.
        /// </summary>
        private char userActionType = 'M';

		private static List<string> exludedFromSaveProperties = new List<string>() { "FilterString", "Header" };

		/// <summary>
		/// Hit info of the last left press on a row cell. A non-null value arms a drag for the next
		/// PreviewMouseMove; mouse up, a completed move, or a move that starts in a filter-row
		/// editor set it back to null.
		/// </summary>
		private DevExpress.Xpf.Grid.TableViewHitInfo clickHitInfo = null;

		CardIndexViewModel viewModel;
		/// <summary>
		/// Set while CardIndexGridControl_PreviewGotKeyboardFocus moves focus itself, so the focus
		/// change it causes does not run the redirect logic a second time; the finally block always
		/// clears it.
		/// </summary>
		private bool tabCodeInProgress = false;
		private LayoutManagerViewModel layoutManagerViewModel;
        /// <summary>
        /// Becomes true only at the end of the first layout pass after the first asynchronous load.
        /// Until then SetGridLayout ignores restore requests.
        /// </summary>
        private bool gridReadyToRestoreLayout;

        private CardIndexSelectionHelper selectionHelper;
        private ISettingsService settingsService;
		private ICardIndexIdentifiersRepository identifiersRepository;
		private ICommonLayoutSettingsService layoutSettingsService;
		private IShellNavigator shellNavigator;
		protected ResourceDictionary additionalResourceDictionary;
		private IShowMessage showMessageService;
		private IUserSettingsService userSettingsService;
		private ISearchColumnFilter searchColumnFilter;
		private ICardIndexLastViewedItemsRepository lastViewedItemsRepository;
		private ICardIndexClipboardCopier clipboardCopier;

		/// <summary>
		/// Row-count ceilings checked against ExportedRowsCount before export starts. For example,
		/// 30000 exported rows are refused for PDF (above 25000) but allowed for Excel.
		/// </summary>
		private const int UPPER_BOUND_EXCEL = 1000000;
		private const int UPPER_BOUND_PDF = 25000;
		private UIElement searchPanelSideControl;
		private string searchPanelToolTipText;
		/// <summary>
		/// Backing field for SearchPanelToolTipVisible; the SearchPanelToolTipText setter also
		/// writes it.
		/// </summary>
		public bool searchPanelToolTipVisible;
		private bool hideFilterBar;

		public DependencyObject GridControl { get { return cardIndexGridControl; } }
		public CardIndexGridControl CardIndexGrid { get { return cardIndexGridControl; } }
		public ICardIndexGrid Grid { get { return cardIndexGridControl; } }
		public event EventHandler<DevExpress.Data.SubstituteFilterEventArgs> GridSubstituteFilter;

		/// <summary>
		/// Returns null until Initialize assigns viewModel, and SubscribeSignals dereferences it,
		/// so signals can only be subscribed after that assignment.
		/// </summary>
		public EventPubSubManager SignalManager
		{
			get
			{
				return viewModel?.SignalManager;
			}
		}

		public string UniqueId { get; set; }

		/// <summary>
		/// Kontrolka do przeszukiwania listy w polu przeszukiwania.
		/// </summary>
		public UIElement SearchPanelSideControl
		{
			get { return searchPanelSideControl; }
			set { searchPanelSideControl = value; }
		}

		/// <summary>
		/// Tekst do wyświetlania w tooltipie polu przeszukiwania.
		/// </summary>
		public string SearchPanelToolTipText
		{
			get { return searchPanelToolTipText; }
			set
			{
				searchPanelToolTipText = value;
				// Null, empty or whitespace-only text hides the tooltip and any other text shows
				// it; setting SearchPanelToolTipVisible afterwards overrides the value computed
				// here.
				searchPanelToolTipVisible = !string.IsNullOrWhiteSpace(value);
			}
		}

		/// <summary>
		/// Czy tooltip w polu przeszukiwania jest włączony.
		/// </summary>
		public bool SearchPanelToolTipVisible
		{
			get { return searchPanelToolTipVisible; }
			set { searchPanelToolTipVisible = value; }
		}

		public bool HideFilterBar
		{
			get { return hideFilterBar; }
			set
			{
				hideFilterBar = value;
				// Needs View to exist when set. Hiding forces Never, and showing returns the grid
				// to its Default mode rather than forcing the panel on.
				View.ShowFilterPanelMode = value ? ShowFilterPanelMode.Never : ShowFilterPanelMode.Default;
			}
		}

		public bool SidebarsLayoutChanged { get; private set; }

		/// <summary>
		/// The grid first restores its text-filter criteria into the event args, and only then are
		/// the same args forwarded to outside GridSubstituteFilter subscribers, so they see the
		/// criteria after that restore.
		/// </summary>
		private void CardIndexGridControl_SubstituteFilter(object sender, DevExpress.Data.SubstituteFilterEventArgs e)
		{
			if (sender is BaseGridControl grid)
			{
				grid.RestoreTextFilterCriteria(e);
			}

			GridSubstituteFilter?.Invoke(sender, e);
		}

		/// <summary>
		/// Builds the XAML tree, creates the selection helper and attaches grid handlers. This
		/// alone leaves viewModel and the services null, so Initialize must run before any
		/// view-model feature is used. Each instance gets a fresh GUID, and the same value goes to
		/// the control and the grid.
		/// </summary>
		public CardIndexControl() : base()
		{
			InitializeComponent();
			this.selectionHelper = new CardIndexSelectionHelper(cardIndexGridControl);

			this.cardIndexGridControl.PreviewMouseDown += CardIndexGridControl_PreviewMouseDown;
			this.cardIndexGridControl.PreviewMouseUp += CardIndexGridControl_PreviewMouseUp;
			this.cardIndexGridControl.PreviewMouseMove += CardIndexGridControl_PreviewMouseMove;

			this.cardIndexGridControl.FilterChanged += CardIndexGridControl_FilterChanged;
			this.cardIndexGridControl.FilterValidationErrorOcurred += CardIndexGridControl_FilterValidationErrorOcurred; ;
			this.cardIndexGridControl.SelectionChanged += CardIndexGridControl_SelectionChanged;
			// Starts a one-shot chain: the first completed async operation removes this handler
			// and attaches a LayoutUpdated handler, which also removes itself after its first run.
			this.cardIndexGridControl.AsyncOperationCompleted += CardIndexGridControl_FirstLoadCompleted;

			this.cardIndexGridControl.SubstituteFilter += CardIndexGridControl_SubstituteFilter;

			StoreCurrentSelectedItemsCommand = new DelegateCommand(StoreCurrentSelectedItems, () => true);
			cardIndexGridControl.UniqueId = this.UniqueId = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Constructor used by the Unity container. The last three services may be absent. No
		/// clipboard copier is passed, so a control built here gets a null clipboardCopier, and
		/// CopySelectedToClipboard then uses the grid's own copy.
		/// </summary>
		public CardIndexControl(CardIndexViewModel viewModel, LayoutManagerViewModel layoutManagerViewModel, ISettingsService settingsService, ICardIndexIdentifiersRepository identifiersRepository, ICommonLayoutSettingsService layoutSettingsService, IShellNavigator shellNavigator, ResourceDictionary additionalResourceDictionary,
			IShowMessage showMessageService,
			[OptionalDependency] ISearchColumnFilter searchColumnFilter,[OptionalDependency] IUserSettingsService userSettingsService,
			[OptionalDependency] ICardIndexLastViewedItemsRepository lastViewedItemsRepository
			) : this()
		{
			Initialize(
				viewModel, layoutManagerViewModel, settingsService, identifiersRepository, layoutSettingsService, shellNavigator, additionalResourceDictionary,
				showMessageService, userSettingsService: userSettingsService, lastViewedItemsRepository: lastViewedItemsRepository, searchColumnFilter: searchColumnFilter);
		}

		/// <summary>
		/// The order of steps matters. The fields are stored first, so SignalManager (read from
		/// viewModel) exists when it is passed to the grid and when SubscribeSignals runs. The
		/// default filter is set on the view model before ActiveFilterString is copied, so the grid
		/// starts with that filter.
		/// </summary>
		public void Initialize(CardIndexViewModel viewModel, LayoutManagerViewModel layoutManagerViewModel, ISettingsService settingsService,
			ICardIndexIdentifiersRepository identifiersRepository, ICommonLayoutSettingsService layoutSettingsService, IShellNavigator shellNavigator,
			ResourceDictionary additionalResourceDictionary,
			IShowMessage showMessageService,
			IUserSettingsService userSettingsService = null,
			ICardIndexLastViewedItemsRepository lastViewedItemsRepository = null,
			ISearchColumnFilter searchColumnFilter = null,
			ICardIndexClipboardCopier clipboardCopier = null
			)
		{
			this.viewModel = viewModel;
			this.layoutManagerViewModel = layoutManagerViewModel;
			this.settingsService = settingsService;
			this.identifiersRepository = identifiersRepository;
			this.layoutSettingsService = layoutSettingsService;
			this.shellNavigator = shellNavigator;
			this.additionalResourceDictionary = additionalResourceDictionary;
			this.showMessageService = showMessageService;
			this.searchColumnFilter = searchColumnFilter;
			this.userSettingsService = userSettingsService;
			this.lastViewedItemsRepository = lastViewedItemsRepository;
			this.clipboardCopier = clipboardCopier;
			cardIndexGridControl.SignalManager = SignalManager;

			if (additionalResourceDictionary != null)
			{
				// Merged into this control's resources so that keys from the extra dictionary
				// resolve for the control and its children.
				this.Resources.MergedDictionaries.Add(additionalResourceDictionary);
			}
			viewModel.SetDefaultFilter();
			// The grid itself serves as the view model's selection source.
			viewModel.SelectionViewModel = Grid;
			cardIndexGridControl.FilterString = viewModel.ActiveFilterString;
			cardIndexGridControl.IdentifiersRepository = identifiersRepository;

			DataContext = viewModel;

			SubscribeSignals();
			SubscribeEvents();

			layoutManagerViewModel.FilterRowParameterChanged += SetFilterRowParameters;
			BindingHelper.AddMenuOperationsInputBindings(viewModel.ContextMenuItems, cardIndexGridControl, this);

			// Queued at ApplicationIdle priority. Dispatcher.Invoke is synchronous, so Initialize
			// returns only after this block has run. A view model with no column descriptions only
			// shows an error here; setup still goes on.
			this.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
			{
				if (viewModel.Source.ColumnDescriptions.Length == 0)
				{
					showMessageService.ShowError("Brak definicji kolumn!");
				}

				// The == true comparison treats a missing searchColumnFilter service as false. The
				// searchable flags of the columns are refreshed only when applying the settings
				// reports a change.
				if (searchColumnFilter?.CanExecuteSearchColumnFilter(viewModel.Source.DescriptionName) == true)
				{
					// Ustaw indeks przeszukiwania kolumn 
					if (searchColumnFilter.ApplySearchColumnSettings(viewModel))
					{
						cardIndexGridControl.RefreshSearchablityForColumns();
					}
				}

			}));

			//Wygenerować od razu operatory dat
			DateFilterHelper.CreateDateOperators(true);

			// Runs only when the repository exists and already holds entries. It prepares the
			// last-contact operator and, from then on, saves the record id of each
			// BasUpdateDataChanged notification for this HeaderInfo asynchronously.
			if (lastViewedItemsRepository != null && lastViewedItemsRepository.HasLastViewedItems())
			{
				LastViewedItemsFilterHelper.GetLastContactOperator(lastViewedItemsRepository, viewModel.HeaderInfo);
				viewModel.BasUpdateDataChanged += async x => await lastViewedItemsRepository.SaveLastViewedItemsAsync(viewModel.HeaderInfo, x.RecordId);
			}
		}

		/// <summary>
		/// Both signals pass the filter that is about to be used to StoreLastUsedFilter, before the
		/// data is refreshed or the filter changes.
		/// </summary>
		private void OnBeforeRefreshDataSource(BeforeRefreshDataSourceEvent @event)
		{
			StoreLastUsedFilter(@event.Filter);
		}

		private void OnBeforeFilterChanged(BeforeFilterChangedEvent @event)
		{
			StoreLastUsedFilter(@event.Filter);
		}

		/// <summary>
		/// Rebuilds the last-viewed filter function only when the pending filter text contains
		/// IsLastViewed. For example, a filter of [Name] = 'X' skips the rebuild, while a filter
		/// that uses IsLastViewed(...) reloads it from the repository before the query runs. A null
		/// filter is skipped.
		/// </summary>
		private void StoreLastUsedFilter(string filter)
		{
			if (lastViewedItemsRepository != null && lastViewedItemsRepository.HasLastViewedItems()
			&& filter?.Contains("IsLastViewed") == true)
			{
				LastViewedItemsFilterHelper.UpdateFilterFunction(lastViewedItemsRepository, viewModel.HeaderInfo);
			}
		}

		private void CardIndexGridControl_FirstLoadCompleted(object sender, RoutedEventArgs e)
		{
			// Removes itself so that later async operations, such as refreshes, do not repeat the
			// first-load setup.
			cardIndexGridControl.AsyncOperationCompleted -= CardIndexGridControl_FirstLoadCompleted;
			cardIndexGridControl.LayoutUpdated += CardIndexGridControl_FirstLayoutUpdate;
			MemoryCleanupHelper.OptionalCollect(true);
		}

		private void CardIndexGridControl_FirstLayoutUpdate(object sender, EventArgs e)
		{
			// Dispose sets cardIndexGridControl to null, and a queued LayoutUpdated can still
			// arrive after that, so the handler returns without doing anything.
			if (cardIndexGridControl == null)
			{
				return;
			}

			using (new CardIndexLayoutUpdateScope())
			{
				cardIndexGridControl.LayoutUpdated -= CardIndexGridControl_FirstLayoutUpdate;

				// With no visible rows, focus is placed on the grid control directly.
				if (cardIndexGridControl.VisibleRowCount == 0)
				{
					cardIndexGridControl.Focus();
				}

				if (userSettingsService != null)
				{
					// A missing section or a null setting counts as off. This only turns the
					// filter row on; it never turns it off.
					var showFilterRow = userSettingsService.GetApplicationUserSettings().GetSection<CardIndices>()?.ShowFilterPerColumn;
					if (showFilterRow == true)
					{
						SetFilterRowParameters(true);
					}
				}

				layoutManagerViewModel.RefreshSelectedGridLayout();
				// Set after the selected layout has been refreshed. Before this point,
				// ExportGridDataToDataTable does not restore the layout after it has made every
				// column visible.
				gridReadyToRestoreLayout = true;
			}
		}

		private void CardIndexGridControl_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
		{
			var parent = sender as System.Windows.Controls.Control;
			// Passes the current selected-row count to a shared host command, with the sender as
			// the parent control, which then shows the selection info message.
			CommonHostControl.ShowSelectedRowsInfoMessageCommand.Execute(cardIndexGridControl.SelectedRowsCount, parent);
		}

		private void CardIndexGridControl_FilterChanged(object sender, RoutedEventArgs e)
		{
			if (viewModel != null)
			{
				// Forwards every grid filter change to the view model. Before Initialize,
				// viewModel is null and the change is ignored.
				viewModel.OnFilterStringChanged(cardIndexGridControl.FilterString);
			}
		}
		
		private void CardIndexGridControl_FilterValidationErrorOcurred(object sender, EventArgs e)
		{
			this.RaiseFilterValidationError();

		}

		/// <summary>
		/// The setter only swaps the stored instance. The FilterRowParameterChanged subscription
		/// made in Initialize stays on the instance that was current at that time.
		/// </summary>
		public LayoutManagerViewModel LayoutManagerViewModel
		{
			get => this.layoutManagerViewModel;
			set
			{
				if (this.layoutManagerViewModel != value)
				{
					this.layoutManagerViewModel = value;
				}
			}
		}

		public void SelectAll()
		{
			// Each selection method delegates to the helper and then returns keyboard focus to the
			// grid view, if a view exists.
			this.selectionHelper.SelectAll();
			this.View?.Focus();
		}

		public void ClearSelection()
		{
			this.selectionHelper.ClearSelection();
			this.View?.Focus();
		}

		public void ReverseSelection()
		{
			this.selectionHelper.ReverseSelection();
			this.View?.Focus();
		}

		private MemoryStream GetGridLayout()
		{
			// The caller owns the returned stream. It is rewound to position 0 so that
			// RestoreLayoutFromStream can read it straight away.
			MemoryStream layoutstream = new MemoryStream();
			cardIndexGridControl.SaveLayoutToStream(layoutstream);
			layoutstream.Seek(0, SeekOrigin.Begin);
			return layoutstream;
		}

		private void SetGridLayout(MemoryStream layoutstream)
		{
			// Does nothing until the first layout pass has set gridReadyToRestoreLayout.
			if (gridReadyToRestoreLayout)
			{
				cardIndexGridControl.RestoreLayoutFromStream(layoutstream);
			}
		}

		/// <summary>
		/// Task.Run only moves to a pool thread, which then runs the whole body synchronously on
		/// the UI thread through Dispatcher.Invoke, so the settings read and the docking restore
		/// both happen on the dispatcher. The layout is read under the module code, with key and
		/// name both set to SidebarsLayout_ plus HeaderInfo; when no setting is found, the default
		/// docking stays.
		/// </summary>
		private Task RestoreSidebarsLayout()
		{
			return Task.Run(() =>
			{
				Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
				{
					if (viewModel == null)
						return;

					var setting = layoutSettingsService.ReadLayoutSetting(viewModel.ApplicationInfo.ModuleCode, "SidebarsLayout_" + viewModel.HeaderInfo, "SidebarsLayout_" + viewModel.HeaderInfo);

					if (setting == null)
						return;

					using (MemoryStream layoutstream = new MemoryStream())
					{
						// The text is flushed and the stream rewound inside the writer's using
						// block; before Flush the text may still be held in the writer's buffer,
						// and disposing the writer also closes the memory stream.
						using (StreamWriter writer = new StreamWriter(layoutstream))
						{
							writer.Write(setting.Value);
							writer.Flush();
							layoutstream.Position = 0;
							CardIndexLayoutManager.RestoreLayoutFromStream(layoutstream);
						}
					}
				}));
			});
		}

		/// <summary>
		/// Stores the serialized docking layout as text under the same module, key and name that
		/// RestoreSidebarsLayout reads. It is called after every dock operation and needs viewModel
		/// to be set.
		/// </summary>
		private void SaveSidebarsLayout()
		{
			using (MemoryStream layoutstream = new MemoryStream())
			{
				CardIndexLayoutManager.SaveLayoutToStream(layoutstream);

				var setting = new CommonUserSetting();
				setting.App = viewModel.ApplicationInfo.ModuleCode;
				setting.SettingKey = "SidebarsLayout_" + viewModel.HeaderInfo;
				setting.SettingName = "SidebarsLayout_" + viewModel.HeaderInfo;

				using (var reader = new StreamReader(layoutstream))
				{
					// SaveLayoutToStream leaves the position at the end of the stream; nothing has
					// been read yet, so rewinding after the reader is created is enough for
					// ReadToEnd to return the whole layout.
					layoutstream.Position = 0;
					setting.Value = reader.ReadToEnd();
				}

				layoutSettingsService.SaveLayoutSetting(setting);
			}
		}

		/// <summary>
		/// Any move after an armed press starts a drag; there is no minimum distance. The
		/// SelectionStatus decides what is dragged. OneCurrentSomeNotVisible drags only the current
		/// row id. None returns early and leaves clickHitInfo set, so a later move tries again. Any
		/// status not listed leaves data null, so no drag starts and the press is only disarmed.
		/// </summary>
		private void CardIndexGridControl_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (clickHitInfo == null)
				return;

			//Nie obsługuj ruchu na filterze
			if (e.OriginalSource is TextBox textBox && textBox.WalkUp<FilterRowCellEditor>(false) is FilterRowCellEditor filterRowCellEditor)
			{
				// A move that begins in a text box inside a filter-row cell editor disarms the
				// drag and is marked handled, so selecting text in a filter cell does not start a
				// row drag.
				this.clickHitInfo = null;
				e.Handled = true;
				return;
			}

			DragDropData data = null;
			switch (this.cardIndexGridControl.SelectionStatus)
			{
				case SelectionStatus.OneCurrentSomeNotVisible:
					var list = new List<int> { this.cardIndexGridControl.CurrentRowId };
					data = new DragDropData(viewModel.DragDropTag, list.ToArray());
					break;
				case SelectionStatus.None:
					return;
				case SelectionStatus.SomeVisibleSelected:
				case SelectionStatus.SomeNotVisibleSelected:
					// The callback assigns data. If UseSelectedRowsId does not invoke it, data
					// stays null and no drag starts.
					this.cardIndexGridControl.UseSelectedRowsId(x => data = new DragDropData(viewModel.DragDropTag, x));
					break;
			}

			if (data != null)
			{
				// Link is the only effect offered. The selection is cleared only when the drop
				// target reports Link; a cancelled drop or any other result keeps the selection.
				if (DragDrop.DoDragDrop(this, data, DragDropEffects.Link) == DragDropEffects.Link)
				{
					this.ClearSelection();
				}
			}

			this.clickHitInfo = null;
		}

		private void CardIndexGridControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Releasing any button disarms the drag. A right-button release that arrives while a
			// drag is armed is also marked handled.
			if (this.clickHitInfo == null)
				return;

			if (e.ChangedButton == MouseButton.Right)
			{
				e.Handled = true;
				this.clickHitInfo = null;
				return;
			}
			this.clickHitInfo = null;
		}

		private void CardIndexGridControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Assumes the grid uses a TableView, since the cast throws for any other view type.
			var hit = ((TableView)this.cardIndexGridControl.View).CalcHitInfo(e.GetPosition(this.cardIndexGridControl));
			if (e.ChangedButton == MouseButton.Right)
			{
				// Every right-button press is marked handled here, before the hit result is used,
				// so the grid does not receive it.
				e.Handled = true;
				return;
			}

			if (!hit.InRowCell)
				return;
			if (e.ChangedButton == MouseButton.Right)
				return;
			// Presses on the column whose header is Selection do not arm a drag, so clicking
			// selection check boxes keeps its normal behaviour.
			if (hit.Column.Header.ToString() == "Selection")
				return;

			this.clickHitInfo = hit;
		}

		/// <summary>
		/// Detaches every grid handler attached in the constructor, including the one-shot
		/// LayoutUpdated handler and the layout manager subscription, and then lets the view model,
		/// the selection helper and child elements close. After Dispose the grid is null, so the
		/// detaching is skipped. The view-model events stay subscribed until Dispose.
		/// </summary>
		public void ClosingFrame()
		{
			if (cardIndexGridControl != null)
			{
				this.cardIndexGridControl.PreviewMouseDown -= CardIndexGridControl_PreviewMouseDown;
				this.cardIndexGridControl.PreviewMouseUp -= CardIndexGridControl_PreviewMouseUp;
				this.cardIndexGridControl.PreviewMouseMove -= CardIndexGridControl_PreviewMouseMove;

				this.cardIndexGridControl.FilterChanged -= CardIndexGridControl_FilterChanged;
				this.cardIndexGridControl.SelectionChanged -= CardIndexGridControl_SelectionChanged;
				this.cardIndexGridControl.AsyncOperationCompleted -= CardIndexGridControl_FirstLoadCompleted;
				this.cardIndexGridControl.LayoutUpdated -= CardIndexGridControl_FirstLayoutUpdate;
				this.cardIndexGridControl.FilterValidationErrorOcurred -= this.CardIndexGridControl_FilterValidationErrorOcurred;
				this.cardIndexGridControl.SubstituteFilter -= this.CardIndexGridControl_SubstituteFilter;
				layoutManagerViewModel.FilterRowParameterChanged -= SetFilterRowParameters;
			}

			(viewModel as IClosingFrame)?.ClosingFrame();
			selectionHelper?.ClosingFrame();
			
			CleanupHelper.InvokeClosingFrameForChildren(this);
		}

		private void SubscribeSignals()
		{
			// Needs SignalManager to be non-null, so it depends on Initialize having stored
			// viewModel first.
			SignalManager.Subscribe<BeforeRefreshDataSourceEvent>(OnBeforeRefreshDataSource);
			SignalManager.Subscribe<BeforeFilterChangedEvent>(OnBeforeFilterChanged);
		}

		private void SubscribeEvents()
		{
			this.viewModel.BasUpdateDataChanged += ViewModel_BasUpdateDataChanged;
			this.viewModel.QueryableDataChanged += ViewModel_QueryableDataChanged;
			this.viewModel.PropertyChanged += ViewModel_PropertyChanged;
		}

		private void UnsubscribeEvents()
		{
			this.viewModel.BasUpdateDataChanged -= ViewModel_BasUpdateDataChanged;
			this.viewModel.QueryableDataChanged -= ViewModel_QueryableDataChanged;
			this.viewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}

		private void ViewModel_QueryableDataChanged(bool localChange)
		{
			// The grid decides, through AcceptBasUpdate and based on whether the change was local,
			// if the data must reload. A null grid after Dispose yields false.
			if(cardIndexGridControl?.AcceptBasUpdate(localChange) == true)
			{
				this.RefreshGridSource();
			}
		}

		private void ViewModel_BasUpdateDataChanged(BasUpdateInfoEx obj)
		{
			if (this.cardIndexGridControl != null)
				this.cardIndexGridControl.BasUpdateDataChanged(obj, viewModel.BasUpdateTableName);
		}

		/// <summary>
		/// When the ItemsSource binding resolves to an EntityInstantFeedbackDataSource, that source
		/// is refreshed synchronously through the dispatcher; in every other case the grid control
		/// refreshes itself.
		/// </summary>
		private void RefreshGridSource()
		{
			var bind = this.cardIndexGridControl.GetBindingExpression(DataControlBase.ItemsSourceProperty);

			if (bind?.ResolvedSource is EntityInstantFeedbackDataSource source)
			{
				this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
				{
					source.Refresh();
				}));
			}
			else
			{
				this.cardIndexGridControl.Refresh();
			}
		}

		public void CopyToClipboard()
		{
			try
			{
				// Copies only when at least one item is selected; with no selection nothing
				// reaches the clipboard.
				if (cardIndexGridControl.GetSelectedItemsCount() != 0)
					this.cardIndexGridControl.CopyToClipboard();
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Shows a wait cursor for both paths. With a copier, the rows are read again through the
		/// data source using the grid's filter, columns and sort. Without one, the grid's built-in
		/// copy is used.
		/// </summary>
		public void CopySelectedToClipboard()
		{
			using (new WaitCursor())
			{
				if(clipboardCopier != null)
				{
					CopySelectedRows2Clipboard();
				}
				else
				{
					this.cardIndexGridControl.CopyToClipboard();
				}
			}
		}

		private void CopySelectedRows2Clipboard()
		{
			// The filter is limited to the selected rows when ExportSelectedRowsOnly is true, and
			// is then turned into a WHERE clause for the raw-data read.
			var filter = cardIndexGridControl.PrepareFilterForSqlQuery(ExportSelectedRowsOnly);
			var useParameters = prepareConditions4ReadRawData(filter.PrepareWhere());
			useParameters.UseExportDefaultNumericValueInsteadOfNull = UseExportDefaultNumericValueInsteadOfNull;
			clipboardCopier.Copy2Clipboard(useParameters);
		}

		/// <summary>
		/// A value that was set explicitly takes precedence. While the field is unset (null), the
		/// property is true exactly when at least one row is selected, because default of int is 0.
		/// For example, 3 selected rows give true and 0 give false.
		/// </summary>
		public bool ExportSelectedRowsOnly { get => exportSelectedRowsOnly ?? cardIndexGridControl.SelectedRowsCount != default; set => exportSelectedRowsOnly = value; }

		/// <summary>
		/// The count used for the export limits. For example, with nothing selected and 40000 rows
		/// in total, the count is 40000 and PDF export is refused.
		/// </summary>
		private int ExportedRowsCount => ExportSelectedRowsOnly ? cardIndexGridControl.SelectedRowsCount : cardIndexGridControl.TotalRowsCount;
		bool? exportSelectedRowsOnly;

		public void ExportGridDataToPdf(bool smallFontSize = false)
		{
			// The limit is checked before the save dialog is shown. An empty path, such as from a
			// cancelled dialog, ends the export without any message.
			if (UPPER_BOUND_PDF < ExportedRowsCount)
			{
				shellNavigator.ShowError($"Liczba rekordów do wyeksportowania nie może przekraczać {UPPER_BOUND_PDF}.");
				return;
			}

			string exportPath = ExportDataHelper.GetSavePathPdf(showMessageService);
			if (!string.IsNullOrEmpty(exportPath))
			{
				ExportGridDataToPDF(exportPath, smallFontSize);
			}
		}

		/// <summary>
		/// Configures the view for printing, builds the header arrays, and exports a landscape
		/// composite link. The PageHeader template receives four slots and the ReportHeader
		/// template five, with HeaderInfo in report slot 3. Errors are only traced, and the user is
		/// offered to open the file only when ExportToPdf has returned.
		/// </summary>
		private void ExportGridDataToPDF(string exportPath, bool smallFontSize = false) 
		{
			bool fileExported = false; 
			
			using (new WaitCursor())
			{
				try
				{
					View.PrintSelectedRowsOnly = ExportSelectedRowsOnly;
					View.PrintAutoWidth = true;

					// Opcja zmiany wielkości czcionki. Przydatne przy dużej ilości kolumn w celu lepszego dopasowania do wydruku
					// (np. Kartoteka towaru -> kafelek z rozbiciami magazynowymi)
					var printCellStyle = (Style)this.Resources["PrintCellStyle"];

					// A Style accepts new setters only while it is unsealed, so once the shared
					// PrintCellStyle is sealed the small font is not applied. A setter added here
					// stays in the shared resource.
					if (smallFontSize && !printCellStyle.IsSealed)
					{
						printCellStyle.Setters.Add(new Setter(Control.FontSizeProperty, 6.0));	
					}

					View.PrintCellStyle = printCellStyle;

					// Slots 0 to 2 receive the company name, the address, and the tax id prefixed
					// with NIP:, taken from printContextDataSource when it exists; otherwise they
					// stay null. Page slot 3 and report slot 4 become empty strings.
					string[] pageHeaderData = new string[4] { null, null, null, null };
					string[] repHeaderData = new string[5] { null, null, null, viewModel.HeaderInfo, null };
					if (viewModel.printContextDataSource != null)
					{
						repHeaderData[0] = pageHeaderData[0] = this.viewModel.printContextDataSource.CompanyName;
						repHeaderData[1] = pageHeaderData[1] = this.viewModel.printContextDataSource.CompanyAdress;
						repHeaderData[2] = pageHeaderData[2] = $"NIP: " + this.viewModel.printContextDataSource.CompanyNip;
					}
					repHeaderData[4] = pageHeaderData[3] = "";

					// A composite link with a single PrintableControlLink over the grid view; the
					// header and footer templates are added around it.
					var cbkTest = new CompositeLink(new[]
					{
					new PrintableControlLink(View)
					});
					View.DataContext = this.viewModel;	// Drukowanie interfejsu jest podmienione dlatego tu trzeba przywrócić pierwotny DataContext
					cbkTest.PageHeaderTemplate = (DataTemplate) this.Resources["PageHeader"];
					cbkTest.PageHeaderData = pageHeaderData;
					cbkTest.ReportHeaderTemplate = (DataTemplate) this.Resources["ReportHeader"];
					cbkTest.ReportHeaderData = repHeaderData;
					cbkTest.PageFooterTemplate = (DataTemplate) this.Resources["PageFooter"];
					cbkTest.PageFooterTemplate = (DataTemplate) this.Resources["PageFooter"];
					cbkTest.PageFooterData = "Druk: "
											+ DateTime.Now.ToShortDateString()
											+ " " + DateTime.Now.ToLongTimeString()
											+ "  " + viewModel.ApplicationInfo.ProductNameWithLineAndCompany
											+ " " + VersionHelpers.GetReadableVersion(viewModel.ApplicationInfo.ProductVersion);

					cbkTest.Landscape = true;
					// System.Drawing margins are given in hundredths of an inch, so each side is
					// 0.2 inch.
					cbkTest.Margins = new System.Drawing.Printing.Margins(20, 20, 20, 20);
					// Attached so that the page header is not printed on the page that carries the
					// report footer.
					cbkTest.PrintingSystem.BeforeBuildPages += OnBeforeBuildPages;

					cbkTest.ExportToPdf(exportPath);
					fileExported = true;
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
				finally
				{
					MemoryCleanupHelper.Collect(false);
				} 
			}

			if (fileExported && shellNavigator.AskUser("Zakończono eksport danych do PDF.\nCzy chcesz otworzyć plik?") == MessageBoxResult.Yes)
			{
				// Opens the exported file with the application registered for .pdf, only after the
				// user answers Yes.
				Process.Start(exportPath);
			}
		}

		/// <summary>
		/// The parameters array must contain at least two entries. Entry 0 goes to page header slot
		/// 3 and report header slot 4, and entry 1 goes to report header slot 5.
		/// </summary>
		public void ExportGridDataToPdf(string[] parameters, bool smallFontSize = false, bool exportSelectedRowsOnly = false, DateTime? companyDate = null)
		{
			if (UPPER_BOUND_PDF < ExportedRowsCount)
			{
				shellNavigator.ShowError($"Liczba rekordów do wyeksportowania nie może przekraczać {UPPER_BOUND_PDF}.");
				return;
			}

			string exportPath = ExportDataHelper.GetSavePathPdf(showMessageService);

			if (!string.IsNullOrEmpty(exportPath))
			{
				ExportGridDataToPDF(exportPath, parameters, smallFontSize,exportSelectedRowsOnly, companyDate);
			}
		}

		/// <summary>
		/// Same flow as the simpler overload, with these differences: the small font is 8 pt
		/// instead of 6, the company data can come from a given date, the report header has six
		/// slots, and the footer date uses the yyyy-MM-dd format without a time.
		/// </summary>
		private void ExportGridDataToPDF(string exportPath, string[] parameters, bool smallFontSize = false, bool exportSelectedRowsOnly = false, DateTime? companyDate = null)
		{
			bool fileExported = false;

			using (new WaitCursor())
			{
				try
				{
					View.PrintSelectedRowsOnly = exportSelectedRowsOnly;
					View.PrintAutoWidth = true;

					// Opcja zmiany wielkości czcionki. Przydatne przy dużej ilości kolumn w celu lepszego dopasowania do wydruku
					// (np. Kartoteka towaru -> kafelek z rozbiciami magazynowymi)
					var printCellStyle = (Style)this.Resources["PrintCellStyle"];
					if (smallFontSize && !printCellStyle.IsSealed)
					{
						printCellStyle.Setters.Add(new Setter(Control.FontSizeProperty, 8.0));
					}

					View.PrintCellStyle = printCellStyle;

					string[] pageHeaderData = new string[4] { null, null, null, null };
					string[] repHeaderData = new string[6] { null, null, null, viewModel.HeaderInfo, null, null };

					//dodać dane firmy
					if (viewModel.printContextDataSource != null)
					{
						// Without a date, the current company properties are used. With a date,
						// GetCompanyData must return at least three values: name, address and tax
						// id, in that order.
						if (companyDate == null)
						{
							repHeaderData[0] = pageHeaderData[0] = this.viewModel.printContextDataSource.CompanyName;
							repHeaderData[1] = pageHeaderData[1] = this.viewModel.printContextDataSource.CompanyAdress;
							repHeaderData[2] = pageHeaderData[2] = $"NIP: " + this.viewModel.printContextDataSource.CompanyNip;
						}
						else
						{
							var values = viewModel.printContextDataSource.GetCompanyData(companyDate);
							repHeaderData[0] = pageHeaderData[0] = values[0];
							repHeaderData[1] = pageHeaderData[1] = values[1];
							repHeaderData[2] = pageHeaderData[2] = $"NIP: " + values[2];
						}
					}

					//Dane dla filtru
					repHeaderData[4] = pageHeaderData[3] = parameters[0];
					repHeaderData[5] = parameters[1];

					var shape = new CompositeLink(new[]
					{
						new PrintableControlLink(View)
						});
					View.DataContext = this.viewModel;	// Drukowanie interfejsu jest podmienione dlatego tu trzeba przywrócić pierwotny DataContext
					shape.PageHeaderTemplate = (DataTemplate) this.Resources["PageHeader"];
					shape.PageHeaderData = pageHeaderData;
					shape.ReportHeaderTemplate = (DataTemplate) this.Resources["ReportHeader"];
					shape.ReportHeaderData = repHeaderData;
					shape.PageFooterTemplate = (DataTemplate) this.Resources["PageFooter"];
					shape.PageFooterTemplate = (DataTemplate) this.Resources["PageFooter"];
					shape.PageFooterData = "Druk: "
											+ DateTime.Now.ToString("yyyy-MM-dd")
											+ " " + viewModel.ApplicationInfo.ProductNameWithLineAndCompany
											+ " " + VersionHelpers.GetReadableVersion(viewModel.ApplicationInfo.ProductVersion);

					shape.Landscape = true;
					shape.Margins = new System.Drawing.Printing.Margins(20, 20, 20, 20);
					shape.PrintingSystem.BeforeBuildPages += OnBeforeBuildPages;

					shape.ExportToPdf(exportPath);
					fileExported = true;
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
				}
				finally
				{
					MemoryCleanupHelper.Collect(false);
				}
			}

			if (fileExported && shellNavigator.AskUser("Zakończono eksport danych do PDF.\nCzy chcesz otworzyć plik?") == MessageBoxResult.Yes)
			{
				Process.Start(exportPath);
			}
		}

		private void OnBeforeBuildPages(object sender, EventArgs e)
		{
			// Expects a PrintingSystemBase as the sender. SingleOrDefault throws if the document
			// has more than one page-header band; with none, nothing changes.
			var documentBand = (sender as PrintingSystemBase).PrintingDocument.Root.Bands.SingleOrDefault(x => x.Kind == DocumentBandKind.PageHeader);
			if (documentBand != null)
			{
				documentBand.PrintOn = PrintOnPages.NotWithReportFooter;
			}
		}

		/// <summary>
		/// EnableExportGridDataToExcelBySQL selects the Excel path that reads the rows again from
		/// the data source using the grid's filter, instead of exporting from the view.
		/// UseExportDefaultNumericValueInsteadOfNull replaces null numeric values with the type's
		/// zero in the direct export, the SQL export and the clipboard copy.
		/// </summary>
		public bool EnableExportGridDataToExcelBySQL { get; set; } = false;

		/// <summary>
		/// Eksport wszystkich użytecznych wierszy do pliku arkusza kalkulacyjnego.
		/// </summary>
		public bool UseExportDefaultNumericValueInsteadOfNull { get; set; } = false;

		public void ExportGridDataToExcel()
		{
			// The limit is checked first, then a save path is requested. On failure the error is
			// shown and the method returns without asking to open the file; on success the user
			// may open it.
			if (UPPER_BOUND_EXCEL < ExportedRowsCount)
			{
				shellNavigator.ShowError($"Liczba rekordów do wyeksportowania nie może przekraczać {UPPER_BOUND_EXCEL}.");
				return;
			}

			string exportPath = ExportDataHelper.GetSavePath(showMessageService);

			if (string.IsNullOrEmpty(exportPath))
			{
				return;
			}

			using (new WaitCursor())
			{
				try
				{
					if (EnableExportGridDataToExcelBySQL)
					{
						ExportGridDataToExcelBySQL(exportPath);
					}
					else
					{
						ExportGridDataToExcelDirect(exportPath);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					showMessageService.ShowError("Eksport danych do Excela nie powiódł się.\n" + ex.Message);
					return;
				}
				finally
				{
					MemoryCleanupHelper.Collect(false);
				}
			}

			if (showMessageService.ShowQuestion("Zakończono eksport danych do Excela.\nCzy chcesz otworzyć plik?") == MessageResult.Yes)
			{
				Process.Start(exportPath);
			}
		}

		/// <summary>
		/// Overrides ExportSelectedRowsOnly with the argument for the duration of the export and
		/// puts back the earlier property value in the finally block. The fileName argument is
		/// passed to the save-path helper.
		/// </summary>
		public void ExportGridDataToExcel(string fileName = "", bool exportSelectedRowsOnly = false){
			if (UPPER_BOUND_EXCEL < ExportedRowsCount)
			{
				shellNavigator.ShowError($"Liczba rekordów do wyeksportowania nie może przekraczać {UPPER_BOUND_EXCEL}.");
				return;
			}

			var previousExportSelectedRowsOnly = ExportSelectedRowsOnly;

			string exportPath = ExportDataHelper.GetSavePath(showMessageService, fileName);

			if (string.IsNullOrEmpty(exportPath))
			{
				return;
			}

			using (new WaitCursor())
			{
				try
				{
					ExportSelectedRowsOnly = exportSelectedRowsOnly;
					if (EnableExportGridDataToExcelBySQL)
					{
						ExportGridDataToExcelBySQL(exportPath);
					}
					else
					{
						ExportGridDataToExcelDirect(exportPath);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					showMessageService.ShowError("Eksport danych do Excela nie powiódł się.\n" + ex.Message);
					return;
				}
				finally
				{
					ExportSelectedRowsOnly = previousExportSelectedRowsOnly;
					MemoryCleanupHelper.Collect(false);
				}
			}

			if (showMessageService.ShowQuestion("Zakończono eksport danych do Excela.\nCzy chcesz otworzyć plik?") == MessageResult.Yes)
			{
				Process.Start(exportPath);
			}
		}

		private void ExportGridDataToExcelDirect(string exportPath)
		{
			// Exports the view as data-aware XLSX in raw-data mode, writing cell values rather
			// than display text and leaving empty strings blank. Only the CreateDate column
			// receives extra date-time formatting.
			View.PrintSelectedRowsOnly = ExportSelectedRowsOnly;
			var options = new XlsxExportOptionsEx() { ExportType = DevExpress.Export.ExportType.DataAware, RawDataMode = true, TextExportMode = TextExportMode.Value, SuppressEmptyStrings = true };
			options.CustomizeDocumentColumn += Options_SetDateTimeFormatCell;

			if (UseExportDefaultNumericValueInsteadOfNull)
			{
				options.CustomizeCell += ExportOptions_CustomizeCell;
			}

			View.ExportToXlsx(exportPath, options);
		}

		private void ExportGridDataToExcelBySQL(string exportPath)
		{
			// Builds an SQL subquery on the grid's identifier column from the current filter and
			// passes it as the WHERE clause, so rows are read from the data source instead of from
			// the grid view.
			string sqlEditText = cardIndexGridControl.PrepareFilterForSqlQuery(true).PrepareSqlSubquery(cardIndexGridControl.IdentifierColumnName);

			// !Odczytywanie danych bez używania widoku - poprawa wydajności!
			RawDataUseParameters useParameters = prepareConditions4ReadRawData(@where: sqlEditText);
			var columnExported2Clipboard = ColumnsExported2Clipboard();

			var dataTable = viewModel.Source.GetDataTable(columns: useParameters.Columns, @where: useParameters.Where, useParameters.ColumnsToSort, useParameters.ColumnsSortedDescending);
			// An empty result throws. ExportGridDataToExcel catches the exception and shows it to
			// the user as an export error.
			if (dataTable == null || dataTable.Columns.Count == 0)
			{
				throw new InvalidDataException("Brak danych do eksportu");
			}

			for (int i = 0; i < columnExported2Clipboard.Count(); i++)
			{
				// The table columns are assumed to come in the same order as the visible grid
				// columns, because both are built from the list returned by
				// ColumnsExported2Clipboard.
				dataTable.Columns[i].Caption = columnExported2Clipboard[i].HeaderCaption as string;
				if (UseExportDefaultNumericValueInsteadOfNull)
				{
					// W przypadku wartości null dla kolumn numerycznych ustaw wartość domyślną
					var dataType = dataTable.Columns[i].DataType;
					if (GridColumnTypeHelper.IsNumericType(dataType))
					{
						dataTable.Columns[i].ReadOnly = false;
						// For a numeric value type, Activator.CreateInstance gives its zero, for
						// example 0 for int and 0m for decimal. ReadOnly is cleared first, since
						// writing to a read-only column throws.
						var defaultNumberValue = Activator.CreateInstance(dataType);
						foreach (DataRow dataRow in dataTable.Rows)
						{
							if (dataRow[i] is DBNull)
							{
								dataRow[i] = defaultNumberValue;
							}
						}
					}
				}
			}

			var workbook = new DevExpress.Spreadsheet.Workbook();
			var sheet = workbook.Worksheets[0];
			sheet.Import(dataTable, true, 0, 0);
			for (int i = 0; i < columnExported2Clipboard.Length; i++)
			{
				// Grid column widths become sheet widths in pixels; the cast truncates, so 120.7
				// becomes 120.
				sheet.Columns[i].WidthInPixels = (int)columnExported2Clipboard[i].Width.Value;
			}

			workbook.SaveDocument(exportPath, DevExpress.Spreadsheet.DocumentFormat.Xlsx);

		}

		/// <summary>
		/// Eksport danych do DataTable
		/// </summary>
		public DataTable ExportGridDataToDataTable()
		{
			// Round trip: every grid column is made visible, a typed DataTable column is built for
			// each, the view is exported to CSV in memory, the layout is restored, and the CSV is
			// parsed back by matching header captions. On any error, the rows are cleared and the
			// table is returned with its columns only.
			DataTable dataTable = new DataTable();
			CardIndexGridControl control = (this.View.DataControl as CardIndexGridControl);

			using (new WaitCursor())
			{
				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						var csvSeparator = ";";
						View.PrintSelectedRowsOnly = ExportSelectedRowsOnly;
						var options = new CsvExportOptionsEx()
						{
							Encoding = UTF8Encoding.UTF8,
							ExportType = DevExpress.Export.ExportType.DataAware,
							TextExportMode = TextExportMode.Value,
							QuoteStringsWithSeparators = true,
							Separator = csvSeparator
						};
						// The layout is captured before the columns are made visible, so
						// SetGridLayout can put back the earlier visibility. Before the first
						// layout pass that restore is skipped, and every column then stays
						// visible.
						using (var layoutstream = GetGridLayout())
						{
							foreach (var col in control.Columns)
							{
								col.Visible = true;
								dataTable.Columns.Add(CreateColumn(col));
							}

							View.ExportToCsv(ms, options);
							SetGridLayout(layoutstream);
						}

						ms.Position = 0;
						ImportCsvStreamToDataTable(dataTable, ms, csvSeparator);
					}

				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.Message);
					dataTable.Clear();
				}
				finally
				{
					MemoryCleanupHelper.Collect(false);
				}
			}
			return dataTable;
		}

		private DataColumn CreateColumn(GridColumn column)
		{
			// The column name is the grid field name and the caption is the header text. Header
			// captions are what ImportCsvStreamToDataTable uses to map CSV columns back to the
			// table.
			var result = new DataColumn(column.FieldName, GetFieldType(column));

			var header = column.Header as string;
			if (header != null)
			{
				result.Caption = header;
			}

			if (Nullable.GetUnderlyingType(column.FieldType) != null)
			{
				result.AllowDBNull = true;
			}

			return result;
		}

		/// <summary>
		/// Enums map to string. A Nullable&lt;T&gt; maps to T through Type.GetType, for example
		/// int? to int and DateTime? to DateTime. Any other type is kept as it is.
		/// </summary>
		private static Type GetFieldType(GridColumn column)
		{
			var fieldType = column.FieldType;

			if (!fieldType.IsEnum)
			{
				if (Nullable.GetUnderlyingType(fieldType) is Type underlyingType)
				{
					fieldType = Type.GetType(underlyingType.FullName);
				}
			}
			else
			{
				fieldType = typeof(string);
			}

			return fieldType;
		}

		/// <summary>
		/// Reads the whole stream and splits it into lines on CRLF. The first line maps each header
		/// caption to its column name and field index; every later line becomes one row. A data
		/// line whose field count differs from the header count throws.
		/// </summary>
		private void ImportCsvStreamToDataTable(DataTable dataTable, Stream inputStream, string csvSeparator)
		{
			var escapeString = "\\c";
			using (StreamReader sr = new StreamReader(inputStream, UTF8Encoding.UTF8))
			{
				StringToTypeConverter converter = new StringToTypeConverter();
				if (!sr.EndOfStream)
				{
					Dictionary<string, int> header = new Dictionary<string, int>();

					string[] lines = sr.ReadToEnd().ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);

					for (int i = 0; i < lines.Count(); i++)
					{
						Regex _leadingWhiteSpaces = new Regex($"\\\"(.*?)\\\"");
						// Inside each quoted segment the separator is replaced by the \c
						// placeholder before splitting, so a quoted separator does not split a
						// field. For example, "a;b";5 splits into 2 fields, not 3, and the
						// placeholder is turned back into ; when values are read.
						var parameters = _leadingWhiteSpaces.Replace(lines[i], m => m.Value.Replace(csvSeparator, escapeString)).Split(new string[] { csvSeparator }, StringSplitOptions.None);
						//Nagłówek
						//Pobranie indeksów kolumn
						if (i == 0)
						{
							for (int j = 0; j < parameters.Count(); j++)
							{
								string columnName = parameters[j].Replace(escapeString, csvSeparator);
								// Throws when no DataTable column has this caption, which ends the
								// whole export with an empty table.
								string columnNameFromCaption = GetDataTableColumnNameByCaption(dataTable, columnName);
								columnNameFromCaption = columnNameFromCaption == "" ? columnName : columnNameFromCaption;
								// Two CSV headers that resolve to the same column name make Add
								// throw on the duplicate key.
								header.Add(columnNameFromCaption, j);
							}
						}
						//Dane
						else
						{
							// wyciągnij dane z index w tablicy
							DataRow dataRow = dataTable.NewRow();
							if(parameters.Count() != header.Count)
							{
								throw new InvalidDataException("Dane zawierają niedozwolone znaki");
							}
							foreach (var item in header)
							{
								// Empty fields stay "" and NUL characters are removed. The
								// converter uses the current culture, and a null result is stored
								// as DBNull.
								var valueString = parameters[item.Value].Length > 0 ? parameters[item.Value].Replace(escapeString, csvSeparator).Replace("\0", string.Empty) : "";
								var convertValue = converter.Convert(valueString, dataTable.Columns[item.Key].DataType, null, CultureInfo.CurrentCulture);
								dataRow[item.Key] = convertValue != null ? convertValue : DBNull.Value;
							}
							dataTable.Rows.Add(dataRow);
						}
					}
				}
			}
		}

		private string GetDataTableColumnNameByCaption(DataTable dataTable, string caption)
		{
			foreach (DataColumn column in dataTable.Columns)
			{
				if (column.Caption == caption)
				{
					return column.ColumnName;
				}
			}
			throw new InvalidDataException("Kolumna nie istnieje");
		}

		private void Options_SetDateTimeFormatCell(CustomizeDocumentColumnEventArgs e)
		{
			// Applies only to the CreateDate field; the ShortDateTime number format is applied
			// last.
			if (e.ColumnFieldName == "CreateDate")
			{
				XlCellFormatting dateTimeFormat = new XlCellFormatting();
				dateTimeFormat.IsDateTimeFormatString = true;
				dateTimeFormat.NetFormatString = "d/m/yy hh:mm";
				e.DocumentColumn.Formatting = XlCellFormatting.FromNetFormat("hh:mm", true);
				dateTimeFormat.NumberFormat = XlNumberFormat.ShortDateTime;
				e.DocumentColumn.ApplyFormatting(dateTimeFormat);
			}
		}

		private void ExportOptions_CustomizeCell(CustomizeCellEventArgs e)
		{
			// Only null cells of numeric columns are replaced, and only when the args are the
			// extended type that exposes the column. For example, a null decimal? cell is written
			// as 0m.
			if (e.Value == null)
			{
				var extendedArgs = e as CustomizeCellEventArgsExtended;
				if (extendedArgs != null && GridColumnTypeHelper.IsNumericType(extendedArgs.Column.ColumnType))
				{
					var type = Nullable.GetUnderlyingType(extendedArgs.Column.ColumnType);

					e.Value = Activator.CreateInstance(type);
					e.Handled = true;
				}
			}
		}

		public bool IsActive
		{
			get => isActive;
			// IsActiveChanged is raised only when the value actually changes, so setting the same
			// value twice raises it once.
			set
			{
				if (value != isActive)
				{
					isActive = value;
					if (IsActiveChanged != null)
						IsActiveChanged(this, new EventArgs());
				}
			}

		}
		private bool isActive;

		public void SetActiveFilter(string filterString)
		{
			// Parses the text directly into grid criteria. Invalid text throws from Parse, and
			// this path skips the validation done in ViewModel_PropertyChanged.
			cardIndexGridControl.FilterCriteria = CriteriaOperator.Parse(filterString);
		}

		public event EventHandler IsActiveChanged;


		public bool IsDisposed { get; private set; }

		public event EventHandler Disposed;

		/// <summary>
		/// Managed cleanup runs only when disposing is true; the fields are set to null and
		/// Disposed is raised in either case. IsDisposed turns any later call into a no-op, so
		/// Disposed fires once and its subscribers are then dropped.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				// Tylko w przypadku Dispose klasy.
				if (disposing)
				{
					// Input bindings and data bindings are cleared before the view-model events
					// are removed and the view model is disposed.
					this.InputBindings.ClearInputBindings();

					BindingOperations.ClearAllBindings(this);
					if (viewModel != null)
					{
						this.UnsubscribeEvents();
						this.viewModel.Dispose();
					}

					cardIndexGridControl.Dispose();
					GridSubstituteFilter = null;
					IsActiveChanged = null;
				}

				CardIndexControlView = null;
				CardIndexLayoutManager = null;
				CardIndexLayoutPanel = null;
				SideBarGroup = null;
				UseLinkButton = null;
				PushLinkButton = null;
				PushLinkCounter = null;
				cardIndexGridControl = null;
				this.viewModel = null;
				this.layoutManagerViewModel = null;
				this.settingsService = null;
				this.layoutSettingsService = null;
				this.shellNavigator = null;
				this.additionalResourceDictionary = null;
				this.showMessageService = null;
				this.selectionHelper = null;
				this.userSettingsService = null;

				IsDisposed = true;
				Disposed?.Invoke(this, new EventArgs());
				Disposed = null;
			}

		}

		public void Dispose()
		{
			this.Dispose(disposing: true);
		}

		/// <summary>
		/// Only changes of ActiveFilterString reach the grid. The criteria are validated against
		/// the view model's Queryable; an invalid filter shows an error and the grid keeps its
		/// previous criteria.
		/// </summary>
		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var crOp = CriteriaOperator.Parse(viewModel.ActiveFilterString);
			if (e.PropertyName == nameof(CardIndexViewModel.ActiveFilterString))
			{
				if (!FilterValidationHelper.Validate(viewModel.Queryable, crOp))
				{
					this.RaiseFilterValidationError();

				}
				else
				{
					this.cardIndexGridControl.FilterCriteria = crOp;
				}
			}
		}

		private void RaiseFilterValidationError()
		{
			this.showMessageService.ShowError("Utworzony filtr jest niepoprawny.");
		}

		#region StoreCurrentSelectedCommand

		/// <summary>
		/// Created in the constructor with a CanExecute that always returns true.
		/// </summary>
		public DelegateCommand StoreCurrentSelectedItemsCommand { get; private set; }
		public string FromNetFormat { get; private set; }

		private void StoreCurrentSelectedItems()
		{
		}

		#endregion

		private void CardIndexGridControl_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Runs only for focus changes caused by Tab, which set userActionType to 'K', and
			// never while this handler is already moving focus.
			if (this.tabCodeInProgress || this.userActionType != 'K')
			{
				return;
			}

			try
			{
				FrameworkElement focused = e.NewFocus as FrameworkElement;

				if (focused != null)
				{
					var startElement = VisualTreeHelpers.FindAncestor<CardIndexGridControl>(focused);
					var layoutControllerCombo = VisualTreeHelpers.FindChild<ComboBoxEdit>(this.cardIndexGridControl, "LayoutSelector");
					this.tabCodeInProgress = true;
					bool shiftPressed = ModifierKeysHelper.IsShiftPressed(e.KeyboardDevice.Modifiers);
					var searchControl = this.cardIndexGridControl.View.SearchControl;
					// When the newly focused element is not inside this grid and Shift is not
					// held, focus goes to the search control if it exists, and otherwise to the
					// grid view.
					if ((startElement != this.cardIndexGridControl) && !shiftPressed)
					{
						// this control is not on first position in tab order per card index control

						if (searchControl != null)
						{
							searchControl.Focus();
							e.Handled = true;
						}
						else
						{
							this.View.Focus();
							e.Handled = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			finally
			{
				this.tabCodeInProgress = false;
			}
		}

		private bool SpecialKey(KeyEventArgs e)
		{
			// The key and the exact set of modifiers must both match a gesture. For example,
			// Ctrl+F5 does not match a gesture defined as F5 with no modifiers.
			return viewModel.SpecialKeyGestures.Where(x => x.Key == e.Key && x.Modifiers == e.KeyboardDevice.Modifiers).Any();
		}

		private CardIndexCommandParam CreateCommandContext()
		{
			var context = new CardIndexCommandParam();
			// The sources are passed in a fixed order: the grid, a null entry, the enclosing
			// CardIndexView (null when there is none), and this control.
			List<object> list = new List<object>() { Grid, null, VisualTreeHelpers.FindAncestor<CardIndexView>(this), this };
			context.SetSources(list);
			return context;
		}

		private void View_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (SpecialKey(e))
			{
				// Special gestures run on key up. The event is marked handled whenever a matching
				// command is found, whether or not CanExecute allowed it to run.
				var cmd = viewModel.FindCommand(e);
				if (cmd != null)
				{
					try
					{
						var commandParam = CreateCommandContext();
						if (cmd.CanExecute(commandParam))
						{
							cmd.Execute(commandParam);
						}
					}
					catch 
					{ }
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Tab order inside the grid. Forward: search text, then layout selector, then grid view,
		/// then out through MoveFocusHelper. With Shift: grid view, then layout selector, then
		/// search, then out. Assumes both the search control and the LayoutSelector combo box
		/// exist.
		/// </summary>
		private void View_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				bool shiftPressed = ModifierKeysHelper.IsShiftPressed(e.KeyboardDevice.Modifiers);
				var layoutControllerCombo = VisualTreeHelpers.FindChild<ComboBoxEdit>(this.cardIndexGridControl, "LayoutSelector");
				var search = cardIndexGridControl.View.SearchControl;
				var searchText = VisualTreeHelpers.FindChild<TextBox>(search);

				if (searchText.IsFocused && !shiftPressed || this.cardIndexGridControl.View.IsFocused && shiftPressed)
				{
					layoutControllerCombo.Focus();
					e.Handled = true;
				}
				else if ((bool)ReflectionHelper.GetPropertyValue(layoutControllerCombo, "IsEditorKeyboardFocused") && shiftPressed)
				{
					search.Focus();
					e.Handled = true;
				}
				else if ((bool)ReflectionHelper.GetPropertyValue(layoutControllerCombo, "IsEditorKeyboardFocused") && !shiftPressed)
				{
					this.View.Focus();
					e.Handled = true;
				}
				else if (this.cardIndexGridControl.View.IsFocused && !shiftPressed)
				{
					MoveFocusHelper.MoveFocus(cardIndexGridControl, shiftPressed);
					e.Handled = true;
				}
				else if (searchText.IsFocused && shiftPressed)
				{
					MoveFocusHelper.MoveFocus(cardIndexGridControl, shiftPressed);
					e.Handled = true;
				}
			}
		}

		private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
                // Marks the last user action as a mouse press, which turns off the Tab focus
                // redirect.
                userActionType = 'M';
			}
		}

		private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				// Marks the last user action as Tab, which turns on the focus redirect in
				// CardIndexGridControl_PreviewGotKeyboardFocus.
				userActionType = 'K';
			}
		}

		private void CardIndexLayoutManager_DockOperationCompleted(object sender, DevExpress.Xpf.Docking.Base.DockOperationCompletedEventArgs e)
		{
			// Every completed dock operation saves the sidebar layout at once, so the next load
			// restores it.
			this.SaveSidebarsLayout();
		}

		private async void CardIndexControlView_Loaded(object sender, RoutedEventArgs e)
		{
			// The sidebar layout is restored each time the view is loaded.
			await this.RestoreSidebarsLayout();
		}

		private void SetFilterRowParameters(bool visibility)
		{
			// Shows or hides the auto filter row, then parses the current filter string again so
			// that its criteria appear in the row cells.
			View.ShowAutoFilterRow = visibility;
			var filter = cardIndexGridControl.FilterString;
			View.ShowCriteriaInAutoFilterRow = true;
			cardIndexGridControl.FilterCriteria = CriteriaOperator.Parse(filter);
			// The auto filter row waits 5000 ms after typing before it applies the filter.
			View.FilterRowDelay = 5000;
		}

		private void FilterEditor_QueryOperators(object sender, FilterEditorQueryOperatorsEventArgs e)
		{
			// Date operators are regrouped only when the editor offers ContainsYears, which marks
			// a date field. The Id field gets the last-contact operator only while the repository
			// holds entries.
			if (e.Operators.Any(x => x.OperatorType == FilterEditorOperatorType.ContainsYears))
			{
				var operators = DateFilterHelper.ManageDateFiltersGroups(e.Operators);
				e.Operators = operators;
			}

			if ((lastViewedItemsRepository?.HasLastViewedItems() ?? false) && e.FieldName == "Id")
			{
				e.Operators.Add(LastViewedItemsFilterHelper.GetLastContactOperator(lastViewedItemsRepository, viewModel.HeaderInfo));
			}
		}

		private void OnExcelStyleFilterQueryOperators(object sender, ExcelStyleFilterElementQueryOperatorsEventArgs  e)
		{
			// Counterpart for the Excel-style filter: date fields get the extra date operators,
			// and Id gets the last-contact operator when last-viewed items exist.
			if (e.Operators.Any(x => x.OperatorType == ExcelStyleFilterElementOperatorType.DatePeriod))
			{
				e.Operators.AddRange(DateFilterHelper.ExcelDateOperators);
			}

			if ((lastViewedItemsRepository?.HasLastViewedItems() ?? false) && e.FieldName == "Id")
			{
				e.Operators.Add(LastViewedItemsFilterHelper.GetExcelLastContactOperator(lastViewedItemsRepository, viewModel.HeaderInfo));
			}
		}

		/// <summary>
		/// A null grid gives a null count, and the comparison is then false, so data-use commands
		/// are disabled after Dispose.
		/// </summary>
		private bool IsDataUseEnabled => this.CardIndexGrid?.SelectedRowsCount > 0 ;

		/// <summary>
		/// A link command is allowed only when rows are selected and its button exists and is
		/// visible.
		/// </summary>
		private bool IsUseLinkDataAllowed => this.IsDataUseEnabled && this.UseLinkButton != null && this.UseLinkButton.IsVisible;
		private bool IsPushLinkDataAllowed => this.IsDataUseEnabled && this.PushLinkButton != null && this.PushLinkButton.IsVisible;
		private bool IsFocusPushLinkCounterAllowed => this.PushLinkCounter != null && this.PushLinkCounter.IsVisible;

		/// <summary>
		/// Raised by the link commands and, for push, also by Return in the push counter; the
		/// original sender and args are passed on.
		/// </summary>
		public event RoutedEventHandler OnUseLinkData, OnPushLinkData;

		private void UseLinkData(object sender, ExecutedRoutedEventArgs e)
		{
			this.OnUseLinkData?.Invoke(sender, e);
		}

		private void CanUseLinkData(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.IsUseLinkDataAllowed;
		}

		private void PushLinkData(object sender, ExecutedRoutedEventArgs e)
		{
			this.OnPushLinkData?.Invoke(sender, e);
		}

		private void CanPushLinkData(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.IsPushLinkDataAllowed;
		}

		private void FocusPushLinkCounter(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.IsFocusPushLinkCounterAllowed)
				this.PushLinkCounter.Focus();
		}

		private void CanFocusPushLinkCounter(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.IsFocusPushLinkCounterAllowed;
		}

		/// <summary>
		/// Focuses the grid's view and, when nothing is selected, selects the first visible item. A
		/// null grid is ignored.
		/// </summary>
		private void FocusGridControl(GridControl grid)
		{
			if (grid != null)
			{
				grid.View?.Focus();
				if (grid.SelectedItem == null && grid.VisibleItems != null && grid.VisibleItems.Count > 0)
					grid.SelectedItem = grid.VisibleItems[0];
			}
		}

		/// <summary>
		/// Searches the auto-hide groups, takes the first LayoutPanel of each, and docks back the
		/// one with the given name. Returns the DockController result, or false when no panel
		/// matches or the name is empty.
		/// </summary>
		private bool RestoreCollapsedPanel(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				var page = CardIndexLayoutManager.GetDescendants<AutoHideGroup>(false)?
					.Select(p => p.Items?.OfType<LayoutPanel>().FirstOrDefault())
					.FirstOrDefault(p => p.Name == name);
				if (page != null)
				{
					return CardIndexLayoutManager.DockController.Dock(page);
				}
			}

			return false;
		}

		/// <summary>
		/// Looks up the first sidebar view model of the given type; it must implement
		/// IPluginNameProvider so that its panel can be found by name.
		/// </summary>
		private bool RestoreCollapsedPanel<ViewModel>()
		{
			if (viewModel.SideBars.OfType<ViewModel>().FirstOrDefault() is IPluginNameProvider nameProvider)
			{
				return RestoreCollapsedPanel(nameProvider.Name);
			}

			return false;
		}

		/// <summary>
		/// When the view is not found in SideBarGroup (for example, its panel is collapsed to
		/// auto-hide), the panel is docked back and the search runs again. Callers check that
		/// SideBarGroup is not null before calling.
		/// </summary>
		private View GetSideBar<View, ViewModel>() where View : DependencyObject where ViewModel : class
		{
			var rt = SideBarGroup.FindChild<View>();
			if (rt == null)
			{
				if (RestoreCollapsedPanel<ViewModel>())
				{
					rt = SideBarGroup?.FindChild<View>();
				}
			}

			return rt;
		}

		private void FocusCardIndexFilters(object sender, ExecutedRoutedEventArgs e)
		{
			if (SideBarGroup != null)
			{
				// The event is marked handled only when a sidebar group exists; the focus commands
				// can always execute.
				var target = GetSideBar<SideBarFiltersView, SideBarFiltersViewModel>();
				FocusGridControl(target?.FiltersGrid);
				e.Handled = true;
			}
		}

		private void CanFocusCardIndexFilters(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void FocusCardIndexKinds(object sender, ExecutedRoutedEventArgs e)
		{
			if (SideBarGroup != null)
			{
				var target = GetSideBar<SideBarKindsView, SideBarKindsViewModel>();
				FocusGridControl(target?.KindsGrid);
				e.Handled = true;
			}
		}

		private void CanFocusCardIndexKinds(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void FocusCardIndexCatalogs(object sender, ExecutedRoutedEventArgs e)
		{
			if (SideBarGroup != null)
			{
				var target = GetSideBar<SideBarCatalogsView, SideBarCatalogsViewModel>();
				// The catalogs tree list is cast to GridControl before it is focused.
				FocusGridControl((GridControl)target?.treeList);
				e.Handled = true;
			}
		}

		private void CanFocusCardIndexCatalogs(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void FocusCardIndexList(object sender, ExecutedRoutedEventArgs e)
		{
			FocusGridControl(cardIndexGridControl);
			e.Handled = true;
		}

		private void CanFocusCardIndexList(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void PushLinkCounter_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Return in the push counter raises the same OnPushLinkData event as the command,
			// under the same selection and visibility rule.
			if (e.Key == Key.Return && this.IsPushLinkDataAllowed)
			{
				this.OnPushLinkData?.Invoke(sender, e);
				e.Handled = true;
			}
		}

		internal void AcceptRemoteBasUpdate(bool value)
		{
			// Passes the flag to the grid; after Dispose the grid is null and the call does
			// nothing.
			if (cardIndexGridControl != null)
			{
				cardIndexGridControl.AcceptRemoteBasUpdate = value;
			}
		}

		internal void AcceptRemoteBasUpdateRefresh(bool value)
		{
			if (cardIndexGridControl != null)
			{
				cardIndexGridControl.AcceptRemoteBasUpdateRefresh = value;
			}
		}

		private void SearchFilterColumnsButton_Click(object sender, RoutedEventArgs e)
		{
			// The column searchability is refreshed only when the search column filter is
			// available for this source and reports that it changed something.
			if (searchColumnFilter?.CanExecuteSearchColumnFilter(viewModel.Source.DescriptionName) == true)
			{
				if(searchColumnFilter?.ExecuteSearchColumnFilter(viewModel) == true)
				{
					cardIndexGridControl.RefreshSearchablityForColumns();
				}
			}
		}

		private void RefreshFilterParams(bool isFilterEnabled)
		{
			// Reapplies the view model's active filter string as criteria, then turns the grid
			// filter on or off.
			cardIndexGridControl.FilterCriteria = CriteriaOperator.Parse(viewModel.ActiveFilterString);
			cardIndexGridControl.IsFilterEnabled = isFilterEnabled;
		}

		/// <summary>
		/// Builds raw-data read parameters from the visible export columns: database column names,
		/// header captions, display formats, and the sort columns with their descending flags in
		/// the grid's sort order.
		/// </summary>
		private RawDataUseParameters prepareConditions4ReadRawData(string where)
		{
			RawDataUseParameters rt;
			rt = new RawDataUseParameters();

			//Mapowanie nazw aliasów na ich prawdziwe nazwy w bazie danych (potrzebny do obsługi aliasów w funkcji)
			Dictionary<string, string> mapColumnNames = new Dictionary<string, string>();
			foreach (var item in viewModel.Source.DimensionsColumnDescriptions)
			{
				// Maps each normalized alias back to the real dimension field name. For example,
				// if NormalizePropertyName turns field X into Y, a grid column named Y is read as
				// X; a name with no mapping is used as it is.
				mapColumnNames[Utils.NormalizePropertyName(item.FieldName)] = item.FieldName;
			}

			Func<string, string> GetColumnName = header =>
			{
				if (!mapColumnNames.TryGetValue(header, out string result))
				{
					return header;
				}
				return result;
			};

			var columnExported2Clipboard = ColumnsExported2Clipboard();


			rt.Where = where;
			rt.Columns = columnExported2Clipboard.Select(x => GetColumnName(x.FieldName)).ToArray();
			rt.ColumnHeaders = columnExported2Clipboard.Select(x => x.HeaderCaption?.ToString()).ToArray();
			rt.ColumnFormats = columnExported2Clipboard.Select(x => x.EditSettings?.DisplayFormat.ToString()).ToArray();
			rt.ColumnsToSort = this.cardIndexGridControl.SortInfo.Select(x => GetColumnName(x.FieldName)).ToArray();
			rt.ColumnsSortedDescending = this.cardIndexGridControl.SortInfo.Select(x => x.SortOrder == ListSortDirection.Descending).ToArray();
			return rt;
		}

		/// <summary>
		/// Widoczne kolumny uwzględniane w eksporcie, bez kolumny zaznaczania wierszy
		/// </summary>
		/// <returns></returns>
		private GridColumn[] ColumnsExported2Clipboard()
		{
			// Keeps the order of VisibleColumns and drops only the DX$CheckboxSelectorColumn
			// field, so index i matches the column at index i in the SQL export table.
			var columns = this.View.VisibleColumns.Where(x => !string.Equals(x.FieldName, "DX$CheckboxSelectorColumn")
			).ToArray();
			return columns; ;
		}
	}


}
