/*
 * Shows production orders as a checkbox-selectable grid, optionally limited to one order status,
 * and runs batch actions on the selected rows from the ribbon menu. The constructor sets the
 * caption and status filter, builds three off-screen barcode controls and wires the grid, menu and
 * saved-order events. After each data load, columns captioned QR, EAN13 or CODE128 are hidden, and
 * an image column is inserted at each one's position. The grid's unbound-data event fills those
 * image columns by rendering the hidden column's value through GetCodeImage. Orders saved in other
 * windows are removed or reloaded here through SaveOrderEvent, and a user script is loaded in
 * AfterLoad and notified on load and close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Desktop;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGantt.Native.UI;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraNavBar.Info;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraReports.UI;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using KS;
using KS.Gantt;
using Prism.Unity;
using Unity;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Api.Entities.Dto;
using PrilaDex.Manufacturing.Api.Exceptions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Impl.Active;
using PrilaDex.Manufacturing.Core.Services.Impl.History;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Grids.Documents;
using PrilaDex.Manufacturing.UI.Navigation.Order;
using PrilaDex.Manufacturing.UI.Printing;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UI.Validation;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.Views.Scripting;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using ProductionListOrdersScriptBuilder = PrilaDex.Manufacturing.Core.Services.Scripting.Builders.MFListOrdersScriptBuilder;

namespace PrilaDex.Manufacturing.UI
{
	/// <summary>
	/// Widok listy zleceń w postaci listy z filtrami
	/// </summary>
	public class UIListOrders : UIDocList
	{
		/// <summary>
		/// Null for the "all orders" view and otherwise the single status this list shows.
		/// SaveOrderEvent uses it to decide whether a saved order still belongs in the list.
		/// </summary>
		private ProductionOrderStatus? DocStatus = null;
		/// <summary>
		/// Per-order results of the last CloseOrders run. CloseOrders clears it at the start, and
		/// the close menu action shows it afterwards.
		/// </summary>
		private IList messages = new List<string>();
		/// <summary>
		/// Parsed from the constructor's status string. It picks both the window caption and which
		/// ribbon menu ConfigureMenu builds.
		/// </summary>
		private ProductionOrderStatus OrderStatus;
		/// <summary>
		/// Each control is created once and reused for every cell render. GetCodeImage overwrites
		/// its Text before each drawing.
		/// </summary>
		private BarCodeControl barCodeControlQR, barCodeControlEAN13, barCodeControlCODE128;
		/// <summary>
		/// Picture editor shared by all three image columns, zooming the bitmap to fit the cell.
		/// </summary>
		private RepositoryItemPictureEdit edit;
		private IContainer components;

		/// <summary>
		/// Konstruktor widoku listy zleceń.
		/// </summary>
		public UIListOrders(string objectID, string status, string listid) : base(listid)
		{
			//Initialize scripting                
			_scriptProvider = ((SessionData)UIGlobals.UISession).ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListOrdersScript>>();

			this.ID = objectID;
			// Enum.Parse is case-sensitive and throws on an unknown name. A numeric string such as
			// "7" parses even when no member has that value, and then falls to the default branch
			// below.
			OrderStatus = (ProductionOrderStatus)Enum.Parse(typeof(ProductionOrderStatus), status);
			// InitializeComponent sets a generic caption, so it must run before the switch that
			// replaces it.
			InitializeComponent();

			// Only the four listed statuses set DocStatus. Any other value leaves it null, so
			// saved orders are reloaded in place and never removed from this view.
			switch (OrderStatus)
			{
				case ProductionOrderStatus.Open:
					Text = "Zlecenia otwarte";
					DocStatus = ProductionOrderStatus.Open;
					break;
				case ProductionOrderStatus.InProgress:
					Text = "Zlecenia w toku";
					DocStatus = ProductionOrderStatus.InProgress;
					break;
				case ProductionOrderStatus.Finished:
					Text = "Zlecenia zakończone";
					DocStatus = ProductionOrderStatus.Finished;
					break;
				case ProductionOrderStatus.Closed:
					Text = "Zlecenia zamknięte";
					DocStatus = ProductionOrderStatus.Closed;
					break;
				default:
					Text = "Wszystkie zlecenia";
					break;
			}

			// The 150-pixel square matches the width that the QR image column passes to
			// GetCodeImage.
			barCodeControlQR = new BarCodeControl();
			barCodeControlQR.Size = new Size(150, 150);
			barCodeControlQR.AutoModule = true;
			barCodeControlQR.Symbology = new QRCodeGenerator
			{
				CompactionMode = QRCodeCompactionMode.Byte,
				ErrorCorrectionLevel = QRCodeErrorCorrectionLevel.Q,
				Version = QRCodeVersion.AutoVersion
			};

			// EAN13 and CODE128 controls are 300 wide, matching the width passed for those
			// columns.
			barCodeControlEAN13 = new BarCodeControl();
			barCodeControlEAN13.Size = new Size(300, 150);
			barCodeControlEAN13.AutoModule = true;
			barCodeControlEAN13.Symbology = new EAN13Generator();

			barCodeControlCODE128 = new BarCodeControl();
			barCodeControlCODE128.Size = new Size(300, 150);
			barCodeControlCODE128.AutoModule = true;
			barCodeControlCODE128.Symbology = new Code128Generator { CharacterSet = Code128Charset.CharsetAuto };

			edit = new RepositoryItemPictureEdit();
			edit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;

			// The saved-order subscription is paired with the UnSubscribe in OnClosed, so the
			// aggregator stops calling into a closed form.
			gvList.CustomUnboundColumnData += GvList_CustomUnboundColumnData;
			OnOtherMenuButtonClick += UIListOrders_MenuButtonClick;
			EventAgregator.GetEvent<ObjectSavedEvent<ProductionOrder>>().Subscribe(SaveOrderEvent);
			gvList.SelectionChanged += GvList_SelectionChanged;
			Load += UIListOrders_Load;
			grdList.DataSourceChanged += GrdList_DataSourceChanged;
		}

		private void GvList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			ControlsAccess();
		}

		private void UIListOrders_Load(object sender, EventArgs e)
		{
			ControlsAccess();
		}

		private void ControlsAccess()
		{
			try
			{
				// GetSelectedRows can return negative handles for group rows, so only data rows
				// (handle >= 0) are counted.
				var c = gvList.GetSelectedRows().Where(x => x >= 0).Count();
				// Next and Details are enabled only when exactly one data row is selected. With 0
				// or 2 rows selected, both are disabled.
				if (c == 1)
				{
					// Items are read through dynamic, so Name and Enabled resolve at run time. Any
					// exception ends the pass silently.
					foreach (dynamic item in RibbonControlDoc.Items)
					{
						switch (item.Name)
						{
							case "ToolbarMG_ButtonNext":
							case "ToolbarMG_ButtonDetails":
								item.Enabled = true;
								break;
						}
					}
				}
				else
				{
					foreach (dynamic item in RibbonControlDoc.Items)
					{
						switch (item.Name)
						{
							case "ToolbarMG_ButtonNext":
							case "ToolbarMG_ButtonDetails":
								item.Enabled = false;
								break;
						}
					}
				}
			}
			catch (Exception x)
			{

			}
		}

		/// <summary>
		/// Fills the unbound image columns that AfterDoLoadData adds. For each column, it finds the
		/// source column by caption (case-insensitive) and renders that row's value. If a lookup or
		/// render throws, the cell value is left unset.
		/// </summary>
		private void GvList_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			try
			{
				GridView view = sender as GridView;
				// The event supplies a list-source index, so it is converted to a row handle
				// before cell values are read.
				int rowHandle = view.GetRowHandle(e.ListSourceRowIndex);
				// Only reads are served. IsGetData is false when the grid pushes an edited value
				// back, and these columns are read-only anyway.
				if (e.Column.FieldName == "QRImage" && e.IsGetData)
				{
					foreach (GridColumn item in gvList.Columns)
					{
						if (item.Caption.ToUpper() == "QR")
						{
							e.Value = GetCodeImage(view.GetRowCellValue(rowHandle, item.FieldName).ToString(), "QR", 150);
							break;
						}
					}
				}
				if (e.Column.FieldName == "EAN13Image" && e.IsGetData)
				{
					foreach (GridColumn item in gvList.Columns)
					{
						if (item.Caption.ToUpper() == "EAN13")
						{
							e.Value = GetCodeImage(view.GetRowCellValue(rowHandle, item.FieldName).ToString(), "EAN13", 300);
							break;
						}
					}
				}
				if (e.Column.FieldName == "CODE128Image" && e.IsGetData)
				{
					foreach (GridColumn item in gvList.Columns)
					{
						if (item.Caption.ToUpper() == "CODE128")
						{
							e.Value = GetCodeImage(view.GetRowCellValue(rowHandle, item.FieldName).ToString(), "CODE128", 300);
							break;
						}
					}
				}
			}
			catch (Exception x)
			{
			}
		}

		/// <summary>
		/// Draws the given text with the matching shared barcode control into a new bitmap. QR gets
		/// a width×width square, while EAN13 and CODE128 get width×80; for example, width 300 gives
		/// 300×80. It returns null for an unmatched type or when drawing throws.
		/// </summary>
		private object GetCodeImage(string text, string typControl, int width)
		{
			Bitmap b = null;
			try
			{
				if (typControl.ToUpper() == "QR")
				{
					barCodeControlQR.Text = text;
					b = new Bitmap(width, width);
					barCodeControlQR.DrawToBitmap(b, new Rectangle(new Point(), new Size(b.Width, b.Height)));
				}
				if (typControl.ToUpper() == "EAN13")
				{
					barCodeControlEAN13.Text = text;
					b = new Bitmap(width, 80);
					barCodeControlEAN13.DrawToBitmap(b, new Rectangle(new Point(), new Size(b.Width, b.Height)));
				}
				if (typControl.ToUpper() == "CODE128")
				{
					barCodeControlCODE128.Text = text;
					b = new Bitmap(width, 80);
					barCodeControlCODE128.DrawToBitmap(b, new Rectangle(new Point(), new Size(b.Width, b.Height)));
				}
			}
			catch
			{
			}

			return b;
		}

		/// <summary>
		/// Finished and Closed lists get their own menu layouts. Open, InProgress and the
		/// all-orders view share the general order menu.
		/// </summary>
		public override void ConfigureMenu()
		{
			switch (OrderStatus)
			{
				case ProductionOrderStatus.Finished:
					OrderListMenu.MenuListFinishedOrdersInitialize(RibbonControlDoc, false);
					break;
				case ProductionOrderStatus.Closed:
					OrderListMenu.MenuListClosedOrdersInitialize(RibbonControlDoc, false);
					break;
				default:
					OrderListMenu.MenuListOrderInitialize(RibbonControlDoc, false);
					break;
			}
		}

		#region Zdarzenia inicjujące skrypty
		/// <summary>
		/// Runs the base close first, then unsubscribes from saved-order events, then notifies the
		/// script. A script failure is shown in a dialog rather than thrown.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// Deregister for events
			EventAgregator.GetEvent<ObjectSavedEvent<ProductionOrder>>().UnSubscribe(SaveOrderEvent);

			try
			{
				//Execute script event
				Script?.FormClosed(this);
			}
			catch (Exception x)
			{
				UIErrorMessage ex = new UIErrorMessage("Błąd podczas wykonywania skryptu.", x.Message, "Błąd", MessageBoxIcon.Error);
				ex.ShowDialog();
			}
		}
		#endregion

		/// <summary>
		/// Runs after each data load. Matching is on the upper-cased caption, so "qr" and "QR" both
		/// match. The recorded index is the source column's position in Columns, and it becomes the
		/// new image column's VisibleIndex so the image sits where the hidden text column was.
		/// </summary>
		public override void AfterDoLoadData()
		{
			int indexQr = -1;
			int indexEan13 = -1;
			int indexCode128 = -1;

			foreach (GridColumn item in gvList.Columns)
			{

				if (item.Caption.ToUpper() == "QR")
				{
					item.Tag = "QR";
					indexQr = gvList.Columns.IndexOf(item);
					item.Visible = false;
				}
				if (item.Caption.ToUpper() == "EAN13")
				{
					item.Tag = "EAN13";
					indexEan13 = gvList.Columns.IndexOf(item);
					item.Visible = false;
				}
				if (item.Caption.ToUpper() == "CODE128")
				{
					item.Tag = "CODE128";
					indexCode128 = gvList.Columns.IndexOf(item);
					item.Visible = false;
				}
			}
			// The null check on "QRImage" keeps repeated loads from adding a second image column.
			if (indexQr >= 0 && gvList.Columns["QRImage"] == null)
			{
				GridColumn colQR = gvList.Columns.AddField("QRImage");
				colQR.Caption = "QR Obraz";
				colQR.VisibleIndex = indexQr;
				// An Object unbound type makes the grid request values through
				// CustomUnboundColumnData, which returns the bitmap.
				colQR.UnboundType = DevExpress.Data.UnboundColumnType.Object;
				colQR.ColumnEdit = edit;
				colQR.MinWidth = 200;
				colQR.OptionsColumn.AllowEdit = false;
			}
			if (indexEan13 >= 0 && gvList.Columns["EAN13Image"] == null)
			{
				GridColumn colEAN13 = gvList.Columns.AddField("EAN13Image");
				colEAN13.Caption = "EAN13 Obraz";
				colEAN13.VisibleIndex = indexEan13;
				colEAN13.UnboundType = DevExpress.Data.UnboundColumnType.Object;
				colEAN13.ColumnEdit = edit;
				// The barcode columns are wider than the QR column (350 vs 200) because their
				// bitmaps are 300 pixels wide.
				colEAN13.MinWidth = 350;
				colEAN13.OptionsColumn.AllowEdit = false;
			}
			if (indexCode128 >= 0 && gvList.Columns["CODE128Image"] == null)
			{
				GridColumn colCODE128 = gvList.Columns.AddField("CODE128Image");
				colCODE128.Caption = "CODE128 Obraz";
				colCODE128.VisibleIndex = indexCode128;
				colCODE128.UnboundType = DevExpress.Data.UnboundColumnType.Object;
				colCODE128.ColumnEdit = edit;
				colCODE128.MinWidth = 350;
				colCODE128.OptionsColumn.AllowEdit = false;
			}
		}

		/// <summary>
		/// Sorts PeriodStr chronologically in the "yyyy/M" pattern (year, slash, month without a
		/// leading zero), so month 10 follows month 9 instead of sorting textually before it. If
		/// either value is blank or fails to parse, Handled stays false and the grid uses its
		/// default comparison.
		/// </summary>
		private void CustomColumnSortHandler(object sender, CustomColumnSortEventArgs e)
		{
			try
			{
				if (e.Column.FieldName == "PeriodStr")
				{
					if (string.IsNullOrWhiteSpace(e.Value1?.ToString()) || string.IsNullOrWhiteSpace(e.Value2?.ToString()))
						return;

					DateTime dt1;
					DateTime dt2;
					if (DateTime.TryParseExact(e.Value1?.ToString(), "yyyy/M", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt1) &&
						DateTime.TryParseExact(e.Value2?.ToString(), "yyyy/M", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt2))
					{
						e.Result = Comparer<DateTime>.Default.Compare(dt1, dt2);
						e.Handled = true;
					}
				}
			}
			catch (Exception x)
			{
			}
		}
		/// <summary>
		/// Ograniczenie widzenia kart do których nie ma uprawnień
		/// </summary>
		private void GrdList_DataSourceChanged(object sender, EventArgs e)
		{
			// For non-admin users, the collection's existing criteria are combined with AND and an
			// OrderType IN filter over the user's permitted order type codes. The current criteria
			// are kept inside the new group each time the data source changes.
			if (Globals.BISession.UserInfo.CurrentUserData.IsAdmin == false && grdList.DataSource != null)
			{
				CriteriaOperator userRightsOp = (grdList.DataSource as XPCollection).Criteria;
				CriteriaOperator shadowOp = new InOperator("OrderType", Globals.BISession.UserInfo.CurrentUserData.OrderTypCodeList);
				CriteriaOperator op = new GroupOperator(GroupOperatorType.And, userRightsOp, shadowOp);
				(grdList.DataSource as XPCollection).Criteria = op;
			}
		}

		/// <summary>
		/// Ustawienia listy przed załadowaniem danych
		/// </summary>
		public override void BeforeDoLoadData()
		{
			try
			{
				// Checkbox row selection lets the batch menu actions (close, cancel, print, group
				// operations) act on several orders at once.
				this.gvList.OptionsSelection.MultiSelect = true;
				this.gvList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
				this.gvList.OptionsSelection.EnableAppearanceFocusedRow = true;

				// The custom sort handler is attached only when a PeriodStr column exists. Its
				// SortMode must be Custom for CustomColumnSort to be raised for it.
				GridColumn col = gvList?.Columns?.FirstOrDefault(x => x.FieldName == "PeriodStr");
				if (col != null)
				{
					col.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
					this.gvList.CustomColumnSort += CustomColumnSortHandler;
				}
			}
			catch (Exception)
			{

			}

		}

		/// <summary>
		/// Metoda przechodzenia na kolejny formularz
		/// </summary>
		public override void SelectDataForm()
		{
			try
			{
				// Negative handles, such as group rows, are rejected and the user is asked to pick
				// an order.
				if (this.gvList.FocusedRowHandle > -1)
				{
					// The order is looked up by the row's ID in the unit of work. A null result
					// means the row no longer matches a stored order.
					ProductionOrder item = uow.GetObjectByKey(typeof(ProductionOrder), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID")) as ProductionOrder;
					if (item != null)
					{

						UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new[] { item.ID.ToString() });
					}
					else
					{
						// A row whose order no longer exists is removed from the list source
						// instead of opening the order form.
						this.List.BaseCollectionSource.BaseRemove(this.List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
					}
				}
				else
				{
					XtraMessageBox.Show("Wybierz zlecenie!");
				}
			}
			catch (Exception e)
			{
			}

		}
		/// <summary>
		/// Schematowa metoda głównej edycji z podwojnym kliknięciem
		/// </summary>
		public override void SelectDataFormDoubleClick()
		{
			try
			{
				// Same path as SelectDataForm: open the focused order in frmOrder, or drop the row
				// if its order no longer exists.
				if (this.gvList.FocusedRowHandle > -1)
				{
					ProductionOrder item = uow.GetObjectByKey(typeof(ProductionOrder), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID")) as ProductionOrder;
					if (item != null)
					{

						UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new[] { item.ID.ToString() });
					}
					else
					{
						this.List.BaseCollectionSource.BaseRemove(this.List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
					}
				}
				else
				{
					XtraMessageBox.Show("Wybierz zlecenie!");
				}
			}
			catch (Exception e)
			{
			}

		}
		/// <summary>
		/// Button availability is recomputed after the reload because the selection may have
		/// changed.
		/// </summary>
		public override void SelectRefresh()
		{
			base.SelectRefresh();
			ControlsAccess();
		}


		#region Skrypty
		/// <summary>
		/// The script is built through the provider resolved in the constructor, then receives
		/// FormLoaded. Errors are shown in a dialog.
		/// </summary>
		public override void AfterLoad()
		{
			//Initialize script
			Script = _scriptProvider.GetScript(new ProductionListOrdersScriptBuilder(), true);

			try
			{
				//Execute script event
				Script?.FormLoaded(this);
			}
			catch (Exception x)
			{
				UIErrorMessage ex = new UIErrorMessage("Błąd podczas wykonywania skryptu.", x.Message, "Błąd", MessageBoxIcon.Error);
				ex.ShowDialog();
			}
		}
		#endregion

		#region Menu oraz jego zdarzenia
		private void UIListOrders_MenuButtonClick(ButtonID buttonID, object sender, ItemClickEventArgs e)
		{
			switch (buttonID)
			{
				// Requires at least one selected data row and a Yes answer. CloseOrders collects
				// per-order results in messages. The info form and the list refresh happen only
				// when at least one message was produced.
				case ButtonID.FormMenu_ButtonRealiseOrder: // Zamknięcie zleceń
					var selRowHand = gvList.GetSelectedRows().Where(x => x >= 0);
					if (selRowHand.Count() <= 0)
					{
						XtraMessageBox.Show("Wybierz przynajmniej jedno zlecenie!");
						return;
					}

					if (XtraMessageBox.Show($"Końcowe rozliczenie zleceń wymaga uzupełnienia wszystkich niezbędnych danych.{Environment.NewLine}Czy jesteś pewien że chcesz zamknąć i rozliczyć zaznaczone zlecenia?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
							== DialogResult.Yes)
					{
						try
						{
							// The status text set here is cleared in finally, even when closing
							// throws.
							Cursor.Current = Cursors.WaitCursor;
							UIGlobals.UISession.Status("Zamykanie zleceń...", true);

							CloseOrders();

							if (messages.Count > 0)
							{
								UIInfoMsg info = new UIInfoMsg(messages) { ID = Name + "CloseOrders" };
								UIGlobals.ManufactureMain.SwitchFormInstance(info);
								SelectRefresh();
							}
						}
						catch (Exception p)
						{
							UIErrorMessage ms = new UIErrorMessage("Błąd podczas zamykania zlecenia.", p.Message + "\n\n" + p.StackTrace, "Błąd", MessageBoxIcon.Error);
							ms.ShowDialog();
						}
						finally
						{
							UIGlobals.UISession.Status("", true);
						}
					}
					break;

				case ButtonID.FormMenu_ButtonContinueOrder: // Kontynuacja zlecenia
					try
					{
						var selRowHandContinue = gvList.GetSelectedRows().Where(x => x >= 0);
						if (selRowHandContinue.Count() <= 0)
						{
							XtraMessageBox.Show("Wybierz jedno zlecenie. Kontynuacja zlecenia dostępna wyłącznie dla jednego wiersza!");
							return;
						}
						// Continuation uses the first selected data row.
						ProductionOrder order = uow.GetObjectByKey(typeof(ProductionOrder), gvList.GetRowCellValue(selRowHandContinue.FirstOrDefault(), "ID")) as ProductionOrder;

						// Continuation is allowed only while production is short of plan. For
						// example, planned 100 and produced 60 allows a clone, while planned 100
						// and produced 100 shows the refusal message.
						if (order.QTYPlanned > order.QTYProduced)
						{
							if (XtraMessageBox.Show("Czy na pewno chcesz kontynuować zlecenie ?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								// CloneOrder builds a new order from this ID. A null result ends
								// the action without a message.
								var newOrder = Orders.CloneOrder((int)gvList.GetRowCellValue(selRowHandContinue.FirstOrDefault(), "ID"));
								if (newOrder != null)
								{
									if (XtraMessageBox.Show(
										    $"Wygenerowano zlecenie nr {newOrder.DocNumber}{Environment.NewLine}Czy chcesz otworzyć to zlecenie?",
										    "Informacja", MessageBoxButtons.YesNo) == DialogResult.Yes)
									{
										UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new[] { newOrder.ID.ToString() });
									}
								}
							}
						}
						else
						{
							XtraMessageBox.Show("Nie można kontunuować zlecenia, które zostało zrealizowane w całości.", "Informacja", MessageBoxButtons.OK);
						}
					}
					catch (Exception ex)
					{
						UIErrorMessage msg = new UIErrorMessage("Błąd podczas kopiowania zlecenia.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
						msg.ShowDialog();
					}
					break;

				case ButtonID.FormMenu_ButtonExecuteScript: //Skrypt zleceń wywoływanych z menu
					// The menu item's Tag carries the action to run. Parameters are added in
					// order: session, this form, then the selected handles only when any exist,
					// then the focused order only when found. So position 2 holds either the
					// handles or the order.
					if (e.Item.Tag is Api.Action)
					{
						ArrayList parms = new ArrayList();
						parms.Add(UIGlobals.UISession);
						parms.Add(this); //Aktualna lista na ekranie bez filtrów
						var selRows = gvList.GetSelectedRows().Where(x => x >= 0);
						if (selRows.Count() > 0)
						{
							parms.Add(selRows); //Zaznaczone wiersze zleceń
						}
						if (gvList.FocusedRowHandle > -1)
						{
							//Ewentualne wywołanie bezpośrednie dla jednego zlecenia, wysyłamy ID - ProductionOrder
							var item = uow.GetObjectByKey(typeof(ProductionOrder), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID")) as ProductionOrder;
							if (item != null)
							{
								parms.Add(item);
							}
						}
						((Api.Action)e.Item.Tag).Invoke(((Api.Action)e.Item.Tag).ApiType.GetConstructors()[0].Invoke(new object[] { }), new ApiContext(parms, Globals.BISession));
					}

					break;

				case ButtonID.FormMenu_ButtonShowScripts: //Pokazanie skryptów zleceń
					ShowScriptingWindow();
					break;


				// Each selected order is checked for an edit lock first. An unlocked order is
				// cancelled through CancelOrder, and failures and locks are collected into a
				// single error text.
				case ButtonID.FormMenu_ButtonCancelOrder: //Anulowanie zlecenia
					// Pobierz wszystkie zaznaczone wiersze
					var handles = gvList.GetSelectedRows()?.Where(x => x >= 0);
					if (!(handles?.Count() > 0))
					{
						XtraMessageBox.Show("Nie wybrano zleceń do anulowania.", "Anulowanie zleceń", MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}

					if (XtraMessageBox.Show("Czy na pewno chcesz anulować zaznaczone zlecenia?", "Pytanie", MessageBoxButtons.YesNo,
							MessageBoxIcon.Question) == DialogResult.No)
						break;

					var cancelOrdersErrors = false;
					var cancelOrdersErrorMsg = "Wystąpiły błędy podczas anulowania zleceń: \n\n";

					try
					{
						UIGlobals.UISession.StartProgress("Anulowanie zleceń...");

						// Podgląd wybranych zleceń na liście
						var ordersHandles = gvList.GetSelectedRows()?.Select(x => (int)gvList.GetRowCellValue(x, "ID")).ToList();
						var current = 1;

						foreach (var ordersHandle in ordersHandles)
						{
							// Pobranie obiektu ProductionOrder z mapy obiektów
							var order = (ProductionOrder)uow.GetObjectByKey(typeof(ProductionOrder), ordersHandle);
							UIGlobals.UISession.UpdateProgress($"Anulowanie zlecenia {current}\\{ordersHandles.Count}");

							// A null result means no lock. Otherwise the tuple's second item names
							// the computer where the order is being edited.
							var ask = ProductionSysDataLockHelper.GetProductionOrderLockInfo(ordersHandle,
								((SessionData)UIGlobals.UISession).DBConnection);
							if (ask == null)
							{
								// CancelOrder returns false on failure and leaves the reason in
								// ValidationMessage.
								if (!order.CancelOrder())
								{
									cancelOrdersErrors = true;
									cancelOrdersErrorMsg += $"{order.DocNumber} - {order.ValidationMessage} \n";
								}
							}
							else
							{
								cancelOrdersErrors = true;
								var (_, item2) = ask;
								cancelOrdersErrorMsg +=
									$"{order.DocNumber} - Zlecenie jest w edycji na komputerze {item2} \n";
							}

							current++;
						}
					}
					catch (Exception exception)
					{
						// Zainicjuj okno dialogowe informacji o błędzie
						UIErrorMessage err = new UIErrorMessage("Błąd podczas anulowania zleceń.",
							exception.Message + "\n\n" + exception.StackTrace, "Błąd", MessageBoxIcon.Error);
						// Pokazanie okna dialogowego informacji o błędzie
						err.ShowDialog();
					}
					finally
					{
						// The progress bar stops and the list refreshes in finally, so both happen
						// even after an exception. The summary message follows.
						UIGlobals.UISession.StopProgress();
						// Odświeżenie listy na ekranie
						SelectRefresh();

						if (cancelOrdersErrors)
						{
							XtraMessageBox.Show(cancelOrdersErrorMsg, "Anulowanie zleceń", MessageBoxButtons.OK,
								MessageBoxIcon.Error);
						}
						else
						{
							XtraMessageBox.Show(
								"Zaznaczone zlecenia zostały anulowane",
								"Anulowanie zleceń", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}

					break;

				case ButtonID.FormMenu_ButtonPrintCover: //Wydruk z menu
					// The item with this caption is skipped by this handler.
					if (e.Item.Caption == "Drukuj zlecenie")
						return;

					var handlers = gvList.GetSelectedRows().Where(x => x >= 0).ToList();

					if (!handlers.Any())
					{
						XtraMessageBox.Show("Brak wybranych pozycji do wydruku.");
						return;
					}

					// The report layout is found by matching a product label's Code to the clicked
					// menu item's caption.
					var print = uow.Query<ProductionProductLabel>().FirstOrDefault(x => x.Code == e.Item.Caption);

					if (print == null)
					{
						XtraMessageBox.Show($"Program nie znalazł definicji wydruku dla zlecenia '{e.Item.Caption}'.");
						return;
					}
					using (var fileStream = new MemoryStream(print.File))
					{
						using (var summaryReport = new XtraReport())
						{
							//Blokada ciągłej numeracji stron w raporcie zbiorczym
							summaryReport.PrintingSystem.ContinuousPageNumbering = false;

							// The summary report only provides the printing system. Its own
							// generated pages are cleared so that it holds only the per-order
							// pages added below.
							summaryReport.LoadLayout(fileStream);
							summaryReport.CreateDocument();
							//Zresetowanie zawartości przygotowywanego raportu
							summaryReport.Pages.Clear();

							foreach (var ids in handlers)
							{
								// Each selected order gets its own report built from the same
								// layout, with a one-element data source holding that order.
								var report = new XtraReport();
								report.LoadLayout(fileStream);

								var data = uow.GetObjectByKey(typeof(ProductionOrder), gvList.GetRowCellValue(ids, "ID"));
								report.DataSource = new object[] { data };

								report.CreateDocument();

								// Appends the order's rendered pages to the summary, so the
								// preview shows all orders in selection order.
								summaryReport.ModifyDocument(x => { x.AddPages(report.PrintingSystem.Pages); });
							}

							using (ReportPrintTool printTool = new ReportPrintTool(summaryReport))
							{
								printTool.ShowRibbonPreviewDialog();
							}
						}
					}

					break;

				case ButtonID.FormMenu_ButtonReceiptsCloseRange:
					var SelectedRecords = gvList.GetSelectedRows();
					// Non-integer IDs are dropped by OfType<int>, and orders not found by key are
					// filtered out.
					var slelectedRecipts = gvList.GetSelectedRows().Where(handle => handle >= 0)
						.Select(handle => gvList.GetRowCellValue(handle, "ID")).OfType<int>()
						.Select(id => uow.GetObjectByKey(typeof(ProductionOrder), id) as ProductionOrder)
						.Where(r => r != null).ToList();
					// All lock records are loaded. A selected order counts as blocked when a
					// lock's ObjectName is "ProductionOrder" and its KeyValue equals the order ID
					// as text.
					var sysLocks = new XPCollection<ProductionSysDataLock>(uow).ToList();

					var blockedOrders = sysLocks.Where(r =>
							slelectedRecipts.Any(dl =>
								r.SysLocksKey.ObjectName == nameof(ProductionOrder) && 
								r.SysLocksKey.KeyValue == dl.ID.ToString())) // sysLocks are responsible for records that belong to business objects
						.ToList();
					// Checks run in order: locked orders, then closed orders or status value -1,
					// then whether anything is selected. Group operations open only when all three
					// checks pass.
					if (blockedOrders.Count > 0)
					{
						XtraMessageBox.Show("Wśród wybranych zleceń znajdują się zlecenia aktualnie używane.", "Błąd",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else if (slelectedRecipts.Any(x => x.OrderStatus == ProductionOrderStatus.Closed || (int)x.OrderStatus == -1))
					{
						XtraMessageBox.Show("Wśród wybranych zleceń znajdują się zlecenia zamknięte lub anulowane.", "Błąd",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else if (SelectedRecords.Count() > 0)
					{
						// The dialog receives the validated orders and shares this form's unit of
						// work.
						frmGroupOrderOperaions frmGroupOrderOperaions = new frmGroupOrderOperaions(slelectedRecipts, uow);
						frmGroupOrderOperaions.ShowDialog();
					}
					else
					{
						XtraMessageBox.Show("Nie wybrano żadnych zleceń.", "Błąd",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;

				case ButtonID.FormMenu_ButtonReceiptsCreate:
					// The list of IDs is passed to frmWorksheets as a single argument.
					var selectedOrderIds = gvList.GetSelectedRows()
						.Select(handle => (int)gvList.GetRowCellValue(handle, "ID")).ToList();
					if (selectedOrderIds.Count() > 0)
					{
						UIGlobals.ManufactureMain.SwitchForm(typeof(frmWorksheets), new object[] { selectedOrderIds });
					}
					else
					{
						XtraMessageBox.Show("Nie wybrano żadnych zleceń.", "Błąd",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;
			}
		}

		#endregion

		#region Skryptowanie
		/// <summary>
		/// Assigned by AfterLoad and by ShowScriptingWindow. Callers use null-conditional calls, so
		/// a null script simply skips the events.
		/// </summary>
		public IListOrdersScript Script
		{
			get { return _script; }
			set { _script = value; }
		}

		/// <summary>
		/// Opens the script editor modally, with the list as its context. The current script is
		/// replaced only when the dialog produced a compiled script, so closing without compiling
		/// keeps the previous one.
		/// </summary>
		private void ShowScriptingWindow()
		{
			//Create model
			var scriptingViewModel = new ScriptingViewModel<IListOrdersScript>(new ProductionListOrdersScriptBuilder());

			//Create view
			var scriptingView = new ScriptingView(scriptingViewModel);

			//Set object
			scriptingViewModel.Context = this.List;

			//Show dialog
			scriptingView.ShowDialog();

			//Use reference
			if (scriptingViewModel.CompiledScript != null)
			{
				Script = scriptingViewModel.CompiledScript;
			}
		}

		/// <summary>
		/// Resolved from the Unity container in the constructor and used by AfterLoad to build the
		/// script.
		/// </summary>
		private ScriptProvider<IListOrdersScript> _scriptProvider;
		private IListOrdersScript _script;
		#endregion

		/// <summary>
		/// Zamykanie zleceenia + wyswitlenie bledow
		/// </summary>
		private void CloseOrders()
		{
			// Messages are cleared first so the caller sees only this run's results. Orders are
			// resolved before any closing starts, by reading each row's key field from its data
			// object.
			messages.Clear();
			UIGlobals.UISession.StartProgress("Zamykanie zleceń...");
			var selRowHand = gvList.GetSelectedRows().Where(x => x >= 0);

			IList ordersOB = new List<ProductionOrder>();

			int currentNumber = 0;
			foreach (var handle in selRowHand)
			{
				ordersOB.Add((ProductionOrder)uow.GetObjectByKey(typeof(ProductionOrder), ((XPDataTableObject)List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(handle))).GetMemberValue(List.ListDefinition.KeyFieldName)));
			}

			foreach (ProductionOrder order in ordersOB)
			{
				// The counter advances before the null check, so the progress text "(n/total)"
				// counts skipped rows too.
				currentNumber++;

				if (order == null)
					continue;
				try
				{
					UIGlobals.UISession.UpdateProgress($"Zlecenie {order.DocNumber} ({currentNumber}/{ordersOB.Count})");
					// Only a Finished order with no lock on its table and ID is processed. Any
					// other order, including one not in Finished status, gets the "blocked by
					// another operation" message.
					if (order.OrderStatus == ProductionOrderStatus.Finished &&
					    !Globals.CheckLockExists(order.ClassInfo.TableName, order.ID.ToString()))
					{
						// True when the order has an issued Issue or IssueCorrection stock
						// document.
						var existsPending =
							uow.Query<ProductionInventoryDoc>()
								.Any(c
									 => c != null
										&& c.DocStatus == StockDocStatus.Issued
										&& (c.StockDocKind == StockDocKind.IssueCorrection
											|| c.StockDocKind == StockDocKind.Issue)
										&& c.Order.ID == order.ID);

						// Operacje z uprawnieniem: Rozliczanie zlecenia bez dokumentu pobrania magazynowego
						var ok = true;
						// Without such a document, the user needs the close permission operation.
						// If that operation is not defined, ok stays true and closing proceeds.
						if (!existsPending)
						{
							IOperation operation;
							FEKOperations.GetOperation(Module.Defs.ModuleCode + "OrderClosePermission", out operation);
							if (operation != null)
								FOPermissions.VerifyAccess(Modules.Forte.Manufacturing.Session.UserId, out ok, new IIdentifier[] { operation.Id });
						}

						if (ok)
						{
							// Sprawdzanie uprawnienia do magazynu
							if (ProductionSites.CheckSitePermission(order.DestSite.ID.ToString()))
							{
								order.CloseOrder();
								// CloseOrder reports problems through ValidationMessage. A
								// non-empty message is recorded, and the loop continues with the
								// next order.
								if (!string.IsNullOrEmpty(order.ValidationMessage))
								{
									messages.Add($"{order.DocNumber}: {order.ValidationMessage}{Environment.NewLine}");
								}
							}
							else
							{
								messages.Add($"{order.DocNumber}: Nie można rozliczyć i zamknąć zlecenia. Użytkownik nie posiada prawa do magazynu {order.DestSite.Description}{Environment.NewLine}");
							}
						}
						else
							messages.Add($"{order.DocNumber}: Nie można zamknąć zlecenia.\n\nUżytkownik nie posiada prawa do zamykania zleceń dla których nie istnieją dokumenty pobrania.{Environment.NewLine}");
					}
					else
					{
						messages.Add($"{order.DocNumber}: {"Zlecenie zablokowane do edycji przez inną operację"}{Environment.NewLine}");
					}
				}
				catch (Core.BaseObjects.ValidationError x)
				{
					messages.Add($"{order.DocNumber}: {x.Message}{Environment.NewLine}");
				}
				catch (Exception ex)
				{
					UIErrorMessage err = new UIErrorMessage("Błąd podczas zamykania zlecenia.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
					err.ShowDialog();
				}
			}
			// Clears the selection after all orders are processed.
			gvList.ClearSelection();
			UIGlobals.UISession.StopProgress();
		}

		/// <summary>
		/// UPDATE listy na podstawie zmian wprowadzonych w innym oknie
		/// </summary>
		private void SaveOrderEvent(ObjectSavedEvent<ProductionOrder> eventData)
		{
			// Does nothing before the list and its source exist.
			if (List == null || List.BaseCollectionSource == null)
				return;
			// LocateByValue returns -1 when the saved order is not shown in this list.
			int position = gvList.LocateByValue(List.ListDefinition.KeyFieldName, eventData.SavedObject.ID);
			if (position > -1)
			{
				XPDataTableObject obj = (XPDataTableObject)this.List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(position));
				if (obj != null)
				{
					// Zmiana statusu dokumetu (zawyczaj na potwierdzony ) jesli jest inny niz we wszystkich - refresh listy
					if (DocStatus != null && DocStatus != eventData.SavedObject.OrderStatus)
					{
						List.BaseCollectionSource.BaseRemove(this.List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(position)));
					}
					else
					{
						// Odswierzenie wiersza w edytowanym obiekcie
						List.BaseCollectionSource.Session.Reload(obj);
					}
				}
			}
		}

		/// <summary>
		/// Disposes the designer container when present, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets a generic caption and size. The constructor replaces the caption right after this
		/// call.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(984, 633);
			this.LookAndFeel.SkinName = "Black";
			this.Name = "UIListOrders";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Lista zleceń";
			this.ResumeLayout(false);
		}
	}
}
