/*
 * Partial form logic for a production order: it reacts to tab switches, runs checks when the form
 * loads, forwards load and close events to an optional script, and asks for confirmation before
 * menu actions. The attachments control and the chart binding are created lazily on the first
 * visit to their tab and kept in fields, so later visits reuse them. On load, the form state is
 * set up first, then attachment access is checked, then units of measure are validated, and the
 * script hook runs last. The menu handlers only set the ref cancel flag, and for one button a
 * ChangesCancelled flag, for the caller to act on.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using KS.Interface;
using Microsoft.CSharp.RuntimeBinder;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Service;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Reporting.UI;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UIBase;
using PrilaDex.Manufacturing.UIBase.WPF;
using PrilaDex.Manufacturing.UIBase.WPF.Reporting;
using PrilaDex.Modules.Forte.Manufacturing.Scripting;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI
{
  public partial class frmOrder : UIBaseDoc
  {
    public void TabbedControlGroupPositions_SelectedPageChanging(object sender, LayoutTabPageChangingEventArgs e)
    {
      // Pages are told apart by their CustomizationFormText caption, so renaming a page in the
      // layout breaks this dispatch.
      if (e.Page.CustomizationFormText == "Załączniki")
      {
        // The attachments control is built once and added to the tab. On later visits only its bar
        // state is recomputed.
        if (userControl == null)
        {
          userControl = new UserControlAttachments(MainObject, "Zlecenia", FormReadOnly);
          tbAttachments.AddItem("Załączniki", userControl);
        }
        // Editing attachments is allowed only when the order is not cancelled and not Open, the
        // form is not read-only, and ObjectState is Created. If any of these fails, the bar is
        // disabled.
        if (((ProductionOrder) MainObject).OrderStatus == ProductionOrderStatus.Cancelled || FormReadOnly || ((ProductionOrder)MainObject).OrderStatus == ProductionOrderStatus.Open || ObjectState != ObjectState.Created)
          EnableAttachmentsBar(userControl, false);
        else
          EnableAttachmentsBar(userControl, true);
      }
      else if (e.Page.CustomizationFormText == "Statystyka")
      {
        // The flag keeps BindCharts to one call per form instance, no matter how often the
        // statistics page is reopened.
        if (!_chartsBounded)
        {
          BindCharts();
          _chartsBounded = true;
        }
      }
    }

    public void FrmOrder_Load(object sender, EventArgs e)
    {
      try
      {
        SetControlsState();
        // The order parameters page is selected by default so the lazy tabs are not built during
        // load.
        tabbedControlGroupPositions.SelectedTabPage = layoutControlOrderParams;

        IOperation operation;
        // If the operation is not found, granted is not assigned here and keeps whatever value the
        // field already holds.
        FEKOperations.GetOperation($"{Module.Defs.ModuleCode}AttachmentsView", out operation);
        if (operation != null)
        {
          FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out granted, operation.Id);
        }
        // Without access, the attachments tab is both disabled and hidden from the layout.
        if (!granted)
        {
          tbAttachments.Enabled = false;
          tbAttachments.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }
        if (((ProductionOrder)MainObject).OrderStatus != ProductionOrderStatus.Cancelled)
        {
          textEditDestSiteCode.BackColor = Color.White;
        }

      }
      catch
      { }

      try
      {
        var errorMessage = "";
        var errorDetail = "";

        // The order unit is compared with the receipt unit. A mismatch paints the header red, adds
        // a tooltip and starts the error text.
        var orderUoM = ((ProductionOrder) MainObject).ItemUoM;

        if (orderUoM != ((ProductionOrder) MainObject).Receipt.UoM)
        {
          errorMessage = $"Uwaga rozbieżność pomiędzy jednostką miary w zleceniu i module handlowym.";
          errorDetail = $"Jednostka miary zlecenie: '{((ProductionOrder) MainObject).ItemUoM}'\nJednostka miary technologia: '{((ProductionOrder) MainObject).Receipt.UoM}'\n";
          textHeaderUoM.Properties.Appearance.ForeColor = System.Drawing.Color.Red;
          SuperToolTip superTip = new SuperToolTip();
          ToolTipTitleItem toolTipTitleItem = new ToolTipTitleItem();
          toolTipTitleItem.Text = errorMessage;
          ToolTipItem toolTipItem = new ToolTipItem();
          toolTipItem.Text = errorDetail;
          superTip.Items.Add(toolTipTitleItem);
          superTip.Items.Add(toolTipItem);
          // Set the SuperToolTip for the control.
          textHeaderUoM.SuperTip = superTip;
        }

        // Each BOM line is looked up as an inventory item by Item.HMID in the order's own session.
        // Lines whose item is not found are skipped.
        var productionOrderBoms = ((ProductionOrder) MainObject).ProductionOrderBOMs;
        foreach (var productionOrderBom in productionOrderBoms)
        {
          var item2 =
            (ProductionInventoryItem)((ProductionOrder) MainObject).Session.GetObjectByKey(
              typeof(ProductionInventoryItem), productionOrderBom.Item.HMID);

          if (item2 != null && productionOrderBom.ItemUoM != item2.UoM)
          {
            // The title is set only if it is still empty, so a receipt mismatch keeps its own
            // title. For example, a receipt mismatch plus two bad BOM lines gives one dialog with
            // the receipt title and all three details.
            if (string.IsNullOrEmpty(errorMessage))
            {
              errorMessage = $"UWAGA błędna jednostka miary w BOM.";
            }

            // Details are appended rather than replaced, so every mismatched line appears in the
            // single dialog.
            errorDetail +=
              $"Jednostka miary technologia BOM (LP{productionOrderBom.LP}); Produkt: '{productionOrderBom.Item.ItemCode}': '{productionOrderBom.ItemUoM}'\nJednostka miary kartoteka towarowa '{item2.ItemCode}' : '{item2.UoM}'\n";
          }
        }

        if (!string.IsNullOrEmpty(errorMessage))
        {
          var er = new UIErrorMessage(errorMessage, errorDetail, "Błąd", MessageBoxIcon.Error);
          er.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        // Any exception in the validation, such as a missing receipt or BOM item, shows this
        // dialog. Load then continues to the script hook.
        var er = new UIErrorMessage("Błąd podczas walidacji jednostki miary dla zlecenia, technologi oraz bom.", ex.Message, "Błąd", MessageBoxIcon.Error);
        er.ShowDialog();
      }


      try
      {
        // The null-conditional skips forms that have no script attached. Script errors are shown
        // but do not abort loading.
        this.Script?.FormLoaded(this);
      }
      catch (Exception exception)
      {
        var er = new UIErrorMessage("Błąd podczas wykonywania skryptu.", exception.Message, "Błąd", MessageBoxIcon.Error);
        er.ShowDialog();
      }
    }

    public void FrmOrder_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        // Script errors during closing are only displayed. The close itself is not cancelled.
        this.Script?.FormClosed(this);
      }
      catch (Exception exception)
      {
        var er = new UIErrorMessage("Błąd podczas wykonywania skryptu.", exception.Message, "Błąd", MessageBoxIcon.Error);
        er.ShowDialog();
      }
    }

    public void FrmOrder_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            // Only SaveAs is handled here, and it is used as "discard changes". All other IDs pass
            // through untouched.
            switch ((ButtonID)buttonID)
            {
                case ButtonID.SaveAs:
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wycofać zmiany?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Confirming marks the changes as cancelled for later handling.
                        ChangesCancelled = true;
                    }
                    else
                    {
                        cancel = true;
                        // Declining cancels the button action and clears the flag, so a stale true
                        // from an earlier click does not survive.
                        ChangesCancelled = false;
                    }
                    break;
            }
        }
        
        public void FrmOrder_BeforeOtherMenuButtonClick(int buttonID, ref bool cancel)
        {
            // Each listed action asks a yes/no question and sets cancel only on No. Unlisted
            // buttons run without a prompt.
            switch ((ButtonID)buttonID)
            {
                case ButtonID.Cancell:
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz anulować to zlecenie?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cancel = true;
                    }
                    break;
                case ButtonID.ReturnWastes:
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz oddać odpady do magazynu?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cancel = true;
                    }
                    break;
                case ButtonID.ReturnComponents:
                    // A wait status is shown before the question for component returns and takes.
                    UIGlobals.UISession.Status(string.Empty, wait: true);
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wykonać zwrot?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cancel = true;
                    }
                    break;
                case ButtonID.TakeComponents:
                    UIGlobals.UISession.Status(string.Empty, wait: true);
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz pobrać z magazynu?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cancel = true;
                    }
                    break;
                case ButtonID.CloseOrder:
                    if (XtraMessageBox.Show("Czy na pewno zamknąć zlecenie?", "Pytanie",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cancel = true;
                    }
                    break;
            }
        }
    }
}
