/*
 * Lists production receipts in a grid, filtered by receipt group and, for non-admin users, by
 * department. It also runs the ribbon actions on those receipts: open, new, delete, copy,
 * copy-and-archive, export, label printing, group operations, external API actions and user
 * scripts. The base list calls BeforeDoLoadData to set the filter Condition before loading and
 * AfterDoLoadData after it. In AfterDoLoadData, each column captioned QR, EAN13 or CODE128 gets an
 * unbound image twin, which GvList_CustomUnboundColumnData fills by rendering through shared
 * off-screen barcode controls. ControlsAccess re-evaluates ribbon buttons after load, after
 * refresh and on every selection change. Deleted and saved receipts reach the grid through
 * event-broker subscriptions taken in the constructor and dropped in OnClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation.Receipt;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.Core.EventBroker;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.UI.UI.Script;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Symfonia.Common.Defs;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Modules.Forte.Manufacturing;
using Session = PrilaDex.Modules.Forte.Manufacturing.Session;

namespace PrilaDex.Manufacturing.UI
{
  using DevExpress.Data;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Grid;

  /// <summary>
  /// Extends the generic document list; the overrides below are hooks the base list calls, and uow,
  /// List, gvList, Condition and RibbonControlDoc are inherited from it.
  /// </summary>
  public class UIListReceipts : UIDocList
  {
    /// <summary>
    /// Parsed from the constructor argument; it chooses the window title, the Condition filter in
    /// BeforeDoLoadData and the group handed to a new receipt form.
    /// </summary>
    private Core.Enums.ReceiptGroup _receiptGroup;
    /// <summary>
    /// Off-screen renderers that are never added to the form; each one is reused for every cell of
    /// its symbology, so GetCodeImage overwrites its Text before each draw.
    /// </summary>
    private DevExpress.XtraEditors.BarCodeControl barCodeControlQR;
    private DevExpress.XtraEditors.BarCodeControl barCodeControlEAN13;
    private DevExpress.XtraEditors.BarCodeControl barCodeControlCODE128;
    /// <summary>
    /// One zooming picture editor shared by all three image columns, so a rendered bitmap scales to
    /// the cell size.
    /// </summary>
    private RepositoryItemPictureEdit edit;

    /// <summary>
    /// Resolved from the container in the constructor; AfterLoad asks it for the list script.
    /// </summary>
    private Core.Services.ScriptProvider<IListReceiptsScript> _scriptProvider;
    /// <summary>
    /// Backing field for Script; it is null until AfterLoad or the scripting window sets it, which
    /// is why every hook call is null-guarded.
    /// </summary>
    private IListReceiptsScript _script;
    private System.ComponentModel.IContainer components;

    public UIListReceipts(string objectID, string vReceiptGroup)
    : base("MANUFACTURE_RECEIPTS")
    {
      _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IListReceiptsScript>>();
      OnOtherMenuButtonClick += UIListReceipts_MenuButtonClick;

      // Enum.Parse accepts a member name or a numeric string, is case-sensitive here, and throws
      // ArgumentException for anything else, so a bad group argument aborts construction before
      // the designer code runs.
      _receiptGroup = (PrilaDex.Manufacturing.Core.Enums.ReceiptGroup)Enum.Parse(typeof(PrilaDex.Manufacturing.Core.Enums.ReceiptGroup), vReceiptGroup);

      InitializeComponent();

      ID = objectID;

      // Runs after InitializeComponent, so the group-specific title set here replaces the generic
      // designer title.
      switch (_receiptGroup)
      {
        case PrilaDex.Manufacturing.Core.Enums.ReceiptGroup.SemiProducts:
          Text = "Lista technologii: półprodukty";
          break;
        case PrilaDex.Manufacturing.Core.Enums.ReceiptGroup.Products:
          Text = "Lista technologii: wyroby gotowe";
          break;
        default:
          Text = "Lista technologii: wszystkie";
          break;
      }

      // QR renderer: its 150×150 size matches the width GvList_CustomUnboundColumnData passes for
      // QR; byte compaction, error correction level Q, and a version chosen from the data length.
      barCodeControlQR = new DevExpress.XtraEditors.BarCodeControl();
      barCodeControlQR.Size = new Size(150, 150);
      barCodeControlQR.AutoModule = true;
      DevExpress.XtraPrinting.BarCode.QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
      barCodeControlQR.Symbology = qrCodeGenerator;
      qrCodeGenerator.CompactionMode = DevExpress.XtraPrinting.BarCode.QRCodeCompactionMode.Byte;
      qrCodeGenerator.ErrorCorrectionLevel = DevExpress.XtraPrinting.BarCode.QRCodeErrorCorrectionLevel.Q;
      qrCodeGenerator.Version = QRCodeVersion.AutoVersion;

      // The EAN-13 and Code 128 renderers are 300 wide, matching the width passed for those
      // columns; Code 128 picks its character set automatically.
      barCodeControlEAN13 = new DevExpress.XtraEditors.BarCodeControl();
      barCodeControlEAN13.Size = new Size(300, 150);
      barCodeControlEAN13.AutoModule = true;
      DevExpress.XtraPrinting.BarCode.EAN13Generator eAN13Generator = new EAN13Generator();
      barCodeControlEAN13.Symbology = eAN13Generator;

      barCodeControlCODE128 = new DevExpress.XtraEditors.BarCodeControl();
      barCodeControlCODE128.Size = new Size(300, 150);
      barCodeControlCODE128.AutoModule = true;
      DevExpress.XtraPrinting.BarCode.Code128Generator code128Generator = new Code128Generator();
      code128Generator.CharacterSet = Code128Charset.CharsetAuto;
      barCodeControlCODE128.Symbology = code128Generator;

      edit = new RepositoryItemPictureEdit();
      edit.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;

      // The unbound image columns added in AfterDoLoadData get their values only from this
      // handler.
      gvList.CustomUnboundColumnData += GvList_CustomUnboundColumnData;

      // Both subscriptions are matched by the UnSubscribe calls in OnClosed; without them the
      // broker would keep calling a closed form.
      PrilaDex.Manufacturing.Core.EventBroker.EventAgregator.GetEvent<Core.EventBroker.ObjectDeletingEvent<Int32>>()
        .Subscribe(DeleteReceiptEvent);
      PrilaDex.Manufacturing.Core.EventBroker.EventAgregator.GetEvent<Core.EventBroker.ObjectSavedEvent<Core.Business.ProductionReceipt>>()
        .Subscribe(SaveReceiptEvent);

      // Selection changes and the first load both route to ControlsAccess, so button state follows
      // the checked rows.
      this.gvList.SelectionChanged += GvList_SelectionChanged;
      this.Load += UIListReceipts_Load;
    }
    private void UIListReceipts_Load(object sender, EventArgs e)
    {
      ControlsAccess();
    }
    private void GvList_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      ControlsAccess();
    }
    /// <summary>
    /// Enables ribbon buttons from the checked rows. Handles below zero (group rows) are dropped,
    /// so handles {-1, 4} count as one row. Delete, Copy and CopyAndDelete need exactly one row
    /// plus the matching permission; Details needs exactly one row; Export needs at least one.
    /// Items are matched by Name through dynamic, and any exception ends the pass silently, leaving
    /// later items unchanged.
    /// </summary>
    private void ControlsAccess()
    {
      try
      {      
        // The user ID is read once and passed to each permission check in the loop.
        IIdentifier id = Session.UserId;
        //Jeżeli zaznaczony jest tylko jeden wiersz: odblokuj przyciski Usuń,Kopiuj,Zmodyfikuj;W przeciwnym wypadku zablokuj
        if (gvList.GetSelectedRows().Where(x => x >= 0).Count() == 1)
        {
          foreach (dynamic o in RibbonControlDoc.Items)
          {
            switch (o.Name)
            {
              case "ToolbarMG_ButtonDelete":
                if (HelperPermissions.CheckPermission(id, "ReceiptDelete") == true)
                  o.Enabled = true;
                else
                  o.Enabled = false;
                break;
              case "ToolbarMG_ButtonCopy":
                if (HelperPermissions.CheckPermission(id, "ReceiptCopy") == true)
                  o.Enabled = true;
                else
                  o.Enabled = false;
                break;
              case "ToolbarMG_ButtonCopyAndDelete":
                if (HelperPermissions.CheckPermission(id, "ReceiptCopyAndDelete") == true)
                  o.Enabled = true;
                else
                  o.Enabled = false;
                break;
              case "ToolbarMG_ButtonDetails":
                o.Enabled = true;
                break;
            }
          }
        }
        else //gdy nie jest zaznaczony dokładnie jeden wiersz
        {
          foreach (dynamic o in RibbonControlDoc.Items)
          {
            switch (o.Name)
            {
              case "ToolbarMG_ButtonDelete":
              case "ToolbarMG_ButtonCopy":
              case "ToolbarMG_ButtonCopyAndDelete":
              case "ToolbarMG_ButtonDetails":
                o.Enabled = false;
                break;
            }
          }
        }
        //Jeżeli zaznaczony jest co najmniej jeden wiersz: odblokuj przyciski Eksportuj,RefreshPrice; w przeciwnym wypadku zablokuj
        if (gvList.GetSelectedRows().Where(x => x >= 0).Count() >= 1)
        {
          foreach (dynamic o in RibbonControlDoc.Items)
          {
            switch (o.Name)
            {
              // Export follows the selection here and is disabled again in the else branch when
              // nothing is checked.
              case "ToolbarMG_ButtonExport":
                o.Enabled = true;
                break;
              case "ToolbarMG_ButtonRefreshPrice":
                o.Enabled = false;
                break;                
            }
          }
        }
        else //gdy jest zaznaczony mniej niż jeden wiersz
        {
          foreach (dynamic o in RibbonControlDoc.Items)
          {
            switch (o.Name)
            {
              case "ToolbarMG_ButtonExport":
                o.Enabled = false;
                break;
              case "ToolbarMG_ButtonRefreshPrice":
                o.Enabled = true;
                break;
            }
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The active list script; ShowScriptingWindow replaces it when a script compiles, and
    /// AfterLoad and OnClosed call its hooks.
    /// </summary>
    public IListReceiptsScript Script
    {
      get { return this._script; }
      set { this._script = value; }
    }
    /// <summary>
    /// Opens the modal script editor with the grid's List as context. Script is replaced only when
    /// the editor produced a compiled script, so closing without compiling keeps the previous one.
    /// </summary>
    private void ShowScriptingWindow()
    {
      ScriptingViewModel<IListReceiptsScript> viewModel =
        new ScriptingViewModel<IListReceiptsScript>(new ProductionListReceiptsScriptBuilder());
      ScriptingView view = new ScriptingView(viewModel);

      viewModel.Context = List;

      view.ShowDialog();

      if (viewModel.CompiledScript != null)
        Script = viewModel.CompiledScript;
    }
    #region QR CODE
    /// <summary>
    /// Supplies the image for an unbound cell. For QRImage, EAN13Image or CODE128Image it finds the
    /// source column by caption (upper-cased compare), reads that row's value and renders it with
    /// GetCodeImage at 150 pixels wide for QR or 300 for the others. Only get requests are served.
    /// Any exception, such as ToString on a null source value, is swallowed and leaves the cell
    /// without an image.
    /// </summary>
    private void GvList_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
    {
      try
      {
        GridView gridView = sender as GridView;
        // The event supplies a data-source index, but GetRowCellValue needs a row handle, so the
        // index is converted first.
        int iRowHandle = gridView.GetRowHandle(e.ListSourceRowIndex);

        if (e.Column.FieldName == "QRImage" && e.IsGetData)
        {
          foreach(GridColumn gc in gvList.Columns)
          {
            if (gc.Caption.ToUpper() == "QR")
            {
              e.Value = GetCodeImage(gridView.GetRowCellValue(iRowHandle, gc.FieldName).ToString(), "QR", 150);
              break;
            }
          }
        }

        if (e.Column.FieldName == "EAN13Image" && e.IsGetData)
        {
          foreach (GridColumn gc in gvList.Columns)
          {
            if (gc.Caption.ToUpper() == "EAN13")
            {
              e.Value = GetCodeImage(gridView.GetRowCellValue(iRowHandle, gc.FieldName).ToString(), "EAN13", 300);
              break;
            }
          }
        }
        if (e.Column.FieldName == "CODE128Image" && e.IsGetData)
        {
          foreach (GridColumn gc in gvList.Columns)
          {
            if (gc.Caption.ToUpper() == "CODE128")
            {
              e.Value = GetCodeImage(gridView.GetRowCellValue(iRowHandle, gc.FieldName).ToString(), "CODE128", 300);
              break;
            }
          }
        }
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Renders text through the matching shared control into a new bitmap. QR is square (width 150
    /// gives 150×150), while EAN13 and CODE128 are width×80 (300 gives 300×80). The type compares
    /// upper-cased, and an unknown type returns null. Exceptions are swallowed, and whatever bitmap
    /// was assigned so far, possibly null, is returned.
    /// </summary>
    private object GetCodeImage(string text, string typControl, int width)
    {      
      Bitmap bitmap = null;
      try
      {
        if (typControl.ToUpper() == "QR")
        {
          // Text must be set right before drawing because the same control serves every row.
          barCodeControlQR.Text = text;
          bitmap = new Bitmap(width, width);
          barCodeControlQR.DrawToBitmap(bitmap, new Rectangle(new Point(), new Size(bitmap.Width, bitmap.Height)));          
        }
        if (typControl.ToUpper() == "EAN13")
        {
          barCodeControlEAN13.Text = text;          
          bitmap = new Bitmap(width, 80);
          barCodeControlEAN13.DrawToBitmap(bitmap, new Rectangle(new Point(), new Size(bitmap.Width, bitmap.Height)));
        }
        if (typControl.ToUpper() == "CODE128")
        {
          barCodeControlCODE128.Text = text;
          bitmap = new Bitmap(width, 80);
          barCodeControlCODE128.DrawToBitmap(bitmap, new Rectangle(new Point(), new Size(bitmap.Width, bitmap.Height)));
        }
      }
      catch
      {
      }
      return bitmap;
    }    
    #endregion

    /// <summary>
    /// Loads the list script from the provider, then runs its FormLoaded hook. A script failure
    /// appears in an error dialog and does not stop the form from opening.
    /// </summary>
    public override void AfterLoad()
    {
      Script =
        _scriptProvider.GetScript(new ProductionListReceiptsScriptBuilder(), true);

      try
      {
        Script?.FormLoaded(this);
      }
      catch (Exception ex)
      {
        var uiMessage = new UIErrorMessage("Błąd podczas wykonywania skryptu.",
          ex.Message, "Błąd", MessageBoxIcon.Error);
        uiMessage.ShowDialog();
      }
    }

    /// <summary>
    /// Builds the ribbon items under this form's Name; ControlsAccess later finds those items by
    /// their Name strings.
    /// </summary>
    public override void ConfigureMenu()
    {
      ReceiptListMenu.MenuListReceiptInitialize(RibbonControlDoc, Name, false);
    }

    /// <summary>
    /// The base close runs first. Both broker subscriptions from the constructor are then dropped
    /// before the script's FormClosed hook, which is guarded the same way as FormLoaded.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      PrilaDex.Manufacturing.Core.EventBroker.EventAgregator.GetEvent<ObjectDeletingEvent<Int32>>().UnSubscribe(DeleteReceiptEvent);
      PrilaDex.Manufacturing.Core.EventBroker.EventAgregator.GetEvent<Core.EventBroker.ObjectSavedEvent<Core.Business.ProductionReceipt>>()
        .UnSubscribe(SaveReceiptEvent);

      try
      {
        Script?.FormClosed(this);
      }
      catch (Exception ex)
      {
        var uiMessage = new UIErrorMessage("Błąd podczas wykonywania skryptu.",
          ex.Message, "Błąd", MessageBoxIcon.Error);
        uiMessage.ShowDialog();
      }
    }

    /// <summary>
    /// A reload can change or clear the checked rows, so button state is recomputed afterwards.
    /// </summary>
    public override void SelectRefresh()
    {
      base.SelectRefresh();
      ControlsAccess();
    }
    /// <summary>
    /// Opens the focused receipt in frmReceipt, passing its ID as a string. If the key no longer
    /// loads from the unit of work, the stale row is removed from the list instead. A negative
    /// focused handle asks the user to pick a card; exceptions are ignored.
    /// </summary>
    public override void SelectDataForm()
    {
      try
      {
        if (gvList.FocusedRowHandle > -1)
        {
          ProductionReceipt productionReceipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID"));
          if (productionReceipt != null)
          {
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmReceipt), new object[] { productionReceipt.ID.ToString() }, false);
          }
          else
          {
            List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
          }
        }
        else
          XtraMessageBox.Show("Wybierz karte technologiczną!");
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Follows the same path as SelectDataForm, used when a row is double-clicked.
    /// </summary>
    public override void SelectDataFormDoubleClick()
    {
      try
      {
        if (gvList.FocusedRowHandle > -1)
        {
          ProductionReceipt productionReceipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID"));
          if (productionReceipt != null)
          {
            UIGlobals.ManufactureMain.SwitchForm(typeof(frmReceipt), new object[] { productionReceipt.ID.ToString() }, false);
          }
          else
          {
            List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(gvList.FocusedRowHandle)));
          }
        }
        else
          XtraMessageBox.Show("Wybierz karte technologiczną!");
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Hides each column captioned QR, EAN13 or CODE128, tags it with its type and records its
    /// position in the Columns collection; an unbound image column is then added at that position.
    /// Captions compare upper-cased, so "qr" also matches. A column captioned BOMITEM is
    /// re-captioned. The Columns[...] == null checks stop repeated loads from adding the image
    /// columns twice.
    /// </summary>
    public override void AfterDoLoadData()
    {
      int indexQR = -1;
      int indexEAN13 = -1;
      int indexCODE128 = -1;
      foreach (GridColumn gc in gvList.Columns)
      {
        if (gc.Caption.ToUpper() == "QR")
        {
          gc.Tag = "QR";
          indexQR = gvList.Columns.IndexOf(gc);
          gc.Visible = false;
        }
        if (gc.Caption.ToUpper() == "EAN13")
        {
          gc.Tag = "EAN13";
          indexEAN13 = gvList.Columns.IndexOf(gc);
          gc.Visible = false;
        }
        if (gc.Caption.ToUpper() == "CODE128")
        {
          gc.Tag = "CODE128";
          indexCODE128 = gvList.Columns.IndexOf(gc);
          gc.Visible = false;
        }
        if (gc.Caption.ToUpper() == "BOMITEM")
        {
          gc.Caption = "Składnik";
        }
      }
      if (indexQR >= 0)
      {
        if (gvList.Columns["QRImage"] == null)
        {
          GridColumn gc = gvList.Columns.AddField("QRImage");
          gc.Caption = "QR Obraz";
          gc.VisibleIndex = indexQR;
          // An Object unbound type together with the picture editor lets the unbound handler
          // return a Bitmap; AllowEdit false keeps the cell read-only.
          gc.UnboundType = DevExpress.Data.UnboundColumnType.Object;
          gc.ColumnEdit = edit;
          gc.MinWidth = 200;
          gc.OptionsColumn.AllowEdit = false;
        }
      }
      if (indexEAN13 >= 0)
      {
        if (gvList.Columns["EAN13Image"] == null)
        {
          GridColumn gc = gvList.Columns.AddField("EAN13Image");
          gc.Caption = "EAN13 Obraz";
          gc.VisibleIndex = indexEAN13;
          gc.UnboundType = DevExpress.Data.UnboundColumnType.Object;
          gc.ColumnEdit = edit;
          gc.MinWidth = 350;
          gc.OptionsColumn.AllowEdit = false;
        }
      }
      if (indexCODE128 >= 0)
      {
        if (gvList.Columns["CODE128Image"] == null)
        {
          GridColumn gc = gvList.Columns.AddField("CODE128Image");
          gc.Caption = "CODE128 Obraz";
          gc.VisibleIndex = indexCODE128;
          gc.UnboundType = DevExpress.Data.UnboundColumnType.Object;
          gc.ColumnEdit = edit;
          gc.MinWidth = 350;
          gc.OptionsColumn.AllowEdit = false;
        }
      }
    }
    /// <summary>
    /// Sets the filter Condition for the next load and switches the grid to checkbox
    /// multi-selection, which the multi-row actions below rely on.
    /// </summary>
    public override void BeforeDoLoadData()
    {
      try
      {
        //Grid Options
        gvList.OptionsSelection.MultiSelect = true;
        gvList.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;

        // The default group lists every group value below 100. Any other group filters on its
        // integer value, so a member whose value is 2 gives "ReceiptGroup = 2".
        if (_receiptGroup == default(ReceiptGroup))
        {
          Condition = "ReceiptGroup < 100";
        }
        else
        {
          Condition = string.Format("ReceiptGroup = {0}", (int)_receiptGroup);
        }

        // Non-admins see only their departments plus receipts with no department. For example, IDs
        // 3 and 7 join to "3,7" after the trailing comma is cut, giving "... AND (DepartmentID in
        // (3,7) OR DepartmentID IS NULL)".
        if (UIGlobals.UISession.UserInfo.CurrentUserData.IsAdmin == false)
        {
          string IDs = string.Empty;
          foreach (int ID in UIGlobals.UISession.UserInfo.CurrentUserData.DepartmentIDList)
            IDs += ID.ToString() + ",";

          if (IDs.Length > 0) IDs = IDs.Substring(0, IDs.Length - 1);

          if (!String.IsNullOrEmpty(Condition))
          {
            Condition = string.Format("{0} AND (DepartmentID in ({1}) OR DepartmentID IS NULL)", Condition, IDs);
          }
          else
          {
            Condition = string.Format(" (DepartmentID in ({0}) OR DepartmentID IS NULL)", IDs);
          } 
        }


      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Deletes exactly one checked receipt after a confirmation showing its code and name. The
    /// service returns false when it cannot delete. On success an ObjectDeletingEvent carrying the
    /// ID is published, and this form's own DeleteReceiptEvent, like any other subscriber, drops
    /// the row. ValidationError messages are shown; other exceptions propagate.
    /// </summary>
    public override void SelectDelete()
    {

      IEnumerable<int> selectedRows = gvList.GetSelectedRows().Where(x => x >= 0);
      if (selectedRows != null && selectedRows.Count() == 1)
      {
        ProductionReceipt pr = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(selectedRows.FirstOrDefault(), "ID"));
        // If the key no longer loads, the method returns without any message.
        if (pr == null)
        {
          return;
        }
        if (XtraMessageBox.Show("Czy na pewno usunąć wskazaną kartę?" + "\n" + "Kod: '" + pr.ReceiptCode + "'" + "\n" + "Nazwa: '" + pr.ReceiptName + "'"
          , "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          try
          {
            if (!PrilaDex.Manufacturing.Core.Services.Receipt.DeleteReceipt((Int32)gvList.GetRowCellValue(selectedRows.FirstOrDefault(), "ID")))
            {
              XtraMessageBox.Show("Nie można usunąć karty!");
            }
            else
            {
              PrilaDex.Manufacturing.Core.EventBroker.EventAgregator.GetEvent<ObjectDeletingEvent<Int32>>().Publish(
                new ObjectDeletingEvent<Int32>() { DeletedObject = (Int32)gvList.GetRowCellValue(selectedRows.FirstOrDefault(), "ID") });
            }
          }
          catch (ValidationError ex)
          {
            XtraMessageBox.Show(ex.Message);
          }
        }
      }
      else
      {
        XtraMessageBox.Show("Wybierz jedną kartę !");
      }
    }
    /// <summary>
    /// Opens frmReceipt with the receipt group as its argument instead of an ID string.
    /// </summary>
    public override void SelectNew()
    {
      UIGlobals.ManufactureMain.SwitchForm(typeof(frmReceipt), new object[] { this._receiptGroup }, false);
    }
    /// <summary>
    /// Dispatches ribbon buttons that reach OnOtherMenuButtonClick; a button with no case here does
    /// nothing.
    /// </summary>
    private void UIListReceipts_MenuButtonClick(ButtonID buttonID, object sender, ItemClickEventArgs e)
    {
      switch (buttonID)              
      {
        case ButtonID.ToolbarMG_ButtonCopy:
          CloneReceipt();
          break;
        case ButtonID.ToolbarMG_ButtonRefreshPrice:
          if (XtraMessageBox.Show("Czy jesteś pewien że chcesz zaktualizować ceny w składnikach magazynowych?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            try
            {
              // The wait cursor and status text are set before the stored procedure runs on the
              // system session; the status text is cleared in finally whether or not the call
              // fails.
              Cursor.Current = Cursors.WaitCursor;
              UIGlobals.UISession.Status("Aktualizacja składników kart w toku...", true);
              Core.Globals.BISession.DBSystemSession.ExecuteSproc("SP_MFUpdateItemPriceInReceipts");
            }
            catch (Exception ex)
            {
              var uiMessage = new UIErrorMessage("Błąd podczas odświeżania wartości.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
              uiMessage.ShowDialog();
            }
            finally
            {
              UIGlobals.UISession.Status("", true);
            }
          }

          break;
        case ButtonID.UIListReceipts_ExternalFunctions_Api:
          // The context list holds the session and this form, then the checked handles only if
          // there are any, then the focused receipt only if it loads, so positions after the
          // second entry depend on the selection. The API type is created through its first
          // constructor with an empty argument array, so that constructor must take no parameters.
          if (e.Item.Tag is PrilaDex.Manufacturing.Api.Action)
          {
            var context = new ArrayList();
            context.Add(UIGlobals.UISession);
            context.Add(this);
            var selectedRowsApi = gvList.GetSelectedRows().Where(x => x >= 0);
            if (selectedRowsApi.Count() > 0)
            {
              context.Add(selectedRowsApi);
            }
            if (gvList.FocusedRowHandle > -1)
            {
              ProductionReceipt productionReceipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(gvList.FocusedRowHandle, "ID"));
              if (productionReceipt != null)
              {
                context.Add(productionReceipt);
              }
            }
            ((PrilaDex.Manufacturing.Api.Action)e.Item.Tag).Invoke(((PrilaDex.Manufacturing.Api.Action)e.Item.Tag).ApiType.GetConstructors()[0].Invoke(new Object[0]), new ApiContext(context, Core.Globals.BISession));
          }
          break;
        case ButtonID.ToolbarMG_ButtonScripting:
          ShowScriptingWindow();
          break;
        // Each label item's Caption is looked up as the Code of a ProductionProductLabel; the item
        // captioned "Drukuj karty" is skipped.
        case ButtonID.PrintReceipsAsTg:
          if (e.Item.Caption == "Drukuj karty")
            break;
          IEnumerable<int> selectedRows2 = gvList.GetSelectedRows().Where(x => x >= 0);
          if (selectedRows2.Count() <= 0)
            XtraMessageBox.Show("Brak wybranych pozycji do wydruku.");
          else
          {
            var result = this.uow.Query<Manufacturing.Core.Business.ProductionProductLabel>().Where(x => x.Code == e.Item.Caption).FirstOrDefault();
            if (result != null)
            {
              // One report per checked receipt is built from the same stored layout, bound to a
              // one-item list holding that receipt. Position is reset because LoadLayout reads the
              // stream to its end. Each report's pages are appended to the combined report, whose
              // continuous page numbering is off, and everything is shown in one preview.
              using (var mStream = new MemoryStream(result.File))
              {
                var rep = new XtraReport();
                rep.CreateDocument();
                rep.PrintingSystem.ContinuousPageNumbering = false;
                foreach (var row in selectedRows2)
                {
                  XtraReport xr = new XtraReport();
                  mStream.Position = 0;
                  xr.LoadLayout(mStream);
                  var cDataToPrint = new List<object>();
                  cDataToPrint.Add(this.uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(row, "ID")));
                  xr.DataSource = cDataToPrint;
                  xr.CreateDocument();
                  rep.ModifyDocument(x => x.AddPages(xr.PrintingSystem.Pages));
                }
                using (ReportPrintTool pt = new ReportPrintTool(rep))
                {
                  pt.ShowRibbonPreviewDialog();
                }
              }
            }
            else
            {
              XtraMessageBox.Show($"Program nie znalazł definicji wydruku dla technologii '{e.Item.Caption}'.");
            }
          }
          break;
        case ButtonID.ToolbarMG_ButtonExport:
          // Every checked row's ID is loaded as a receipt and the whole list is passed to the
          // Excel export service.
          IEnumerable<Int32> selectedRowsE = gvList.GetSelectedRows().Where(x => x >= 0);
          if (selectedRowsE.Count() <= 0)
            XtraMessageBox.Show("Wybierz kartę do eksportu.");
          else
          {
            List<ProductionReceipt> cManufactureProduct = new List<ProductionReceipt>();
            foreach (Int32 row in selectedRowsE)
            {
              int gridRowHandle = row;
              int IdProductionReceipt = (int)gvList.GetRowCellValue(gridRowHandle, "ID");
              cManufactureProduct.Add((ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), IdProductionReceipt));
            }
            QuickExportToExcell(cManufactureProduct);
          }
          break;
        // Copy-and-archive uses only the first checked row. It refuses when the receipt is locked
        // (the lock info supplies the computer name for the message), when the receipt is the
        // DefaultReceipt in a BOM of a receipt with Status 10 or 0, or when it is already
        // archived. Otherwise ArchiveReceipt runs and the list reloads.
        case ButtonID.ToolbarMG_ButtonCopyAndDelete:
          IEnumerable<int> selectedRowsInvalidation = gvList.GetSelectedRows().Where(x => x >= 0);
          if (selectedRowsInvalidation.Count() <= 0)
            XtraMessageBox.Show("Wybierz kartę do kopiowania. Kopiować można wyłącznie jedeną kartę!", "Informacja");
          else
          {
            int IdProductionReceipt = (int)gvList.GetRowCellValue(selectedRowsInvalidation.First(), "ID");
            String ReceiptCode = (String)gvList.GetRowCellValue(selectedRowsInvalidation.First(), "ReceiptCode");
            Tuple<string, string> LockInfo = Core.Services.ProductionSysDataLockHelper.GetProductionReceiptLockInfo((int)IdProductionReceipt, UIGlobals.UISession.DBConnection);
            if (LockInfo != null)
            {
              string lockSesionID = LockInfo.Item1;
              string computerName = LockInfo.Item2;
              //Gdy zasób zablokowany
              string message = "Karta technologiczna \"" + ReceiptCode + "\" jest w edycji na komputerze " + computerName + "\n";
              XtraMessageBox.Show(message, "Kopiuj i Anuluj", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
              //Sprawdzanie karty w BOM
              string sqlComandBomExist = string.Format(@"SELECT ReceiptCode FROM MF.ProductionReceiptBOM LEFT JOIN MF.ProductionReceipt ON MF.ProductionReceipt.ID = MF.ProductionReceiptBOM.ReceiptID WHERE DefaultReceipt = {0} AND (Status = 10 OR Status = 0)", IdProductionReceipt);
              // The first result set lists the codes of the referencing receipts; each code goes
              // on its own line in the refusal message.
              var rowsBOMReceipt = uow.ExecuteQuery(sqlComandBomExist);
              if (rowsBOMReceipt.ResultSet[0].Rows.Count() > 0)
              {
                var receiptCodeList = string.Empty;
                foreach (DevExpress.Xpo.DB.SelectStatementResultRow sr in rowsBOMReceipt.ResultSet[0].Rows)
                {
                  receiptCodeList += ((object[])(sr.Values))[0].ToString() + "\n";
                }
                XtraMessageBox.Show("Nie można anulować karty ponieważ istnieją powiązania w BOM innych kart technologicznych:\n\n" + receiptCodeList, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
              else
              {
                List<ProductionReceipt> reciptToArchive = new List<ProductionReceipt>();
                //Pobieranie zaznaczonych kart
                ProductionReceipt cUpdateProductionReceipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), gvList.GetRowCellValue(selectedRowsInvalidation.First(), "ID"));
                if (cUpdateProductionReceipt.Archive == true)
                {
                  XtraMessageBox.Show("Nie można anulować zarchiwizowanej karty.", "Informacja");
                }
                else
                {
                  // The list is reloaded and the selection cleared whatever ArchiveReceipt
                  // returns; the success message appears only when it returned true.
                  bool result = ArchiveReceipt(cUpdateProductionReceipt);
                  List.BaseCollectionSource.Reload();
                  gvList.ClearSelection();
                  if (result)
                    XtraMessageBox.Show(string.Format(@"Kopiowanie karty zakończone{0}Status kopii został ustawiony na roboczy.", Environment.NewLine), "Informacja");
                }
              }
            }
          }
          break;
        // Checked handles map to IDs and then to receipts, dropping any that fail to load. Every
        // ProductionSysDataLock row is read and matched where ObjectName is "ProductionReceipt"
        // and KeyValue equals a selected ID as text; any match blocks the group form.
        case ButtonID.ToolbarMG_GroupOperationsForm:
          int[] selectedRows = this.gvList.GetSelectedRows();
          List<ProductionReceipt> slelectedRecipts = this.gvList.GetSelectedRows()
                                                         .Where(handle => handle >= 0)
                                                         .Select(handle => this.gvList.GetRowCellValue(handle, "ID"))
                                                         .OfType<int>()
                                                         .Select(id => this.uow.GetObjectByKey(typeof(ProductionReceipt), id) as ProductionReceipt)
                                                         .Where(r => r != null)
                                                         .ToList();

          var syd = new XPCollection<ProductionSysDataLock>(uow).ToList();
          var syd2 = syd.Where(r => slelectedRecipts.Any(dl => r.SysLocksKey.ObjectName == "ProductionReceipt" && r.SysLocksKey.KeyValue == dl.ID.ToString())).ToList();

          if (syd2.Count > 0)
          {
            XtraMessageBox.Show("Wśród wybranych kart znajdują się karty aktualnie używane.", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          else if (selectedRows.Count() > 0)
          {
            var form = new frmGroupReceiptOperaions(slelectedRecipts, uow);
            form.ShowDialog();
          }
          else
          {
            XtraMessageBox.Show("Nie wybrano żadnych kart.", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          break;
      }
    }
    /// <summary>
    /// Reloads the receipt, proposes a free archive code and lets the user edit it. It then sets
    /// the new code, keeps the old one in OrginalCode, marks the receipt archived and Canceled, and
    /// stamps the modification. After that it validates, saves, commits, and passes the old code
    /// and ID to the Receipt service. It returns true only after that path; cancel, empty or
    /// over-50 input, a validation failure or an exception return false.
    /// </summary>
    private bool ArchiveReceipt(ProductionReceipt productionReceipt)
    {
      string _ReceiptCode = "";
      //Tworzenie kodu karty
      ProductionReceipt cProductionReceipt = productionReceipt;
      cProductionReceipt.Reload();

      if (cProductionReceipt != null)
      {
        int i = 0;
        // Proposal loop: code "ABC" with short date d gives "ABC_d", then "ABC_d_1", "ABC_d_2" and
        // so on, until no row has that code. A result over 50 characters uses the first 25
        // characters of the code plus "..." instead. The date text follows the current culture.
        do
        {
          var date = DateTime.Now.Date.ToShortDateString();
          if (i != 0)
            _ReceiptCode = String.Format("{0}_{1}_{2}", cProductionReceipt.ReceiptCode, date, i);
          else
            _ReceiptCode = String.Concat(cProductionReceipt.ReceiptCode, "_", date);
          if (_ReceiptCode.Length > 50)
          {
            var trimmedCode = cProductionReceipt.ReceiptCode.Substring(0, 25);
            if (i != 0)
              _ReceiptCode = String.Format("{0}..._{1}_{2}", trimmedCode, date, i);
            else
              _ReceiptCode = String.Concat(trimmedCode, "..._", date);
          }
          i++;
        } while ((int)cProductionReceipt.Session.ExecuteScalar("SELECT count(*) FROM [MF].[ProductionReceipt] where ReceiptCode=@p0",
          new DevExpress.Xpo.DB.QueryParameterCollection(new DevExpress.Data.Filtering.OperandValue(_ReceiptCode))) != 0);

        //Dialog z prośbą o wprowadzenie kodu karty
        if (Application.CommonFunctions.InputBox("Kod karty", "Kod archiwalnej karty", ref _ReceiptCode, "") == DialogResult.OK)
        {
          // Same limits as CloneReceipt; 50 also matches the length checked in the proposal loop.
          if (String.IsNullOrEmpty(_ReceiptCode))
          {
            XtraMessageBox.Show("Kod karty nie może być pusty!");
            return false;
          }
          else if (_ReceiptCode.Length > 50)
          {
            XtraMessageBox.Show("Długość kodu karty nie może przekroczyć 50 znaków!");
            return false;
          }
          else
          {
            //Tworzenie Archwiualnej karty
            try
            {
              //Archiwum karty
              string savedReceiptCode = cProductionReceipt.ReceiptCode;
              cProductionReceipt.ReceiptCode = _ReceiptCode;
              cProductionReceipt.OrginalCode = savedReceiptCode;
              cProductionReceipt.Archive = true;
              cProductionReceipt.Status = PrilaDex.Manufacturing.Core.Enums.ReceiptStatus.Canceled;
              cProductionReceipt.ModifiedDate = DateTime.Now;
              cProductionReceipt.ModifiedBy = Core.Globals.BISession.UserInfo.CurrentUserData.UserCode;
              if (cProductionReceipt.Validate(false))
              {
                cProductionReceipt.Save();
                // The commit happens before the service call, so if that call throws, the archived
                // state is already stored while the catch still returns false.
                cProductionReceipt.Session.CommitTransaction();

                Core.Services.Receipt.ArchiveReceipt(savedReceiptCode, cProductionReceipt.ID);
              }
              else
              {
                var uiMessage = new UIErrorMessage("Błąd podczas tworzenia kopii i archwium karty.", cProductionReceipt.ValidationMessage, "Błąd", MessageBoxIcon.Error);
                uiMessage.ShowDialog();
                SelectRefresh();
                return false;
              }
            }
            catch (Exception ex)
            {
              var uiMessage = new UIErrorMessage("Błąd podczas tworzenia archwium kart.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
              uiMessage.ShowDialog();
              SelectRefresh();
              return false;
            }
            return true;
          }
        }
        return false;
      }
      return false;
    }
    /// <summary>
    /// Copies the first checked receipt under a user-entered code, proposed as its code plus "_1"
    /// ("ABC" gives "ABC_1"); the proposal is empty if the key no longer loads. After the service
    /// copy the list reloads and focus moves to the row holding the new code when it is found.
    /// ValidationError shows its message; other failures show the error dialog.
    /// </summary>
    private void CloneReceipt()
    {
      string _ReceiptCode = "";
      IEnumerable<int> selectedRowsClone = gvList.GetSelectedRows().Where(x => x >= 0);
      if (selectedRowsClone.Count() <= 0)
        XtraMessageBox.Show("Wybierz kartę do kopiowania. Kopiować można wyłącznie jedeną kartę!");
      else
      {
        ProductionReceipt cProductionReceipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), (int)gvList.GetRowCellValue(selectedRowsClone.FirstOrDefault(), "ID"));
        if (cProductionReceipt != null)
        {
          _ReceiptCode = cProductionReceipt.ReceiptCode + "_1";
        }

        if (Application.CommonFunctions.InputBox("Kod karty", "Podaj kod dla nowej karty", ref _ReceiptCode, "") == DialogResult.OK)
        {
          if (String.IsNullOrEmpty(_ReceiptCode))
          {
            XtraMessageBox.Show("Kod karty nie może być pusty!");
            return;
          }
          else if (_ReceiptCode.Length > 50)
          {
            XtraMessageBox.Show("Długość kodu karty nie może przekroczyć 50 znaków!");
            return;
          }

          try
          {
            PrilaDex.Manufacturing.Core.Services.Receipt.CloneReceipt(_ReceiptCode, (Int32)gvList.GetRowCellValue(selectedRowsClone.FirstOrDefault(), "ID"));
            XtraMessageBox.Show(String.Format("Kopiowanie karty zakończone{0}Status kopii został ustawiony na roboczy.", Environment.NewLine));
            List.BaseCollectionSource.Reload();
            gvList.ClearSelection();
            try
            {
              // Locating the new row may fail after the reload; that only skips moving the focus.
              int iRowHandle = gvList.LocateByValue("ReceiptCode", _ReceiptCode);
              if (iRowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
              {
                gvList.FocusedRowHandle = iRowHandle;
              }
            }
            catch
            {
            }
          }
          catch (ValidationError ex)
          {
            XtraMessageBox.Show(ex.Message);
          }
          catch (Exception ex)
          {
            var uiMessage = new UIErrorMessage("Błąd podczas kopiowania technologii.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
            uiMessage.ShowDialog();
          }
        }
      }
    }

    /// <summary>
    /// Passes the loaded receipts straight to the Excel export service.
    /// </summary>
    private void QuickExportToExcell(List<ProductionReceipt> productionReceiptList)
    {
      Core.Services.ExcelServices.ExportToExcel_ReceiptList(productionReceiptList);
    }

    /// <summary>
    /// Removes the deleted ID's row if this grid shows it, looking it up by the list's key field.
    /// It runs for deletions published anywhere, including this form's SelectDelete.
    /// </summary>
    private void DeleteReceiptEvent(ObjectDeletingEvent<Int32> eventData)
    {
      if (List == null || List.BaseCollectionSource == null)
        return;


      int iRowHandle = this.gvList.LocateByValue(List.ListDefinition.KeyFieldName, eventData.DeletedObject);
      if (iRowHandle > -1)
      {
        if (iRowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
        {
          List.BaseCollectionSource.BaseRemove(List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(iRowHandle)));
        }
      }
    }
    /// <summary>
    /// Reloads the saved receipt's row object from the list's session so the grid shows the saved
    /// values. Rows this grid doesn't show are ignored, and reload errors are swallowed.
    /// </summary>
    private void SaveReceiptEvent(Core.EventBroker.ObjectSavedEvent<Core.Business.ProductionReceipt> eventData)
    {
      if (List == null || List.BaseCollectionSource == null)
        return;

      int iRowHandle = this.gvList.LocateByValue(List.ListDefinition.KeyFieldName, eventData.SavedObject.ID);
      if (iRowHandle > -1)
      {
        DevExpress.Xpo.Metadata.XPDataTableObject dt = (DevExpress.Xpo.Metadata.XPDataTableObject)List.BaseCollectionSource.BaseIndexer(gvList.GetDataSourceRowIndex(iRowHandle));
        if (dt != null)
        {
          try
          {
            List.BaseCollectionSource.Session.Reload(dt);
          }
          catch { }
        }
      }
    }

    /// <summary>
    /// Disposes the designer container when disposing, then lets the base form clean up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; the title set here is replaced in the constructor with a group-specific
    /// one.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.SuspendLayout();
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(911, 594);
      this.LookAndFeel.SkinName = "Black";
      this.Name = "UIListReceipts";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Lista technologii";
      this.ResumeLayout(false);
    }
  }
}
