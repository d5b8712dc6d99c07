/*
 * Handles the receipt form's toolbar and menu events: adding relations to operations, moving
 * operations up or down by swapping their sequence numbers, and running menu buttons for voiding,
 * approving, order generation, printing, scripting and API actions. Most handlers work on
 * MainObject and its collections through the unit of work uow, and find the focused grid row's
 * item with GetDataSourceRowIndex, which maps a visual row handle to the item's index in the bound
 * collection. FrmReceipt_BeforeMenuButtonClick can veto a press through its ref cancel parameter,
 * and FrmReceipt_AfterMenuButtonClick takes a cancel flag and closes the form after ID_USUN only
 * when that flag is false. Printing loads a report layout stored as bytes in a
 * ProductionProductLabel record, and for some buttons creates and commits a default record when
 * none is found.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGantt;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList.Columns;
using Microsoft.Win32.SafeHandles;
using Symfonia.Common;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Business.Forte;
using PrilaDex.Manufacturing.Core.Client;
using PrilaDex.Manufacturing.Core.ClientImpl;
using PrilaDex.Manufacturing.Core.Client.Defs;
using PrilaDex.Manufacturing.Core.Constraints;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Persistent;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Scripting.Common;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.BackgroundCommands;
using PrilaDex.Manufacturing.Core.Services.BackgroundCommands.Base;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Integration.CDN.Config;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Resources.Resource_Manager;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.ConfigurationManager;
using PrilaDex.Manufacturing.UI.ConfigurationManager.Menu;
using PrilaDex.Manufacturing.UI.Printing;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Adapters;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.ViewModel.Base;
using PrilaDex.Manufacturing.WPF.Views;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using static DevExpress.Data.DataControllerBase;
using DevExpress.Utils;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReceipt : UIBaseDoc
    {
        #region ############################ methods ############################   
        /// <summary>
        /// Creates a relation for the focused operation row and adds it to the receipt's relations;
        /// does nothing when the operations grid has no selected row.
        /// </summary>
        public void BtnAddRelation_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (gvOperations.SelectedRowsCount == 0) return;
            ProductionReceiptRelation relation = new ProductionReceiptRelation(uow);
            // The focused row handle is turned into a collection index first, because the handle
            // is a position in the grid and can differ from the item's position in
            // ProductionReceiptOperations when the grid is sorted or grouped.
            relation.OperationLine = MainObject.ProductionReceiptOperations[gvOperations.GetDataSourceRowIndex(gvOperations.FocusedRowHandle)];
            // The relation was created in the same uow as the receipt, so adding it here ties it
            // to MainObject inside that unit of work.
            MainObject.ProductionReceiptRelations.Add(relation);
        }
        /// <summary>
        /// Toggles a layout group between two states, with TextLocation as the state marker:
        /// caption on the left means expanded, so a click moves the caption to the top and
        /// collapses the group, and the next click reverses it.
        /// </summary>
        public void AdditionalFieldsGroup_Click(object sender, EventArgs e)
        {
            LayoutControlGroup group = sender as LayoutControlGroup;
            if (group.TextLocation == Locations.Left)
            {
                group.TextLocation = Locations.Top;
                group.Expanded = false;
            }
            else
            {
                group.TextLocation = Locations.Left;
                group.Expanded = true;
            }
        }
        /// <summary>
        /// Moves the focused operation one step earlier by swapping OperationSequence values with
        /// its neighbour. The neighbour must sit exactly 10 lower: with sequences 10, 20 and 30 and
        /// the row at 30 focused, the row at 20 is found and the values become 20 and 30. If no
        /// item holds selected − 10, nothing changes.
        /// </summary>
        public void BarButtonOperationUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any exception thrown in this block is discarded, so a failed move gives the user no
            // message.
            try
            {
                ProductionReceiptOperation selectedItem = MainObject.ProductionReceiptOperations[gvOperations.GetDataSourceRowIndex(gvOperations.FocusedRowHandle)];
                // The operation with the lowest sequence is the first one; when the focused
                // operation already holds that value there is nothing to move up.
                ProductionReceiptOperation firstRowOperation = MainObject.ProductionReceiptOperations.MinBy(d => d.OperationSequence);
                if ((selectedItem == null) || (firstRowOperation == null) || (selectedItem.OperationSequence == firstRowOperation?.OperationSequence))
                    return;

                ProductionReceiptOperation previousItem = MainObject.ProductionReceiptOperations.FirstOrDefault(d => d.OperationSequence == selectedItem.OperationSequence - 10);
                if (previousItem != null)
                {
                    // Both values change together so the two sequences stay distinct and keep
                    // their step of 10.
                    selectedItem.OperationSequence -= 10;
                    previousItem.OperationSequence += 10;
                }
                // RefreshData runs even when no swap happened; it makes the grid show the current
                // OperationSequence values.
                gvOperations.RefreshData();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of the move-up handler: swaps the focused operation with the one whose sequence
        /// is exactly 10 higher, e.g. 20 and 30 become 30 and 20. Exceptions are discarded the same
        /// way.
        /// </summary>
        public void BarButtonOperationDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int index = gvOperations.GetDataSourceRowIndex(gvOperations.FocusedRowHandle);
                ProductionReceiptOperation selectedItem = MainObject.ProductionReceiptOperations[index];
                // The operation with the highest sequence is last; when the focused operation
                // holds that value it cannot move down.
                ProductionReceiptOperation lastRowOperation = MainObject.ProductionReceiptOperations.MaxBy(d => d.OperationSequence);
                if ((selectedItem == null) || (lastRowOperation == null) || (selectedItem.OperationSequence == lastRowOperation?.OperationSequence))
                    return;

                ProductionReceiptOperation nextItem = MainObject.ProductionReceiptOperations.FirstOrDefault(d => d.OperationSequence == selectedItem.OperationSequence + 10);
                if (nextItem != null)
                {
                    selectedItem.OperationSequence += 10;
                    nextItem.OperationSequence -= 10;
                }
                gvOperations.RefreshData();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the receipt's own menu buttons by casting buttonID to ButtonID; values not listed
        /// here do nothing. For the print and API buttons itemKey is cast to ItemClickEventArgs,
        /// whose clicked item caption and parent sub-item caption pick the template or action.
        /// </summary>
        public void FrmReceipt_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.ID_ANULOUJ:
                    {
                        // Answering No leaves the receipt untouched.
                        if (XtraMessageBox.Show("Czy jesteś pewien że chcesz anulować tę kartę?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            break;
                        var currentId = MainObject.ID;
                        // Looks up codes of other receipts whose BOM lines name this receipt as
                        // DefaultReceipt, limited to rows with Status 10 or 0. Voiding is refused
                        // while any such receipt is found.
                        string query = $"SELECT ReceiptCode FROM MF.ProductionReceiptBOM LEFT JOIN MF.ProductionReceipt ON MF.ProductionReceipt.ID = MF.ProductionReceiptBOM.ReceiptID WHERE DefaultReceipt = {currentId} AND (Status = 10 OR Status = 0)";
                        var results = uow.ExecuteQuery(query);
                        if (results.ResultSet[0].Rows.Count() > 0)
                        {
                            string ReceiptCodes = string.Empty;
                            // Each receipt code goes on its own line so the list reads clearly in
                            // the error box.
                            foreach (SelectStatementResultRow row in results.ResultSet[0].Rows)
                            {
                                ReceiptCodes += row.Values[0].ToString() + "\n";
                            }
                            XtraMessageBox.Show("Nie można anulować karty ponieważ istnieją powiązania w BOM innych kart technologicznych:\n\n" + ReceiptCodes, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                        // DoVoid is reached only when the lookup returned no rows;
                        // SetControlsState runs after it so it sees the receipt's changed state.
                        MainObject.DoVoid();
                        SetControlsState();
                        break;
                    }
                case ButtonID.ID_ZATWIERDZ:
                    // When Approve returns false, Validate(false) is run to fill
                    // ValidationMessage; the message appears only if validation also fails, so a
                    // refused approval with passing validation shows nothing.
                    if (!MainObject.Approve())
                        if (!MainObject.Validate(false))
                            XtraMessageBox.Show(MainObject.ValidationMessage);
                    break;
                case ButtonID.ID_COFNIJ_ZATWIERDZENIE:
                    if (XtraMessageBox.Show($"Zakres możliwych zmian w użytej karcie jest ograniczony.{Environment.NewLine}Czy na pewno chcesz zmienić status na roboczy?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        break;
                    // After the user confirms, a refused status change shows ValidationMessage.
                    if (!MainObject.ChangeStatusToWorking())
                        XtraMessageBox.Show(MainObject.ValidationMessage);
                    break;
                case ButtonID.ID_REFRESH_LINK_INFO:
                    ImportBOM();
                    break;
                case ButtonID.ID_USTAW_JAKO_DOMYSLNA:
                    // Only an approved receipt can be made the default; other statuses leave
                    // silently before the question is asked.
                    if (MainObject.Status != ReceiptStatus.Aproved)
                        break;
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz ustawić tę kartę jako domyślną?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        break;
                    // The attributes record is looked up by the item's HMID; when none exists
                    // nothing changes and nothing is shown. CommitChanges commits every pending
                    // change in uow, not only the default receipt.
                    ProductionItemAttributes attributes = (ProductionItemAttributes)uow.GetObjectByKey(typeof(ProductionItemAttributes), MainObject.Item.HMID);
                    if (attributes != null)
                    {
                        attributes.DefaultReceipt = MainObject.ID;
                        uow.CommitChanges();
                        
                    }
                    break;
                case ButtonID.ID_REALIZUJ_CENOWANIE_MATERIALOW:
                    // Stock price refresh runs only when UIGlobals.UISession.Forte is true;
                    // otherwise the button does nothing.
                    if (UIGlobals.UISession.Forte)
                    {
                        MainObject.RefreshStockPrices();
                    }
                    break;
                // Order generation needs a valid receipt, approved status and a positive quantity,
                // checked in that order, each failure stopping with a message.
                case ButtonID.ID_RCKI_WYGENERUJ_ZLECENIE:
                    if (!MainObject.Validate(false))
                    {
                        XtraMessageBox.Show(MainObject.ValidationMessage, "Komunikat o błędach");
                    }
                    else
                    {
                        if (MainObject.Status != ReceiptStatus.Aproved)
                            XtraMessageBox.Show("Najpierw zatwierdź kartę!");
                        else
                        {
                            decimal value = 0;
                            // The input format is built from the receipt's precision: QTYPrecision
                            // 3 gives "n3", a number with three decimals. Only OK continues.
                            if (Application.CommonFunctions.InputBox("Generowanie zlecenia", "Podaj ilość do wyprodukowania", ref value, "n" + ((int)MainObject.QTYPrecision).ToString()) == DialogResult.OK)
                            {
                                if (value > 0)
                                {
                                    try
                                    {
                                        // A LotSize of zero or less is treated as 1 so the
                                        // remainder below never divides by zero. Example: quantity
                                        // 25 with lot size 10 leaves 5, so when the item uses lot
                                        // numbers and the system parameter is set, the order is
                                        // refused.
                                        decimal lotSize = MainObject.LotSize <= 0 ? 1 : MainObject.LotSize;
                                        if (MainObject.Item.EnableLotNumbers && (bool)Globals.GetSystemParameters(Module.Defs.ParametersNoOrderCreationIfLotSizeIsIndivisible) && value % lotSize != 0)
                                        {
                                            XtraMessageBox.Show("Ilość zlecona musi być podzielna przez wielkość partii dla WG");
                                            // This break leaves the switch from inside the try, so
                                            // the finally block still stops progress and clears
                                            // the status text.
                                            break;
                                        }
                                        UIGlobals.UISession.StartProgress("Generowanie zlecenia....");
                                        UIGlobals.UISession.Status("Generowanie zlecenia....");
                                        ProductionOrder order = MainObject.GenerateOrder(value);
                                        // Progress is stopped before the question box is shown;
                                        // the finally block stops it again, which also covers the
                                        // exception paths.
                                        UIGlobals.UISession.StopProgress();
                                        if (order != null)
                                        {
                                            // Yes opens frmOrder with the new order's ID passed as
                                            // a string argument.
                                            if (XtraMessageBox.Show("Wygenerowano zlecenie o numerze: " + order.DocNumber + Environment.NewLine + "Czy przejść do okna zlecenia?", "Generowania zlecenia zakończone", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new string[] { order.ID.ToString() });
                                        }
                                    }
                                    catch (ValidationError error)
                                    {
                                        // Validation errors show only their message, while any
                                        // other exception shows its message and stack trace in a
                                        // UIErrorMessage dialog.
                                        XtraMessageBox.Show(error.Message);
                                    }
                                    catch (Exception exception)
                                    {
                                        UIErrorMessage dialog = new UIErrorMessage("Błąd podczas obsługi zdarzenia technologii.", exception.Message + "\n\n" + exception.StackTrace, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                                        dialog.ShowDialog();
                                    }
                                    finally
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        UIGlobals.UISession.Status("");
                                    }
                                }
                                else XtraMessageBox.Show("Nieprawidłowa wartość!");
                            }
                        }
                    }
                    break;
                case ButtonID.ID_PODGLAD_DRUKU:
                    // The preview template is looked up in group "Karta technologiczna" by a code
                    // equal to the clicked item's caption. When none is found, a default record is
                    // created from the built-in PrintoutReceipt layout and committed, with its
                    // Code set to the group name.
                    XtraReport report = new Manufacture.UI.PrintoutReceipt();
                    var label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Karta technologiczna" && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();
                    if (label != null)
                    {
                        // label.File holds the serialized report layout; LoadLayout replaces the
                        // built-in layout with it.
                        using (MemoryStream strm = new MemoryStream(label.File))
                        {
                            report.LoadLayout(strm);
                        }
                    }
                    else
                    {
                        label = new ProductionProductLabel(uow);
                        label.Group = "Karta technologiczna";
                        label.Name = "domyślny";
                        label.Code = "Karta technologiczna";
                        using (MemoryStream strm = new MemoryStream())
                        {
                            // SaveLayout serializes the built-in layout into the new record, so
                            // later previews can load it from the database.
                            report.SaveLayout(strm);
                            var data = strm.ToArray();
                            label.File = data;
                        }
                        label.IsDefaultForSelectedGroup = true;
                        label.Active = true;
                        // Committing uow saves the new template along with any other pending
                        // changes in the form.
                        uow.CommitChanges();
                    }
                    UIPrintoutPreview previewReceipt;
                    previewReceipt = new UIPrintoutPreview(report, label, MainObject, uow);
                    // The preview's ID joins the form ID with the clicked caption, so previews of
                    // different templates get different IDs.
                    previewReceipt.ID = ID + "PrintoutReceipt_" + ((ItemClickEventArgs)itemKey).Item.Caption;
                    UIGlobals.ManufactureMain.SwitchFormInstance(previewReceipt);
                    break;
                
                // Both label buttons share this code. The plain button takes the active default
                // template of group "Etykieta karta"; the chosen variant looks up the parent
                // BarSubItem caption as group and the clicked item caption as code.
                case ButtonID.ID_KARTA_DRUKUJ_ETYKIETE:
                case ButtonID.ID_KARTA_DRUKUJ_ETYKIETE_WYBRANA:
                    report = new Manufacture.UI.PrintoutReceiptLabel();
                    if (buttonID == (int)ButtonID.ID_KARTA_DRUKUJ_ETYKIETE)
                        label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Etykieta karta" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                    else
                        label = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();
                    if (label != null)
                    {
                        using (MemoryStream strm = new MemoryStream(label.File))
                        {
                            report.LoadLayout(strm);
                        }
                    }
                    else
                    {
                        // Only the plain label button creates a fallback template; a chosen
                        // template that is missing shows an error and stops without a preview.
                        if (buttonID == (int)ButtonID.ID_KARTA_DRUKUJ_ETYKIETE)
                        {
                            label = new ProductionProductLabel(uow);
                            label.Group = "Etykieta karta";
                            label.Name = "domyślny";
                            label.Code = "Etykieta karta";
                            using (MemoryStream strm = new MemoryStream())
                            {
                                report.SaveLayout(strm);
                                var data = strm.ToArray();
                                label.File = data;
                            }
                            label.IsDefaultForSelectedGroup = true;
                            label.Active = true;
                            uow.CommitChanges();
                        }
                        else
                        {
                            UIErrorMessage dialog = new UIErrorMessage("Szablon nie został odnaleziony w bazie", ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + "\n\n" + ((ItemClickEventArgs)itemKey).Item.Caption, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                            dialog.ShowDialog();
                            break;
                        }
                    }
                    UIPrintoutPreview previewReceiptLabel;
                    previewReceiptLabel = new UIPrintoutPreview(report, label, MainObject, uow);
                    // Unlike the receipt preview, this ID does not include the clicked caption.
                    previewReceiptLabel.ID = ID + "PrintoutReceiptLabel";
                    UIGlobals.ManufactureMain.SwitchFormInstance(previewReceiptLabel);
                    break;

                // Previews a receipt template chosen from a sub-menu; a missing template shows an
                // error and, unlike the default preview, no record is created.
                case ButtonID.ID_KARTA_DRUKUJ_EWYBRANA:
                    report = new Manufacture.UI.PrintoutReceipt();
                    label = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();
                    if (label != null)
                    {
                        using (MemoryStream strm = new MemoryStream(label.File))
                        {
                            report.LoadLayout(strm);
                        }
                        UIPrintoutPreview previewLabel;
                        previewLabel = new UIPrintoutPreview(report, label, MainObject, uow);
                        previewLabel.ID = ID + "PrintoutReceip_" + ((ItemClickEventArgs)itemKey).Item.Caption;
                        UIGlobals.ManufactureMain.SwitchFormInstance(previewLabel);
                    }
                    else
                    {
                        UIErrorMessage dialog = new UIErrorMessage("Szablon nie został odnaleziony w bazie", ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + "\n\n" + ((ItemClickEventArgs)itemKey).Item.Caption, "Błąd", System.Windows.Forms.MessageBoxIcon.Error);
                        dialog.ShowDialog();
                    }
                    break;
                case ButtonID.ID_SCRIPTING:
                    ShowScriptingWindow();
                    break;
                case ButtonID.ID_API_ACTIONS:
                    // Runs only when the clicked item's Tag holds an Api.Action. The argument list
                    // is the session, the receipt and uow, followed by the focused row of the grid
                    // matching the action's LookUpType. The action is then invoked on a new
                    // instance of its ApiType made by Activator, with an ApiContext built from the
                    // arguments and Globals.BISession.
                    if (itemKey is ItemClickEventArgs && ((BarItem)((ItemClickEventArgs)itemKey).Item).Tag is Api.Action)
                    {
                        ArrayList apiArguments = new ArrayList();
                        apiArguments.Add(UIGlobals.UISession);
                        apiArguments.Add(MainObject);
                        apiArguments.Add(uow);
                        // LookUpType equals at most one of the four checked types, so at most one
                        // focused row is added as the fourth argument.
                        if (((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionReceiptOperation))
                            apiArguments.Add(MainObject.ProductionReceiptOperations[gvOperations.GetDataSourceRowIndex(gvOperations.FocusedRowHandle)]);
                        if (((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionReceiptBOM))
                            apiArguments.Add(MainObject.ProductionReceiptBOMs[gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle)]);
                        if (((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionReceiptTrash))
                            apiArguments.Add(MainObject.ProductionReceiptTrashes[gvTrash.GetDataSourceRowIndex(gvTrash.FocusedRowHandle)]);
                        if (((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionReceiptCost))
                            apiArguments.Add(MainObject.ProductionReceiptCosts[gvCosts.GetDataSourceRowIndex(gvCosts.FocusedRowHandle)]);

                        ((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).Invoke(Activator.CreateInstance(((Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).ApiType), new ApiContext(apiArguments, Globals.BISession));
                    }
                    break;
            }
        }
        // scrypting window
        public void ShowScriptingWindow()
        {
            // Opens the script editor modally with MainObject as context; after it closes, a
            // compiled script replaces Script and is linked to the receipt. Closing without a
            // compiled script leaves Script unchanged.
            ScriptingViewModel<IReceiptScript> scriptViewModel = new ScriptingViewModel<IReceiptScript>(new ProductionReceiptScriptBuilder());
            ScriptingView scriptView = new ScriptingView(scriptViewModel);
            scriptViewModel.Context = MainObject;
            scriptView.ShowDialog();
            if (scriptViewModel.CompiledScript != null)
            {
                Script = scriptViewModel.CompiledScript;
                Script.Receipt = MainObject;
            }
        }

        /// <summary>
        /// Runs before a menu action; setting cancel to true stops that action.
        /// </summary>
        public void FrmReceipt_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.ID_WYCOFAJ_ZMIANY:
                    // Yes marks the changes as cancelled and lets the action go on; No vetoes it
                    // and clears ChangesCancelled.
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wycofać zmiany?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        ChangesCancelled = true;
                    else
                    {
                        cancel = true;
                        ChangesCancelled = false;
                    }
                    break;
                case ButtonID.ID_ZAPISZ:
                    // The status text shows while validation runs and is cleared whatever the
                    // result; a failed validation shows its message and vetoes the save.
                    UIGlobals.UISession.Status("Sprawdzanie i zapisywanie pozycji...");
                    if (!MainObject.Validate(false))
                    {
                        XtraMessageBox.Show(MainObject.ValidationMessage);
                        cancel = true;
                    }
                    UIGlobals.UISession.Status("");
                    break;
                case ButtonID.ID_USUN:
                    // Answering No vetoes the delete.
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz usunąć tę kartę? Kart użytych w planach i zleceniach system nie pozwoli usunąć.", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        cancel = true;
                    break;
            }
        }

        public void FrmReceipt_AfterMenuButtonClick(int buttonID, bool cancel, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                case ButtonID.ID_USUN:
                    // The form closes only when the delete was not vetoed.
                    if (!cancel) Close();
                    break;
            }
        }

        public void TxtCode_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The code field's button passes InventoryPositionType.Product to ChoiceItem.
            ChoiceItem(InventoryPositionType.Product);
        }
        #endregion
    }
}
