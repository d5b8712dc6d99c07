/*
 * Dispatches the toolbar and menu commands of the order form for the production order held in
 * MainObject. The command arrives as an int cast to ButtonID, plus an optional itemKey that
 * carries the clicked bar item. Each case checks permissions, site access, the grid selection or
 * typed quantities, then either calls a business method on the ProductionOrder (receipt, issue,
 * return, correction, close, cancel, finish) or opens a dialog or print preview. Most
 * document-producing cases finish with RefreshStockDocs, and sometimes SetControlsState, so the
 * grids and buttons match the new state. Optional Script hooks run before documents are created
 * and after lines change, and an explicit false from a Before hook cancels the step. Changes go
 * through the form's unit of work uow, and any exception that escapes a case ends in the outer
 * catch, which shows it in an error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.Xpo;
using Manufacture.UI;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Printing;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Manufacturing.WPF.ViewModel;
using Symfonia.Common.Users;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Просмотр/редактирование параметров заказа
    /// </summary>
    public partial class frmOrder : UIBaseDoc
    {
        #region Обработка нажатий кнопок на панели кнопок родительской формы

        /// <summary>
        /// Обработка нажатия кнопок тулбара
        /// </summary>
        /// <param name="buttonID"></param>
        public void FrmOrder_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            // i is never changed, so it stays 1; it is read only where a serial-numbered delivery
            // reservation is queued for receipt, so each such reservation is received one unit at
            // a time.
            int i = 1;
            try
            {
                // docQTY starts at zero and is passed by ref to the quantity prompts of both the
                // receipt case and the issue case; whatever the prompt writes back is then checked
                // to be above zero before it is used.
                var docQTY = Decimal.Zero;
                // A value with no matching case falls through the switch, and the method then does
                // nothing.
                switch ((ButtonID)buttonID)
                {
                    #region btnReceipt

                    // Receipt of finished goods into stock. The order of steps is: script veto,
                    // rights to the destination site, then either the delivery-number path, which
                    // receives the selected reservations and always returns, or the typed-quantity
                    // path with its lot-size and planned-quantity limits before
                    // MakeIncomeStockDoc.
                    case ButtonID.IncomeStockDoc:
                        // With no script attached, Script?. yields null and null == false is
                        // false, so the receipt goes on; only an explicit false from the hook
                        // stops it. The same pattern guards every other Before... hook in this
                        // method.
                        if (Script?.BeforeIncomeDocumentCreation() == false)
                            return;

                        //Проверяем обслуживаемые магазы
                        if (!ProductionSites.CheckSitePermission(((ProductionOrder)MainObject).DestSite.ID.ToString()))
                        {
                            string message;
                            message = "Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu \"{0}\"";
                            XtraMessageBox.Show(String.Format(message, ((ProductionOrder)MainObject).DestSite.Description));
                            return;
                        }

                        // When the order reserves delivery numbers or uses traceability, the
                        // receipt is built from the rows selected in gvDeliveryNumber instead of a
                        // typed quantity, and this branch never reaches the quantity prompt below.
                        if (((ProductionOrder)MainObject).ReservationOfOrderDeliveryNumber || ((ProductionOrder)MainObject).Traceability)
                        {
                            // Row handles come from the grid; GetRow maps each to its bound
                            // object, and a row that is not a ProductionDeliveryReservation
                            // becomes null through the as cast.
                            var selectedRowHandles = gvDeliveryNumber.GetSelectedRows();
                            List<ProductionDeliveryReservation> selectedItemsArray = new List<ProductionDeliveryReservation>();
                            foreach (int row in selectedRowHandles)
                            {
                                ProductionDeliveryReservation line = gvDeliveryNumber.GetRow(row) as ProductionDeliveryReservation;
                                // Reads how much has already been received for this reservation:
                                // it follows the reservation's PW relations to the linked
                                // inventory document, takes every hm.mz row sharing that
                                // document's superkoryg, keeps only rows whose hm.mg header has
                                // anulowany = 0, and returns the absolute sum. The aggregate has
                                // no grouping and is wrapped in Isnull, so a reservation with
                                // nothing received gives 0. The scalar is turned into a decimal
                                // through ToString and decimal.Parse.
                                var value = decimal.Parse(((ProductionOrder)MainObject).Session.ExecuteScalar($@"SELECT abs(Isnull(sum(mz.ilosc),0)) FROM MF.ProductionDeliveryReservation r
                                                  left join mf.ProductionDeliveryPwRelation d on r.id=d.DeliveryReservationId  
                                                  left join hm.mz mz on mz.superkoryg =(select top 1 fff.superkoryg from hm.mz fff where fff.id =d.InventoryDocumentId)
                                                  left join hm.mg mg on mg.id = mz.super
                                    where mg.anulowany=0 and r.ID={line.ID}").ToString());

                                //Должно быть столько чтобы можно было делать приемки
                                if (((ProductionOrder)MainObject).EnableSerialNumbers == true)
                                    if (value < line.PlannedIncomeQuantity)
                                    {
                                        // For serial numbers a reservation qualifies only while
                                        // the received value is below PlannedIncomeQuantity, and
                                        // it is then queued for exactly one unit; for example
                                        // planned 5 with 3 received queues 1, and planned 5 with 5
                                        // received is left out.
                                        line.QuantityToIncome = i;
                                        selectedItemsArray.Add(line);
                                    }
                                // For lot numbers a quantity already set on the row
                                // (QuantityToIncome above 0) is kept as it is; otherwise the row
                                // is queued for whatever is still missing, and a fully received
                                // reservation is skipped.
                                if (((ProductionOrder)MainObject).EnableLotNumbers == true)
                                    if (line.QuantityToIncome > 0)
                                        selectedItemsArray.Add(line);
                                    else if (value < line.PlannedIncomeQuantity)
                                    {
                                        // Worked example: planned 10 with 4 already received gives
                                        // QuantityToIncome = 10 − 4 = 6.
                                        line.QuantityToIncome = line.PlannedIncomeQuantity - value;
                                        selectedItemsArray.Add(line);
                                    }
                            }
                            // Nothing qualified, so a message names the tab to check, with serial
                            // numbers taking precedence when both flags are set. Execution still
                            // continues to the progress and refresh steps below, where the empty
                            // list makes the Any() test skip document creation.
                            if (selectedItemsArray.Count == 0)
                            {
                                string typeNumber = string.Empty;
                                if (((ProductionOrder)MainObject).EnableSerialNumbers == true)
                                    typeNumber = "Numery seryjne";
                                else
                                    typeNumber = "Numery partii";

                                string message;
                                message = "Brak zaznaczonych pozycji kwalifikujących się do wystawienia dokumentu" + Environment.NewLine + "na zakładce '" + typeNumber + "'";
                                XtraMessageBox.Show(message);
                            }

                            // CreateIncomeDocumentsForReservationDeliveryName runs only when
                            // something was queued; when it returns true the processed rows are
                            // unselected, and when it returns false they stay selected. The stock
                            // documents grid is refreshed in every case before the case returns.
                            UIGlobals.UISession.StartProgress("Generowanie dokumentu...");
                            if (selectedItemsArray.Any() && ((ProductionOrder)MainObject).CreateIncomeDocumentsForReservationDeliveryName(selectedItemsArray))
                                foreach (int row in selectedRowHandles)
                                    gvDeliveryNumber.UnselectRow(row);

                            UIGlobals.UISession.StopProgress();
                            RefreshStockDocs();
                            return;
                        }

                        // result is declared in this section, but all sections of a switch share
                        // one scope, so the later prompts in the fill-materials and issue cases
                        // assign and reuse this same variable.
                        DialogResult result = DialogResult.Cancel;

                        // When the receipt's selected unit is the register unit, a plain numeric
                        // prompt is used; any other selection uses InputQtyBox, which also gets
                        // the order's ItemUoM and a from/to unit pair chosen below.
                        if (((ProductionOrder)MainObject).Receipt.UoMSelected == (int)UoMDefaultSelected.Register)
                        {
                            var Item = "Oddanie produkcji na magazyn";
                            var LabelKodTextString = "Podaj ilość do przyjęcia na magazyn";
                            // The prompt's display format is "n" followed by the receipt's
                            // quantity precision, so a precision of 3 gives "n3".
                            var FormatString = "n" + ((int)((ProductionOrder)MainObject).Receipt.QTYPrecision).ToString();
                            result = Application.CommonFunctions.InputBox(Item, LabelKodTextString, ref docQTY, FormatString);
                        }
                        else
                        {
                            var UoMFromForTrans = "";
                            var UoMToForTrans = "";
                            // Picks the unit pair for InputQtyBox: Additional1 and Additional2 use
                            // the item's extra units with their converters, Default uses the
                            // item's default unit and its converter, and any other value falls
                            // back to the base UoM with the converter "1".
                            switch ((UoMDefaultSelected)((ProductionOrder)MainObject).Receipt.UoMSelected)
                            {
                                case UoMDefaultSelected.Additional1:
                                    UoMFromForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMAdd1;
                                    UoMToForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMAdd1Converter;
                                    break;
                                case UoMDefaultSelected.Additional2:
                                    UoMFromForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMAdd2;
                                    UoMToForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMAdd2Converter;
                                    break;
                                case UoMDefaultSelected.Default:
                                    UoMFromForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMDef;
                                    UoMToForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoMDefConverter;
                                    break;
                                default:
                                    UoMFromForTrans = ((ProductionOrder)MainObject).Receipt.Item.UoM;
                                    UoMToForTrans = "1";
                                    break;
                            }
                            var Item = "Oddanie produkcji na magazyn";
                            var LabelKodTextString = "Podaj ilość do przyjęcia na magazyn";
                            var ItemUoM = ((ProductionOrder)MainObject).ItemUoM;
                            var UoMFromForTransString = UoMFromForTrans;
                            var UoMToForTransString = UoMToForTrans;
                            var FormatString = "n" + ((int)((ProductionOrder)MainObject).Receipt.QTYPrecision).ToString();
                            result = Application.CommonFunctions.InputQtyBox(Item, LabelKodTextString, ref docQTY, ItemUoM, UoMFromForTransString, UoMToForTransString, FormatString);
                        }

                        // Cancel, or any other result that is not OK, from either prompt ends the
                        // command with no changes.
                        if (result != DialogResult.OK)
                        {
                            return;
                        }

                        // Zero and negative quantities are rejected here, before the lot-size and
                        // planned-quantity limits are checked.
                        if (docQTY <= Decimal.Zero)
                        {
                            XtraMessageBox.Show("Wprowadzana ilość musi być większa od zera!");
                            return;
                        }

                        // The lot-size limit applies only when the system parameter is on and the
                        // receipt's LotSize is non-zero, so a LotSize of 0 means no limit. For
                        // example, LotSize 50 refuses 60 and allows 50.
                        if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersBlockIncomeOfMoreThanPlannedForLotSize)
                            &&
                           docQTY > ((ProductionOrder)MainObject).Receipt.LotSize
                            && ((ProductionOrder)MainObject).Receipt.LotSize != 0)
                        {
                            XtraMessageBox.Show("Ilość przyjęcia nie może być większa niż wielkość partii");
                            return;
                        }

                        // Optional check against the planned quantity, controlled by a system
                        // parameter. It also counts income documents of this order that are still
                        // Awaiting, so receipts not yet confirmed use up the plan as well.
                        if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersCompareIncomeQuantityWithPlannedQuantity))
                        {
                            var criteria = CriteriaOperator.Parse($"[DocStatus] == {(int)StockDocStatus.Awaiting} && [StockDocKind] == {(int)StockDocKind.Income} && [Order.ID] = {((ProductionOrder)MainObject).ID}");
                            var collection = new XPCollection<ProductionInventoryDoc>(uow, criteria);
                            // The criteria already restrict the collection to Awaiting income
                            // documents of this order; the Where repeats the status filter on the
                            // loaded objects before their QTY is summed.
                            var summary = collection.Where(x => x.DocStatus == StockDocStatus.Awaiting).Sum(x => x.QTY);
                            // Worked example: planned 100, produced 60, awaiting 30 and 15 entered
                            // gives 100 − (60 + 15 + 30) = −5, so the receipt is refused and the
                            // message reports 100 − (60 + 30) = 10 still open. Both values are
                            // rounded to 5 decimal places.
                            var diff = Math.Round(((ProductionOrder)MainObject).QTYPlanned - (((ProductionOrder)MainObject).QTYProduced + docQTY + summary), 5);
                            if (diff < 0)
                            {
                                var errormessage = "Ilość przyjęta nie może być większa od ilości planowanej!\nPozostało {0}";
                                XtraMessageBox.Show(String.Format(errormessage, Math.Round(((ProductionOrder)MainObject).QTYPlanned - (((ProductionOrder)MainObject).QTYProduced + summary), 5)));
                                return;
                            }
                        }

                        ((ProductionOrder)MainObject).QTYToPut = docQTY;

                        try
                        {
                            // The quantity has just been stored in QTYToPut and is read back from
                            // there as the first argument of MakeIncomeStockDoc, with null and
                            // false as the other two arguments.
                            UIGlobals.UISession.StartProgress("Generowanie dokumentu...");

                            //Создаем документ прихода
                            var isOK = ((ProductionOrder)MainObject).MakeIncomeStockDoc(((ProductionOrder)MainObject).QTYToPut, null, false);
                            // A null return means no document was produced, so neither the grid
                            // refresh nor the status message happens; the progress indicator is
                            // stopped either way.
                            if (isOK != null)
                            {
                                RefreshStockDocs();

                                UIGlobals.UISession.Status("Dokument przyjęcia został wygenerowany...", true);
                            }

                            UIGlobals.UISession.StopProgress();

                        }
                        catch (ValidationError err)
                        {
                            // ValidationError carries a business message and is shown as a plain
                            // warning; any other exception is shown with its message and stack
                            // trace.
                            XtraMessageBox.Show(err.Message, "Ostrzeżenie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (System.Exception err)
                        {

                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                    #endregion
                    #region btnDelIssue
                    // Deletes the selected BOM material lines. Handles are processed from highest
                    // to lowest so that removing a line from ProductionOrderBOMs does not shift
                    // the data-source index of a line still waiting to be removed.
                    case ButtonID.DeleteIssueItem:
                        int[] selectedRowHandles4 = gvMaterials.GetSelectedRows();
                        foreach (int row in selectedRowHandles4.OrderByDescending(c => c))
                        {
                            try
                            {
                                // Negative handles are not data rows (for example group rows) and
                                // are skipped.
                                if (row < 0) continue;

                                ProductionOrderBOM bomline = ((ProductionOrder)MainObject).ProductionOrderBOMs[gvMaterials.GetDataSourceRowIndex(row)];
                                if (bomline == null)
                                    continue;

                                // A line referenced by any ProductionInventoryDoc through
                                // BOMLineID cannot be deleted. The return ends the whole command,
                                // so lines already handled earlier in this click stay removed.
                                if (DevExpress.Xpo.XPQueryExtensions.Query<ProductionInventoryDoc>(((ProductionOrder)MainObject).Session).Where(x => x.BOMLineID == bomline.ID).Any())
                                {
                                    XtraMessageBox.Show("Pozycja występuje w dokumencie magazynowym!");
                                    return;
                                }

                                ((ProductionOrder)MainObject).ProductionOrderBOMs.Remove(bomline);
                                // The line is taken out of the order's collection first, the
                                // script is told with the object still in memory, and only then is
                                // it deleted in uow; RebuildIndexMaterial runs after each single
                                // removal.
                                Script?.BomItemDeleted(bomline);
                                uow.Delete(bomline);
                                RebuildIndexMaterial();

                                // After a deletion every item on the BOM toolbar is enabled again;
                                // links whose Item is null are skipped.
                                foreach (var gItem in BarBOM.ItemLinks)
                                    if (((BarButtonItemLink)gItem).Item != null) ((BarItem)((BarButtonItemLink)gItem).Item).Enabled = (true);
                            }
                            catch (ValidationError err)
                            {
                                XtraMessageBox.Show(err.Message);
                            }
                        }
                        break;

                    #endregion
                    #region btnPickerBOM
                    // Opens the item picker for material lines and then returns focus to the
                    // materials grid.
                    case ButtonID.PickerBOM:
                        ChoiceItem(InventoryPositionType.Material);
                        gvMaterials.Focus();
                        break;
                    #endregion
                    #region btnCloseOrder
                    // Closing the order. It first warns about issue documents with a zero-price
                    // delivery line, then decides whether the separate close right is needed, then
                    // checks the destination site and non-stock real quantities, and only then
                    // calls CloseOrder.
                    case ButtonID.CloseOrder:
                        bool closeGranted = true;
                        // Each of the refusal prompts in this case clears the status bar text
                        // before returning.
                        if (productionInventoryDocsExtended.Any(x => x.DeliveryDetails.Any(y => y.Price == 0) && x.StockDocKind == StockDocKind.Issue))
                            if (XtraMessageBox.Show("W zakładce magazyn istnieją pozycje rozchodu z wartością 0. Czy chcesz kontynuować zamykanie zlecenia", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            { UIGlobals.UISession.Status(String.Empty, true); return; }

                        Session session = ((ProductionOrder)MainObject).Session;
                        // Counts this order's hm.mg documents with subtyp 76 or 77 and bufor = 0.
                        // Only when that count is zero does the OrderClosePermission right matter;
                        // if that operation is not defined, closeGranted keeps its default of true
                        // and closing is allowed.
                        string query = @"select count(*) as [COUNT] from hm.mg where subtyp in(76,77) and bufor=0 and ProductionOrderID = {0} ";
                        if (!((int)session.ExecuteScalar(String.Format(query, ((ProductionOrder)MainObject).ID)) > 0))
                        {
                            FEKOperations.GetOperation(Module.Defs.ModuleCode + "OrderClosePermission", out var operation);
                            if (operation != null)
                                FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out closeGranted, operation.Id);
                        }
                        // A denied right goes to the else branch with its own message; the site
                        // and real-quantity checks apply only when closing is allowed.
                        if (closeGranted)
                        {
                            //Проверяем обслуживаемые магазы
                            if (!ProductionSites.CheckSitePermission(((ProductionOrder)MainObject).DestSite.ID.ToString()))
                            {
                                string message;
                                message = "Nie można rozliczyć i zamknąć zlecenia. Użytkownik nie posiada prawa do magazynu \"{0}\"";
                                XtraMessageBox.Show(String.Format(message, ((ProductionOrder)MainObject).DestSite.Description));
                                return;
                            }


                            // RealValuesEmpty reports non-stock lines whose real quantity is zero;
                            // the user may still confirm and continue closing.
                            if (((ProductionOrder)MainObject).RealValuesEmpty())
                                if (XtraMessageBox.Show("Przynajmniej jedna pozycja niemagazynowa ma ilość rzeczywistą = 0. Czy na pewno chcesz kontynuować?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                { UIGlobals.UISession.Status(String.Empty, true); return; }

                            UIGlobals.UISession.StartProgress("Zamykanie zlecenia w toku ...");

                            // On failure the progress indicator is stopped before any message, and
                            // ValidationMessage is shown only when it is non-empty; on success the
                            // stock documents and control states are refreshed.
                            if (!((ProductionOrder)MainObject).CloseOrder())
                            {
                                UIGlobals.UISession.StopProgress();

                                if (!String.IsNullOrEmpty(((ProductionOrder)MainObject).ValidationMessage))
                                    XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);

                                return;
                            }

                            RefreshStockDocs();
                            SetControlsState();
                            UIGlobals.UISession.StopProgress();

                        }
                        else {
                            XtraMessageBox.Show("Nie można zamknąć zlecenia.\n\nUżytkownik nie posiada prawa do zamykania zleceń dla których nie istnieją dokumenty pobrania.");
                        }
                        break;
                    #endregion
                    #region btnScriptingWindow
                    case ButtonID.ScriptingWindow:
                        ShowScriptingWindow();
                        break;
                    #endregion
                    #region btnIssueTraceability
                    // Opens the WPF traceability view. Unlike closing, access defaults to false
                    // here, so an undefined OrderTraceability operation denies it. The view model
                    // receives RefreshStockDocs as a callback, and the view opens only for orders
                    // with Traceability set.
                    case ButtonID.IssueTraceability:
                        FEKOperations.GetOperation(Module.Defs.ModuleCode + "OrderTraceability", out var traceabilityOperation);
                        bool traceabilityGranted = false;
                        if (traceabilityOperation != null)
                            FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out traceabilityGranted, traceabilityOperation.Id);

                        if (traceabilityGranted)
                        {
                            if (((ProductionOrder)MainObject).Traceability)
                            {
                                IssueTraceabilityView traceabilityView = new IssueTraceabilityView();
                                traceabilityView.DataContext = new IssueTraceabilityViewModel((ProductionOrder)MainObject, RefreshStockDocs);
                                traceabilityView.ShowDialog();
                            }
                            else
                            {
                                XtraMessageBox.Show("Zlecenie nie korzysta z szczegółowej kontroli dostaw");
                            }
                        }
                        else
                        {
                            XtraMessageBox.Show("Brak uprawnień do operacji.");
                        }
                        break;
                    #endregion
                    #region btnCancelOrder
                    // CancelOrder reports failure through ValidationMessage, which is shown in a
                    // message box before returning; success refreshes documents and control
                    // states.
                    case ButtonID.CancelOrder:
                        if (!((ProductionOrder)MainObject).CancelOrder())
                        {
                            XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                            return;
                        }
                        else
                        {
                            RefreshStockDocs();
                            SetControlsState();
                        }
                        break;
                    #endregion
                    #region btnFinishOrder
                    // Finishing needs rights to the destination site; FinishOrder's failure
                    // message is shown only when non-empty, and success refreshes stock documents
                    // and control states.
                    case ButtonID.FinishOrder:
                        //Проверяем обслуживаемые магазы
                        if (!ProductionSites.CheckSitePermission(((ProductionOrder)MainObject).DestSite.ID.ToString()))
                        {
                            string message;
                            message = "Nie można zakończyć zlecenia. Użytkownik nie posiada prawa do magazynu \"{0}\"";
                            XtraMessageBox.Show(String.Format(message, ((ProductionOrder)MainObject).DestSite.Description));
                            return;
                        }

                        if (!((ProductionOrder)MainObject).FinishOrder())
                        {
                            if (!String.IsNullOrEmpty(((ProductionOrder)MainObject).ValidationMessage))
                                XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);

                            return;
                        }
                        RefreshStockDocs();
                        SetControlsState();
                        break;
                    #endregion
                    #region BtnPrintOrderBarcode
                    // Prints the order with the active default label of group "Zlecenie". When
                    // none exists, the built-in PrintoutOrder layout is saved into a new
                    // ProductionProductLabel named "domyślny", marked default and active, and
                    // committed, so the next print finds it by the same query.
                    case ButtonID.BtnPrintOrder:
                        {
                            PrintoutOrder form = new PrintoutOrder();
                            ProductionProductLabel labell = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Zlecenie" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                            if (labell != null)
                            {
                                // The stored File bytes hold a saved layout; loading them replaces
                                // the built-in layout of the report.
                                using (MemoryStream stream = new MemoryStream(labell.File))
                                {
                                    form.LoadLayout(stream);
                                }
                            }
                            else
                            {
                                labell = new ProductionProductLabel(uow);

                                labell.Group = "Zlecenie";
                                labell.Name = "domyślny";
                                labell.Code = "Zlecenie";

                                using (MemoryStream stream = new MemoryStream())
                                {
                                    form.SaveLayout(stream);

                                    byte[] bytesStream = stream.ToArray();

                                    labell.File = bytesStream;
                                }

                                labell.IsDefaultForSelectedGroup = true;
                                labell.Active = true;
                                uow.CommitChanges();
                            }
                            XtraReport xtraReport = form;
                            ProductionProductLabel label = labell;
                            UIPrintoutPreview printoutPreview = new UIPrintoutPreview(xtraReport, label, (ProductionOrder)MainObject, uow);
                            UIPrintoutPreview preview = printoutPreview;
                            // The preview's ID is the order number followed by "PrintoutOrder" and
                            // is set before SwitchFormInstance receives the preview.
                            preview.ID = ((ProductionOrder)MainObject).DocNumber + "PrintoutOrder";
                            UIGlobals.ManufactureMain.SwitchFormInstance(printoutPreview);
                        }
                        break;
                    #endregion
                    #region ButtonclickOrder
                    // Prints with a named order template chosen from a submenu. itemKey must be
                    // the ItemClickEventArgs of the click: the caption of the parent BarSubItem
                    // selects the label Group and the clicked item's caption selects its Code. No
                    // default is created here; a missing template is reported with both captions.
                    case ButtonID.ButtonClickOrder:
                        {
                            PrintoutOrder form = new PrintoutOrder();
                            ProductionProductLabel lbl = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();
                            if (lbl != null)
                            {
                                using (MemoryStream stream = new MemoryStream(lbl.File))
                                {
                                    form.LoadLayout(stream);
                                }

                                XtraReport xtraReport = form;
                                ProductionProductLabel productionProductLabel = lbl;
                                UIPrintoutPreview printoutPreview = new UIPrintoutPreview(xtraReport, productionProductLabel, (ProductionOrder)MainObject, uow);
                                UIPrintoutPreview preview = printoutPreview;
                                // The template caption is appended to the ID, so previews of
                                // different templates for the same order get different IDs.
                                preview.ID = ((ProductionOrder)MainObject).DocNumber + "PrintoutOrder_" + ((ItemClickEventArgs)itemKey).Item.Caption;
                                UIGlobals.ManufactureMain.SwitchFormInstance(printoutPreview);
                            }
                            else
                            {

                                UIErrorMessage eMessage = new UIErrorMessage("Szablon nie został odnaleziony w bazie", ((BarItem)(BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + '\n' + '\n' + ((ItemClickEventArgs)itemKey).Item.Caption, "Błąd", MessageBoxIcon.Error);
                                eMessage.ShowDialog();
                            }

                        }
                        break;
                    #endregion
                    #region ButtonClickReceipt
                    // Same caption-based lookup as the order template case, but for the receipt
                    // printout, with the order's Receipt as the data object.
                    case ButtonID.ButtonClickReceipt:
                        {
                            PrintoutReceipt form = new PrintoutReceipt();
                            ProductionProductLabel label = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();
                            if (label != null)
                            {
                                using (MemoryStream stream = new MemoryStream(label.File))
                                {
                                    form.LoadLayout(stream);
                                }

                                XtraReport xtraReport = form;
                                ProductionProductLabel productionProductLabel = label;
                                UIPrintoutPreview printoutPreview = new UIPrintoutPreview(xtraReport, productionProductLabel, ((ProductionOrder)MainObject).Receipt, uow);
                                UIPrintoutPreview preview = printoutPreview;
                                preview.ID = ((ProductionOrder)MainObject).DocNumber + "PrintoutReceipt_" + ((ItemClickEventArgs)itemKey).Item.Caption;
                                UIGlobals.ManufactureMain.SwitchFormInstance(printoutPreview);
                            }
                            else
                            {
                                UIErrorMessage eMessage = new UIErrorMessage("Szablon nie został odnaleziony w bazie", ((BarItem)(BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + '\n' + '\n' + ((ItemClickEventArgs)itemKey).Item.Caption, "Błąd", MessageBoxIcon.Error);
                                eMessage.ShowDialog();
                            }
                            break;
                        }
                    #endregion
                    #region btnPrintReceipt
                    // Prints the receipt with the active default label of group "Karta
                    // technologiczna", creating and committing one from the built-in
                    // PrintoutReceipt layout when none exists.
                    case ButtonID.BtnPrintReceipt:
                        {
                            PrintoutReceipt form = new PrintoutReceipt();

                            ProductionProductLabel label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Karta technologiczna" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                            if (label != null)
                            {
                                using (MemoryStream stream = new MemoryStream(label.File))
                                {
                                    form.LoadLayout(stream);
                                }
                            }
                            else
                            {
                                label = new ProductionProductLabel(uow);

                                label.Group = "Karta technologiczna";
                                label.Name = "domyślny";
                                label.Code = "Karta technologiczna";

                                using (MemoryStream stream = new MemoryStream())
                                {
                                    form.SaveLayout(stream);

                                    byte[] bytesStream = stream.ToArray();

                                    label.File = bytesStream;
                                }

                                label.IsDefaultForSelectedGroup = true;
                                label.Active = true;
                                uow.CommitChanges();
                            }
                            XtraReport xtraReport = form;
                            ProductionProductLabel productionProductLabel = label;
                            UIPrintoutPreview printoutPreview = new UIPrintoutPreview(xtraReport, productionProductLabel, ((ProductionOrder)MainObject).Receipt, uow);
                            UIPrintoutPreview preview = printoutPreview;
                            preview.ID = ((ProductionOrder)MainObject).DocNumber + "PrintoutReceipt";
                            UIGlobals.ManufactureMain.SwitchFormInstance(printoutPreview);
                        }
                        break;
                    #endregion
                    #region btnPrintBillPrep
                    // Two commands share this block: BtnPrintBillPrep uses the default "Etykieta"
                    // label and creates it when missing, while ButtonClickLabel looks the label up
                    // by submenu and item captions and stops with an error when it is missing.
                    case ButtonID.BtnPrintBillPrep:
                    case ButtonID.ButtonClickLabel:
                        {
                            PrintoutLabel form = new PrintoutLabel();

                            ProductionProductLabel label;
                            if ((ButtonID)buttonID == ButtonID.BtnPrintBillPrep)
                                label = uow.Query<ProductionProductLabel>().Where(x => x.Group == "Etykieta" && x.IsDefaultForSelectedGroup == true && x.Active == true).FirstOrDefault();
                            else
                                label = uow.Query<ProductionProductLabel>().Where(x => x.Group == ((BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption && x.Code == ((ItemClickEventArgs)itemKey).Item.Caption).FirstOrDefault();

                            if (label != null)
                            {
                                using (MemoryStream stream = new MemoryStream(label.File))
                                {
                                    form.LoadLayout(stream);
                                }
                            }
                            else
                            {
                                if ((ButtonID)buttonID == ButtonID.BtnPrintBillPrep)
                                {
                                    label = new ProductionProductLabel(uow);

                                    label.Group = "Etykieta";
                                    label.Name = "domyślny";
                                    label.Code = "Etykieta";

                                    using (MemoryStream stream = new MemoryStream())
                                    {
                                        form.SaveLayout(stream);

                                        byte[] bytesStream = stream.ToArray();

                                        label.File = bytesStream;
                                    }

                                    label.IsDefaultForSelectedGroup = true;
                                    label.Active = true;
                                    uow.CommitChanges();
                                }
                                else
                                {
                                    UIErrorMessage eMessage = new UIErrorMessage("Szablon nie został odnaleziony w bazie", ((BarItem)(BarSubItem)((ItemClickEventArgs)itemKey).Link.LinkedObject).Caption + '\n' + '\n' + ((ItemClickEventArgs)itemKey).Item.Caption, "Błąd", MessageBoxIcon.Error);
                                    eMessage.ShowDialog();
                                    // This break leaves the switch, so no preview is opened when
                                    // the named template does not exist.
                                    break;
                                }
                            }
                            // Label data holds one entry per selected delivery reservation row,
                            // each built by LabelRepixData; with no rows selected a single entry
                            // is built with a null reservation. Negative handles and rows that are
                            // not reservations are skipped, so a selection made only of such rows
                            // yields an empty list.
                            var labelData = new List<IProductLabelData>();
                            int[] selectedLabelRows = gvDeliveryNumber.GetSelectedRows();
                            if (selectedLabelRows.Length > 0)
                            {
                                // Для отмеченных строк
                                foreach (int row in selectedLabelRows)
                                {
                                    if (row < 0) continue;

                                    if (gvDeliveryNumber.GetRow(row) is ProductionDeliveryReservation deliveryReservation)
                                        labelData.Add(LabelRepixData(uow, (ProductionOrder)MainObject, this, deliveryReservation));
                                }
                            }
                            else
                            {
                                labelData.Add(LabelRepixData(uow, (ProductionOrder)MainObject, this, null));
                            }

                            UIPrintoutPreview preview = new UIPrintoutPreview(form, label, labelData, uow);
                            preview.ID = ((ProductionOrder)MainObject).DocNumber + "PrintoutOrderLabel";
                            UIGlobals.ManufactureMain.SwitchFormInstance(preview);
                        }
                        break;
                    #endregion
                    #region btnStockLinkStatus
                    // Shows the stock link status dialog modally over uow; the using block
                    // disposes it after it closes.
                    case ButtonID.BtnStockLinkStatus:
                        using (UIStockLinkStatus form = new UIStockLinkStatus(uow))
                        {
                            form.ShowDialog();
                        }
                        break;
                    #endregion
                    #region menuGotoOrder
                    // Switches to frmOrder for the child order of the focused material line,
                    // passing its ID as a string; nothing happens with no data row focused or when
                    // the line has no child order.
                    case ButtonID.MenuGotoOrder:
                        if (this.gvMaterials.FocusedRowHandle > -1)
                        {
                            ProductionOrderBOM orderLine = ((ProductionOrder)MainObject).ProductionOrderBOMs[gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle)];

                            if (orderLine != null && orderLine.ChildOrder != null)
                                UIGlobals.ManufactureMain.SwitchForm(typeof(frmOrder), new String[] { orderLine.ChildOrder.ID.ToString() }, false);
                        }
                        break;
                    #endregion
                    #region btnAddOperationOrders
                    // Adds a new job created in uow to the order's jobs and passes it to the
                    // script.
                    case ButtonID.AddOperationOrder:
                        var wc = new ProductionOrderJob(uow);
                        ((ProductionOrder)MainObject).ProductionOrderJobs.Add(wc);
                        Script?.WorkCardAdded(wc);
                        break;
                    #endregion
                    #region btnDelOperationOrders
                    // Deleting jobs. For each selected job the first started-job record pointing
                    // at it is looked up; if one exists, it and its PlannedJob are deleted and the
                    // job is removed from the collection. Any exception in that part is swallowed,
                    // and the job itself is then deleted in uow and reported to the script in
                    // every case.
                    case ButtonID.DeleteOperationOrder:
                        selectedRowHandles4 = gvJobs.GetSelectedRows();

                        foreach (int row in selectedRowHandles4)
                        {
                            ProductionOrderJob jobline = ((ProductionOrder)MainObject).ProductionOrderJobs[gvJobs.GetDataSourceRowIndex(row)];
                            if (jobline != null)
                            {
                                try
                                {
                                    ProductionOrderStartedJob workcard = uow.Query<ProductionOrderStartedJob>().Where(x => x.OrderJob.ID == jobline.ID).FirstOrDefault();
                                    if (workcard != null)
                                    {
                                        uow.Delete(workcard);
                                        uow.Delete(workcard.PlannedJob);
                                        ((ProductionOrder)MainObject).ProductionOrderJobs.Remove(jobline);
                                    }

                                }
                                catch
                                {
                                    //ignore;
                                }

                                uow.Delete(jobline);
                                Script?.WorkCardDeleted(jobline);
                            }
                        }

                        // With the ParametersFillOperationsFromJobs parameter on, UpdateOperations
                        // runs once after all selected jobs are processed.
                        if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersFillOperationsFromJobs))
                            ((ProductionOrder)MainObject).UpdateOperations();
                        break;
                    #endregion
                    #region btnAddOrderCost
                    // Adds a cost chosen from the cost dictionary. The chosen cost is fetched
                    // again by key through uow so the new line refers to an object of the form's
                    // own unit of work; price, unit and the fixed-price flag are copied from it.
                    case ButtonID.AddOrderCost:
                        try
                        {

                            UICosts costree = new UICosts();
                            costree.DictionaryMode = true;
                            costree.Text = "Koszty";
                            DialogResult dialogResult = costree.ShowDialog();

                            if (dialogResult == DialogResult.OK)
                            {
                                ProductionOrderCost newCost = new ProductionOrderCost(uow);
                                ProductionCosts unitPrice = null;
                                unitPrice = (ProductionCosts)costree.MainFormObject;
                                newCost.Cost = (ProductionCosts)uow.GetObjectByKey(typeof(ProductionCosts), unitPrice.ID);
                                newCost.UnitPrice = unitPrice.UnitPrice;
                                newCost.UoM = unitPrice.UoM;
                                newCost.FixedPrice = unitPrice.FixedPrice;
                                newCost.QTYPlanned = Decimal.Zero;

                                // A fixed-price cost starts with a real quantity of 1, any other
                                // takes the dictionary quantity; planned quantity always starts at
                                // zero and the cost date is today.
                                if (unitPrice.FixedPrice)
                                {
                                    newCost.QTYReal = (Decimal)1;
                                }
                                else
                                {
                                    newCost.QTYReal = unitPrice.QTY;
                                }
                                newCost.CostDate = DateTime.Today;
                                ((ProductionOrder)MainObject).ProductionOrderCosts.Add(newCost);
                                if (((ProductionOrder)MainObject).ProductionOrderCosts.Any())
                                    newCost.LP = ((ProductionOrder)MainObject).ProductionOrderCosts.Select(cst => cst.LP).Max();
                                else
                                    newCost.LP = 1;

                                RebuildIndexCost();
                                Script?.CostAdded(newCost);
                            }
                        }

                        catch (System.Exception err)
                        {
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        // Focus moves to the QTYReal column of the costs grid whether the dialog
                        // was confirmed, cancelled or failed.
                        gvCosts.Focus();
                        gvCosts.FocusedColumn = gvCosts.Columns["QTYReal"];
                        break;
                    #endregion
                    #region btnDelOrderCost
                    // Each selected cost line is deleted in uow, RebuildIndexCost runs, and the
                    // script is told about the deleted line.
                    case ButtonID.DeleteOrderCost:
                        selectedRowHandles4 = gvCosts.GetSelectedRows();
                        foreach (int row in selectedRowHandles4)
                        {
                            ProductionOrderCost costLine = ((ProductionOrder)MainObject).ProductionOrderCosts[gvCosts.GetDataSourceRowIndex(row)];

                            uow.Delete(costLine);
                            RebuildIndexCost();
                            Script?.CostDeleted(costLine);
                        }
                        break;
                    #endregion
                    #region btnPickerTrash
                    // Opens the item picker for trash lines and then focuses the trash grid.
                    case ButtonID.PickerTrash:
                        ChoiceItem(InventoryPositionType.Trash);
                        gvTrash.Focus();
                        break;
                    #endregion
                    #region btnDelTrash
                    // Deletes trash lines; the first line that appears in any
                    // ProductionInventoryDoc ends the command with a message, and lines handled
                    // before it stay removed.
                    case ButtonID.DeleteTrash:
                        selectedRowHandles4 = gvTrash.GetSelectedRows();
                        foreach (int row in selectedRowHandles4)
                        {

                            ProductionOrderTrash trashLine = ((ProductionOrder)MainObject).ProductionOrderTrashes[gvTrash.GetDataSourceRowIndex(row)];
                            if (trashLine != null)
                            {

                                if (trashLine.ProductionInventoryDocs.Any())
                                {
                                    XtraMessageBox.Show("Pozycja występuje w dokumencie magazynowym!");
                                    return;
                                }

                                ((ProductionOrder)MainObject).ProductionOrderTrashes.Remove(trashLine);
                                uow.Delete(trashLine);
                                RebuildIndexTrash();
                                Script?.TrashDeleted(trashLine);
                            }
                        }
                        break;
                    #endregion
                    #region btnComplCalc
                    // Fills quantities to get for materials. SETTINGS_MANAGING_BOM_TO_OPERATIONS
                    // counts as on only when it is a boxed bool that is true; then only selected
                    // material rows are used, otherwise FillMaterialsToGet works on the whole
                    // order.
                    case ButtonID.FillMaterialsToGet:
                        var bomDetailsSetting = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANAGING_BOM_TO_OPERATIONS);
                        if (bomDetailsSetting is bool && (bool)bomDetailsSetting)
                        {
                            if (gvMaterials.GetSelectedRows().Length > 0)
                            {
                                List<ProductionOrderBOM> orderLines = new List<ProductionOrderBOM>();
                                var selectedRow = gvMaterials.GetSelectedRows();

                                foreach (var row in selectedRow)
                                {
                                    // Negative handles and rows that are not ProductionOrderBOM
                                    // objects are skipped when collecting lines.
                                    if (row >= 0)
                                    {
                                        var item = gvMaterials.GetRow(row);
                                        ProductionOrderBOM currentRow = item as ProductionOrderBOM;

                                        if (currentRow != null)
                                        {
                                            orderLines.Add(currentRow);
                                        }
                                    }

                                    if (!((ProductionOrder)MainObject).FillMaterialsToGet(orderLines))
                                    {
                                        XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                                    }
                                }
                            }
                            else
                            {
                                XtraMessageBox.Show(string.Format("Nie wybrano surowców"));
                            }
                        }
                        else
                        {
                            if (!((ProductionOrder)MainObject).FillMaterialsToGet())
                            {
                                XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                            }
                        }

                        break;

                    #endregion
                    #region btnComplCalcWithCount
                    // Fills materials to get for a number of sets typed by the user. The value
                    // travels as an object through the prompt and is used only if it comes back as
                    // a decimal above zero.
                    case ButtonID.FillMaterialsToGetWithCount:
                        var QTYToPlan = Decimal.Zero;

                        object id = QTYToPlan;
                        result = Application.CommonFunctions.InputBox("Wprowadzanie ilości surowców do pobrania", "Wprowadź ilość kompletów", ref id, "###########,0.0000;");
                        if (result == DialogResult.OK)
                        {
                            if (id is decimal)
                            {
                                QTYToPlan = (decimal)id;

                                // Zero or a negative number of sets ends the command without a
                                // message.
                                if (QTYToPlan <= Decimal.Zero)
                                    return;

                                var bomDetailsSettingQty = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANAGING_BOM_TO_OPERATIONS);
                                // With the BOM-to-operations setting on, only selected rows are
                                // passed and the case returns; with it off, every BOM line of the
                                // order is passed to FillMaterialsToGetComplete.
                                if (bomDetailsSettingQty is bool && (bool)bomDetailsSettingQty)
                                {
                                    if (gvMaterials.GetSelectedRows().Length > 0)
                                    {
                                        List<ProductionOrderBOM> orderLines = new List<ProductionOrderBOM>();
                                        var selectedRow = gvMaterials.GetSelectedRows();

                                        foreach (var row in selectedRow)
                                        {
                                            if (row >= 0)
                                            {
                                                var item = gvMaterials.GetRow(row);
                                                ProductionOrderBOM currentRow = item as ProductionOrderBOM;

                                                if (currentRow != null)
                                                {
                                                    orderLines.Add(currentRow);
                                                }
                                            }
                                        }

                                        if (!((ProductionOrder)MainObject).FillMaterialsToGetComplete(QTYToPlan, orderLines))
                                        {
                                            XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                                        }
                                    }
                                    else
                                    {
                                        XtraMessageBox.Show(string.Format("Nie wybrano surowców"));
                                    }
                                    return;
                                }

                                if (!((ProductionOrder)MainObject).FillMaterialsToGetComplete(QTYToPlan, ((ProductionOrder)MainObject).ProductionOrderBOMs.ToList()))
                                {
                                    XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                                }
                            }
                        }
                        break;
                    #endregion
                    #region btnComplCalcReturn
                    // Mirror of the previous case for returns: the typed number of sets and either
                    // the selected lines or all BOM lines go to FillMaterialsToReturnComplete.
                    case ButtonID.FillMaterialsToReturn:
                        var QTYToReturn = Decimal.Zero;

                        object idr = QTYToReturn;
                        result = Application.CommonFunctions.InputBox("Wprowadzanie ilości surowców do zwrotu", "Wprowadź ilość kompletów", ref idr, "###########,0.0000;");
                        if (result == DialogResult.OK)
                        {
                            if (idr is decimal)
                            {
                                QTYToReturn = (decimal)idr;

                                if (QTYToReturn <= Decimal.Zero)
                                    return;

                                var bomDetailsSettingQty = UIGlobals.GetSystemParameters(Module.Defs.SETTINGS_MANAGING_BOM_TO_OPERATIONS);
                                if (bomDetailsSettingQty is bool && (bool)bomDetailsSettingQty)
                                {
                                    if (gvMaterials.GetSelectedRows().Length > 0)
                                    {
                                        List<ProductionOrderBOM> orderLines = new List<ProductionOrderBOM>();
                                        var selectedRow = gvMaterials.GetSelectedRows();

                                        foreach (var row in selectedRow)
                                        {
                                            if (row >= 0)
                                            {
                                                var item = gvMaterials.GetRow(row);
                                                ProductionOrderBOM currentRow = item as ProductionOrderBOM;

                                                if (currentRow != null)
                                                {
                                                    orderLines.Add(currentRow);
                                                }
                                            }
                                        }

                                        if (!((ProductionOrder)MainObject).FillMaterialsToReturnComplete(QTYToReturn, orderLines))
                                        {
                                            XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                                        }
                                    }
                                    else
                                    {
                                        XtraMessageBox.Show(string.Format("Nie wybrano surowców"));
                                    }
                                    return;
                                }

                                if (!((ProductionOrder)MainObject).FillMaterialsToReturnComplete(QTYToReturn, ((ProductionOrder)MainObject).ProductionOrderBOMs.ToList()))
                                {
                                    XtraMessageBox.Show(((ProductionOrder)MainObject).ValidationMessage);
                                }
                            }
                        }
                        break;
                    #endregion
                    #region menuSelectDeliveries
                    // Lets the user choose deliveries for the focused material line. It needs
                    // rights to the line's source site and an order not in edit mode; after the
                    // dialog the stock documents are refreshed and ObjectState is set back to
                    // Normal.
                    case ButtonID.SelectDeliveries:
                        if (this.gvMaterials.FocusedRowHandle > -1)
                        {
                            ProductionOrderBOM deliveryLine = ((ProductionOrder)MainObject).ProductionOrderBOMs[gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle)];
                            if (deliveryLine != null)
                            {
                                if (ProductionSites.CheckSitePermission(deliveryLine.SourceSite.ID.ToString()))
                                {
                                    if (ObjectState != ObjectState.Normal)
                                    {
                                        XtraMessageBox.Show("Zlecenie w trybie edycji. Zakończ edycję i spróbuj ponownie.", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }

                                    decimal qtyRequiredToGet = deliveryLine.QTYRequiredToGet;
                                    // The selection form gets the line, 1 and the line's
                                    // QTYRequiredToGet, and its deliveries list is the line's
                                    // ProductionInventoryDeliveries.
                                    frmSelectDeliveryRibbon selectDeliveryForm = new frmSelectDeliveryRibbon(deliveryLine, 1, qtyRequiredToGet, null);
                                    selectDeliveryForm.deliveries = deliveryLine.ProductionInventoryDeliveries;
                                    selectDeliveryForm.ShowDialog();
                                    RefreshStockDocs();
                                    ObjectState = ObjectState.Normal;
                                }
                                else
                                {
                                    XtraMessageBox.Show(String.Format("Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu \"{0}\"", deliveryLine.SourceSite.Description));
                                }
                            }
                        }
                        break;
                    #endregion
                    #region menuCorrectStockDoc
                    // Corrects the stock document focused in gvStockDocs. The focused row is
                    // mapped through productionInventoryDocsExtended to an ID, and that ID selects
                    // the matching ProductionInventoryDoc of the order.
                    case ButtonID.CorrectStockDoc:
                        if (gvStockDocs.FocusedRowHandle > -1)
                        {
                            ProductionInventoryDoc selectedDocument = ((ProductionOrder)MainObject).ProductionInventoryDocs.FirstOrDefault(x => x.ID == productionInventoryDocsExtended[gvStockDocs.GetDataSourceRowIndex(gvStockDocs.FocusedRowHandle)].ID);
                            if (ProductionSites.CheckSitePermission(selectedDocument.Site.ID.ToString()))
                            {
                                // A document currently locked for editing in the ERP cannot be
                                // corrected; the check uses the session's database connection and
                                // the document's StockDocID.
                                bool isLocked = ERPDocumentLockService.CheckDocumentLock(((SessionData)UIGlobals.UISession).DBConnection, "1", "33", selectedDocument.StockDocID.ToString());
                                if (isLocked)
                                {
                                    XtraMessageBox.Show("Dokument " + selectedDocument.DocNumber + " jest w trakcie edycji. Korekta dokumentu nie jest możliwa.", "Korekta", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                // Three branches follow, tested one after another, each with its
                                // own confirmation: an issue document under manual flushing gets a
                                // return, an income document that is not trash is corrected to
                                // zero, and a trash income document gets a trash correction.
                                if (((ProductionOrder)MainObject).MaterialFlushMethod == MaterialFlushMethod.Manual && selectedDocument != null && selectedDocument.StockDocKind == StockDocKind.Issue
                                    && XtraMessageBox.Show("Czy chcesz wykonać zwrot wskazanej pozycji?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // The issue-correction hook runs only after the user has
                                    // confirmed the return.
                                    if (Script?.BeforeIssueCorrectionDocumentCreation() == false)
                                        return;

                                    try
                                    {
                                        UIGlobals.UISession.StartProgress("Generowanie dokumentu");
                                        ((ProductionOrder)MainObject).MakeReturnStockDocForDelivery(selectedDocument);
                                        RefreshStockDocs();
                                        gvStockDocs.RefreshData();
                                        UIGlobals.UISession.StopProgress();
                                    }
                                    catch (ValidationError err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        XtraMessageBox.Show(String.Format("Nie można wykonać operacji: {0}{1}", Environment.NewLine, err.Message), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch (System.Exception err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                                        eMessage.ShowDialog();
                                    }
                                }

                                // For a non-trash income document the hook runs inside the try, so
                                // an exception thrown by the script is shown like any correction
                                // error.
                                if (selectedDocument != null && selectedDocument.StockDocKind == StockDocKind.Income && !selectedDocument.IsTrash
                                    && XtraMessageBox.Show("Czy chcesz skorygować do 0 wskazaną pozycję?" + Environment.NewLine + "W przypadku, gdy pozycja została częściowo wydana, skorygowana zostanie tylko ilość pozostała.", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    try
                                    {
                                        if (Script?.BeforeIncomeCorrectionDocumentCreation() == false)
                                            return;

                                        UIGlobals.UISession.StartProgress("Generowanie dokumentu");
                                        ((ProductionOrder)MainObject).MakeIncomeStockDocCorrection(selectedDocument);
                                        // The header's produced-quantity field is updated from the
                                        // order after the correction changes it.
                                        txtHeaderQTYProduced.EditValue = ((ProductionOrder)MainObject).QTYProduced;
                                        gvStockDocs.RefreshData();
                                        RefreshStockDocs();
                                        UIGlobals.UISession.StopProgress();
                                    }
                                    catch (ValidationError err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        XtraMessageBox.Show(String.Format("Nie można wykonać operacji: {0}{1}", Environment.NewLine, err.Message), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch (System.Exception err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                                        eMessage.ShowDialog();
                                    }
                                }

                                // Trash income documents go through MakeTrashDocCorrection
                                // instead, with the same hook and the same error handling.
                                if (selectedDocument != null && selectedDocument.StockDocKind == StockDocKind.Income && selectedDocument.IsTrash
                                    && XtraMessageBox.Show("Czy chcesz skorygować do 0 wskazaną pozycję?" + Environment.NewLine + "W przypadku, gdy pozycja została częściowo wydana, skorygowana zostanie tylko ilość pozostała.", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    try
                                    {
                                        if (Script?.BeforeIncomeCorrectionDocumentCreation() == false)
                                            return;

                                        UIGlobals.UISession.StartProgress("Generowanie dokumentu");
                                        ((ProductionOrder)MainObject).MakeTrashDocCorrection(selectedDocument);
                                        gvStockDocs.RefreshData();
                                        RefreshStockDocs();
                                        UIGlobals.UISession.StopProgress();
                                    }
                                    catch (ValidationError err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        XtraMessageBox.Show(String.Format("Nie można wykonać operacji: {0}{1}", Environment.NewLine, err.Message), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    catch (System.Exception err)
                                    {
                                        UIGlobals.UISession.StopProgress();
                                        UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                                        eMessage.ShowDialog();
                                    }
                                }
                            }
                            else
                            {
                                XtraMessageBox.Show(String.Format("Nie można wystawić dokumentu. Użytkownik nie posiada prawa do magazynu \"{0}\"", selectedDocument.Site.Description));
                                return;
                            }
                        }
                        break;
                    #endregion
                    #region menuCorrectDeliveryNumber
                    // Corrects the income documents of the selected delivery numbers. For each
                    // reservation the order returns the stock document IDs to correct; each is
                    // matched to a non-correction ProductionInventoryDoc with that StockDocID and
                    // corrected, and IDs without such a document are skipped.
                    case ButtonID.CorrectDeliveryNumber:
                        int[] selectedDeliveryRows = gvDeliveryNumber.GetSelectedRows();
                        if (selectedDeliveryRows.Count() > 0)
                        {
                            foreach (int row in selectedDeliveryRows)
                            {
                                ProductionDeliveryReservation reservation = gvDeliveryNumber.GetRow(row) as ProductionDeliveryReservation;
                                int reservationId = reservation.ID;
                                List<int> mgIds = ((ProductionOrder)MainObject).GetMgIdsToCorrectionByDeliveryReservationId(reservationId);
                                foreach (int idMg in mgIds)
                                {
                                    ProductionInventoryDoc incomeDocument = ((ProductionOrder)MainObject).ProductionInventoryDocs.FirstOrDefault(x => !x.IsCorrection && x.StockDocID == idMg);
                                    if (incomeDocument != null)
                                    {
                                        try
                                        {
                                            // A false from the hook returns at once, leaving later
                                            // documents uncorrected and the selection in place.
                                            if (Script?.BeforeIncomeCorrectionDocumentCreation() == false)
                                                return;

                                            UIGlobals.UISession.StartProgress("Generowanie dokumentu");
                                            ((ProductionOrder)MainObject).MakeIncomeStockDocCorrection(incomeDocument);
                                            txtHeaderQTYProduced.EditValue = ((ProductionOrder)MainObject).QTYProduced;
                                            gvStockDocs.RefreshData();
                                            RefreshStockDocs();
                                            UIGlobals.UISession.StopProgress();
                                        }
                                        catch (ValidationError err)
                                        {
                                            UIGlobals.UISession.StopProgress();
                                            XtraMessageBox.Show(String.Format("Nie można wykonać operacji: {0}{1}", Environment.NewLine, err.Message), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        catch (System.Exception err)
                                        {
                                            UIGlobals.UISession.StopProgress();
                                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                                            eMessage.ShowDialog();
                                        }
                                    }
                                }
                            }
                            // The selection is cleared only after every selected reservation has
                            // been processed.
                            gvDeliveryNumber.ClearSelection();
                        }
                        break;
                    #endregion
                    #region btnMakeIssueStockDoc
                    // Issue of materials to production. Under Auto flushing the user enters the
                    // quantity to produce, which is stored in QTYToGet; any other flush method
                    // goes straight to MakeIssueStockDoc.
                    case ButtonID.MakeIssueStockDoc:
                        if (Script?.BeforeIssueDocumentCreation() == false)
                            return;

                        if (((ProductionOrder)MainObject).MaterialFlushMethod == MaterialFlushMethod.Auto)
                        {
                            string Item = "Wydanie do produkcji z magazynu";
                            string LabelKodTextString = "Podaj ilość do wyprodukowania";
                            string FormatString = "n" + ((int)((ProductionOrder)MainObject).Receipt.QTYPrecision).ToString();
                            result = PrilaDex.Manufacturing.UI.Application.CommonFunctions.InputBox(Item, LabelKodTextString, ref docQTY, FormatString);
                            if (result != DialogResult.OK)
                            {
                                return;
                            }
                            if (docQTY <= Decimal.Zero)
                            {
                                XtraMessageBox.Show("Wprowadzana ilość musi być większa od zera!");
                                return;
                            }
                            ((ProductionOrder)MainObject).QTYToGet = docQTY;
                        }

                        UIGlobals.UISession.StartProgress("Generowanie dokumentu...");
                        try
                        {
                            //Создаем документ расхода
                            if (((ProductionOrder)MainObject).MakeIssueStockDoc())
                            {
                                ((ProductionOrder)MainObject).Session.CommitTransaction();
                                // On success the order's session transaction is committed before
                                // the grid refresh; an exception drops the session's changes
                                // instead.
                                RefreshStockDocs();

                                UIGlobals.UISession.Status("Wygenerowano dokumenty magazynowe...", true);
                                UIGlobals.UISession.StopProgress();
                            }
                        }
                        catch (ValidationError err)
                        {
                            ((ProductionOrder)MainObject).Session.DropChanges();
                            UIGlobals.UISession.StopProgress();
                            XtraMessageBox.Show(err.Message, "Ostrzeżenie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (System.Exception err)
                        {
                            ((ProductionOrder)MainObject).Session.DropChanges();
                            UIGlobals.UISession.StopProgress();
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                    #endregion
                    #region btnRefreshStockDocs
                    case ButtonID.RefreshStockDocs:
                        RefreshStockDocs();
                        break;
                    #endregion
                    #region BtnMakeTrashIncomeStockDoc
                    // Receives trash items through MakeTrashIncomeStockDoc after the trash hook
                    // allows it; the status message appears only when a document was made.
                    case ButtonID.BtnMakeTrashIncomeStockDoc:
                        try
                        {
                            if (Script?.BeforeIncomeTrashDocumentCreation() == false)
                                return;

                            UIGlobals.UISession.StartProgress("Generowanie dokumentu...");

                            //Создаем документ прихода
                            if (((ProductionOrder)MainObject).MakeTrashIncomeStockDoc())
                            {
                                RefreshStockDocs();

                                UIGlobals.UISession.Status("Dokument przyjęcia został wygenerowany...", true);
                            }

                            UIGlobals.UISession.StopProgress();

                        }
                        catch (ValidationError err)
                        {
                            XtraMessageBox.Show(err.Message, "Ostrzeżenie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (System.Exception err)
                        {
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                    #endregion
                    #region btnMakeReturnStockDoc
                    // Returns of materials. The script hook runs in its own try, so a script error
                    // is shown with the hook's name and stops the command before any document is
                    // built.
                    case ButtonID.MakeReturnStockDoc:
                        try
                        {
                            if (Script?.BeforeMakingReturns() == false)
                                return;
                        }
                        catch (System.Exception err)
                        {
                            var eMessage = new UIErrorMessage("Błąd podczas wykonywania skryptu 'BeforeMakingReturns'.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                            return;
                        }

                        UIGlobals.UISession.StartProgress("Generowanie dokumentu...");
                        try
                        {
                            if (((ProductionOrder)MainObject).MakeReturnStockDoc())
                            {
                                RefreshStockDocs();

                                UIGlobals.UISession.StopProgress();
                                UIGlobals.UISession.Status("Pomyślnie wygenerowano dokumenty magazynowe", true);
                            }
                        }
                        catch (ValidationError err)
                        {
                            UIGlobals.UISession.StopProgress();
                            XtraMessageBox.Show(err.Message, "Ostrzeżenie", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (System.Exception err)
                        {
                            UIGlobals.UISession.StopProgress();
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia zlecenia.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                    #endregion
                    #region menuPickerItemToSubstitute
                    // Replaces the focused material with a substitute. Candidates are the
                    // HM_Substitutes rows whose base item matches the line's item; exclusions come
                    // from the receipt BOM line with the same item, and the user picks one in
                    // frmSubstituteExclusions.
                    case ButtonID.MenuPickerItemToSubstitute:
                        if (this.gvMaterials.FocusedRowHandle > -1)
                        {
                            var orderLine = ((ProductionOrder)MainObject).ProductionOrderBOMs[this.gvMaterials.GetDataSourceRowIndex(this.gvMaterials.FocusedRowHandle)];

                            if (orderLine == null) break;

                            var substitutesQuery = uow.Query<HM_Substitutes>()
                                .Where(c => c.IdTwBase == orderLine.Item.HMID);

                            if (!substitutesQuery.Any())
                            {
                                XtraMessageBox.Show("Nie znaleziono zamienników towaru.");
                                break;
                            }

                            var listSubstitutes = substitutesQuery.ToList();

                            // receiptLine is the first receipt BOM line whose item has the same
                            // HMID as the focused line.
                            var receiptLine = ((ProductionOrder)MainObject).Receipt.ProductionReceiptBOMs.FirstOrDefault(c => c.Item.HMID == orderLine.Item.HMID);
                            var listExcludedItems = uow.Query<ProductionSubstituteExclusions>()
                                .Where(c => c.ReceiptBomLineId == receiptLine.ID && c.IsExcluded == false).ToList();

                            var substitutesMaterials = GetSubstitutesNotExcluded(listSubstitutes, receiptLine, listExcludedItems);

                            var substituteExclusionsForm = new PrilaDex.Manufacturing.UI.UI.frmSubstituteExclusions(listSubstitutes, orderLine, receiptLine, substitutesMaterials);

                            substituteExclusionsForm.ShowDialog();

                            if (substituteExclusionsForm.DialogResult != DialogResult.OK) break;

                            // The picked substitute is matched back by its id, and its item is
                            // loaded through uow.
                            var selectedSubstitute = listSubstitutes.FirstOrDefault(c => c.Id == substituteExclusionsForm.SelectedSubstitute.SubstituteId);

                            var substitutedItem = (ProductionInventoryItem)uow.GetObjectByKey(typeof(ProductionInventoryItem), selectedSubstitute.IdTwSubstitute, true);

                            // если добавльяемый товар уже есть в составе, говорим что уже есть такой
                            if (((ProductionOrder)MainObject).ProductionOrderBOMs.Any(c => c.Item.HMID == substitutedItem.HMID))
                            {
                                XtraMessageBox.Show("Wybrany surowiec jest już składnikiem BOM.");
                                break;
                            }

                            var suggestedQty = decimal.Zero;

                            // The suggested quantity scales what is still to issue by the
                            // substitute ratio: base 2 and substitute 3 with 10 planned and 4
                            // issued gives 3 / 2 × 6 = 9. With nothing remaining it stays zero.
                            var qtyRemain = orderLine.QTYPlanned - orderLine.QTYIssued;

                            if (qtyRemain > 0)
                            {
                                suggestedQty =
                                    (decimal)(selectedSubstitute.QuantitySubstitute / selectedSubstitute.QuantityBase) * qtyRemain;
                            }

                            // Добавляем новую строку в состав
                            var newBom = ((ProductionOrder)MainObject).AddMaterial(substitutedItem);
                            // The new line records the replaced item in Substitutes.
                            newBom.Substitutes = orderLine.Item;

                            // When nothing of the original has been issued, the user may drop it
                            // from the BOM; otherwise it stays and only notes are added.
                            if (orderLine.QTYIssued <= 0)
                            {
                                // hasScrap is true when the matching receipt line has a non-zero
                                // ScrapPercentage, and also when no receipt line matches, because
                                // a null compared with 0 is not equal.
                                bool hasScrap = ((ProductionOrder)MainObject).Receipt.ProductionReceiptBOMs
                                    .FirstOrDefault(x => x.Item.ItemCode == orderLine.Item.ItemCode)?.ScrapPercentage != 0;

                                if (hasScrap && XtraMessageBox.Show(
                                        "Wymieniany składnik w karcie technologicznej posiada przypisane straty.\nPrzeliczenie ilości planowanej dla zamiennika nie uwzględni strat, czy chcesz kontynuować?",
                                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                                    break;

                                // With FillPlannedQtyForFullyReplacedReplacements on, the
                                // substitute's planned quantity is the suggested one and its
                                // per-unit quantity is that divided by the order's planned
                                // quantity, e.g. 9 for an order of 3 gives 3.
                                if (Convert.ToBoolean(Globals.GetSystemParameters(Module.Defs.FillPlannedQtyForFullyReplacedReplacements)))
                                {
                                    newBom.QTYPlanned = suggestedQty;
                                    newBom.UnitQTY = suggestedQty / ((ProductionOrder)MainObject).QTYPlanned;

                                }

                                // The ratio note and the suggested quantity are appended to the
                                // new line's comments.
                                string message = String.Format(
                                            "Zamiennik surowca {0} w stosunku 1 [{1}] surowca : {2} [{3}] zamiennika.",
                                            orderLine.Item.ItemName,
                                            selectedSubstitute.UoMBase,
                                            selectedSubstitute.QuantitySubstitute,
                                            selectedSubstitute.UoMSubstitute);

                                var messageSuggestedQty = $"{Environment.NewLine}Ilość sugerowana do pobrania po przeliczeniu: {suggestedQty}";

                                newBom.Comments += message;
                                newBom.Comments += messageSuggestedQty;

                                // Deleting the original completes the swap; keeping it adds a note
                                // naming the substitute and, with the same parameter on, sets the
                                // substitute's planned quantity back to 0.
                                if (XtraMessageBox.Show(
                                        string.Format(
                                            "Czy chcesz usunąć surowiec: {0} z BOM?",
                                            orderLine.Item.ItemCode), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                    DialogResult.Yes)
                                    orderLine.Delete();
                                else
                                {
                                    // если не удаляем то записываем факт замены в коммент
                                    orderLine.Comments += ("Użyto zammiennika: " + newBom.Item.ItemName);

                                    if (Convert.ToBoolean(Globals.GetSystemParameters(Module.Defs.FillPlannedQtyForFullyReplacedReplacements)))
                                    {
                                        newBom.QTYPlanned = 0;
                                    }
                                }

                            }
                            else
                            {
                                // The original was partly issued: it stays with a note naming the
                                // substitute, and the new line gets the ratio note ending in a
                                // line break.
                                orderLine.Comments += ("Użyto zammiennika: " + newBom.Item.ItemName);

                                string message = String.Format(
                                            "Zamiennik surowca {0} w stosunku 1 [{1}] surowca : {2} [{3}] zamiennika.\n",
                                            orderLine.Item.ItemName,
                                            selectedSubstitute.UoMBase,
                                            selectedSubstitute.QuantitySubstitute,
                                            selectedSubstitute.UoMSubstitute);

                                var messageSuggestedQty = $"{Environment.NewLine}Ilość sugerowana do pobrania po przeliczeniu: {suggestedQty}";

                                newBom.Comments += message;
                                newBom.Comments += messageSuggestedQty;
                            }
                        }
                        break;
                    #endregion

                    #region custom commands

                    // Runs a custom API action stored in the clicked item's Tag. The context
                    // parameters are the UI session, the order and uow, followed by the focused
                    // object of the grid that matches the action's LookUpType.
                    case ButtonID.MenuItemRunCommand:
                        {
                            if (itemKey is ItemClickEventArgs && ((ItemClickEventArgs)itemKey).Item.Tag is PrilaDex.Manufacturing.Api.Action)
                            {
                                ArrayList parameters = new ArrayList();
                                parameters.Add(UIGlobals.UISession);
                                parameters.Add(MainObject);
                                parameters.Add(uow);
                                try
                                {
                                    // Each LookUpType test adds at most one object; an index error
                                    // when no row is focused ends in the catch below.
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionOrderOperation))
                                        parameters.Add(
                                            ((ProductionOrder)MainObject).ProductionOrderOperations[
                                                gvOperations.GetDataSourceRowIndex(gvOperations.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionOrderBOM))
                                        parameters.Add(
                                            ((ProductionOrder)MainObject).ProductionOrderBOMs[
                                                gvMaterials.GetDataSourceRowIndex(gvMaterials.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionOrderTrash))
                                        parameters.Add(
                                            ((ProductionOrder)MainObject).ProductionOrderTrashes[
                                                gvTrash.GetDataSourceRowIndex(gvTrash.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionOrderCost))
                                        parameters.Add(
                                            ((ProductionOrder)MainObject).ProductionOrderCosts[
                                                gvCosts.GetDataSourceRowIndex(gvCosts.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionOrderJob))
                                        parameters.Add(
                                            ((ProductionOrder)MainObject).ProductionOrderJobs[
                                                gvJobs.GetDataSourceRowIndex(gvJobs.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionInventoryDocExtended))
                                        parameters.Add(
                                            productionInventoryDocsExtended[
                                                gvStockDocs.GetDataSourceRowIndex(gvStockDocs.FocusedRowHandle)]);
                                    if (((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).LookUpType == typeof(ProductionInventoryDoc))
                                    {
                                        ProductionInventoryDocExtended gvDoc = gvStockDocs.GetRow(gvStockDocs.FocusedRowHandle) as ProductionInventoryDocExtended;
                                        var documentSelected = ((ProductionOrder)MainObject).ProductionInventoryDocs.FirstOrDefault(x => x.ID == gvDoc?.ID);

                                        parameters.Add(documentSelected);
                                    }
                                }
                                catch
                                {
                                    // After this message the action is still invoked with whatever
                                    // was collected: a new instance of ApiType made through its
                                    // first constructor with no arguments, and an ApiContext over
                                    // the parameters and Globals.BISession.
                                    XtraMessageBox.Show("Wskaż element dla wykonania operacji.");
                                }
                                ((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).Invoke(((PrilaDex.Manufacturing.Api.Action)((ItemClickEventArgs)itemKey).Item.Tag).ApiType.GetConstructors()[0].Invoke(new Object[] { }), new PrilaDex.Manufacturing.Api.ApiContext(parameters, Globals.BISession));
                            }
                        }
                        break;
                    #endregion

                    #region btnSendToCooperants
                    // Opens frmCooperants for the focused operation when the user has the
                    // OrderSendToCooperants right and a ProductionCooperantSettings row exists for
                    // that operation's Operation; the operation is indexed by the focused row
                    // handle itself.
                    case ButtonID.SendToCooperants:
                        try
                        {
                            FEKOperations.GetOperation(Module.Defs.ModuleCode + "OrderSendToCooperants", out var cooperantOrder);
                            bool granted = false;
                            if (cooperantOrder != null)
                                FOPermissions.VerifyAccess(PrilaDex.Modules.Forte.Manufacturing.Session.UserId, out granted, cooperantOrder.Id);

                            // granted defaults to false, so an undefined OrderSendToCooperants
                            // operation denies access.
                            if (granted)
                            {
                                //Jeśli mamy wybrany wiersz z Lp to mozemy kontynuować dalsze operacje
                                if (this.gvOperations.FocusedRowHandle >= 0)
                                {
                                    //Pobieramy listę operacji dla których pozwalamy wyswietlić okno kooperanta, w settings
                                    var cooperant = new XPCollection<ProductionCooperantSettings>(uow).Where(x => x.Operation.ID == ((ProductionOrder)MainObject).ProductionOrderOperations[gvOperations.FocusedRowHandle].Operation.ID).ToList();

                                    //Spradzamy czy znalezliśmy kooperanta
                                    if (cooperant.Any())
                                    {
                                        var filteredItem = (ProductionOrder)MainObject;

                                        // After the form closes, the operation's attachment
                                        // collection and the operation itself are reloaded from
                                        // the database.
                                        frmCooperants form = new frmCooperants(filteredItem, ((ProductionOrder)MainObject).ProductionOrderOperations[gvOperations.FocusedRowHandle]);
                                        form.ShowDialog();
                                        ((ProductionOrder)MainObject).ProductionOrderOperations[gvOperations.FocusedRowHandle].ProductionOrderOperationAttachmentsCollection.Reload();

                                        ((PersistentBase)((ProductionOrder)MainObject).ProductionOrderOperations[gvOperations.FocusedRowHandle]).Reload();
                                    }
                                    else
                                    {
                                        XtraMessageBox.Show("Wybrana operacja nie ma przypisanego żadnego kooperanta.", "Kooperacja", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                }
                                else
                                {
                                    XtraMessageBox.Show("Wybierz operacje którą chcesz przesłać do kooperanta.");
                                }
                            }
                            else
                            {
                                XtraMessageBox.Show("Brak uprawnień do wykonania operacji.");
                            }
                        }
                        catch (System.Exception err)
                        {
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas otwierania dokumentacji dla operacji.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                    #endregion
                    #region BtnOperationDocumentation
                    // Opens the documentation of the focused operation, again indexed by the
                    // focused row handle, only when granted is true.
                    case ButtonID.BtnOperationDocumentation:
                        try
                        {
                            if (!granted)
                            {
                                XtraMessageBox.Show("Brak uprawnień do wyświetlania załączników.");
                                break;
                            }
                            if (this.gvOperations.FocusedRowHandle >= 0)
                            {
                                string caption = "Operacje zlecenia";
                                frmDocumentation frm = new frmDocumentation(caption, ((ProductionOrder)MainObject).ProductionOrderOperations[this.gvOperations.FocusedRowHandle]);
                                frm.ShowDialog();
                            }
                            else
                            {
                                XtraMessageBox.Show("Wybierz operacja dla której chcesz przeglądać dokumentację.");
                            }

                        }
                        catch (System.Exception err)
                        {
                            UIErrorMessage eMessage = new UIErrorMessage("Błąd podczas otwierania dokumentacji dla operacji.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                            eMessage.ShowDialog();
                        }
                        break;
                        #endregion
                }
            }
            catch (System.Exception err)
            {
                // Catches any exception not handled inside a case, such as a missing selection or
                // an itemKey of an unexpected type, and shows it with its stack trace.
                PrilaDex.Manufacturing.UI.UI.UIErrorMessage eMessage = new PrilaDex.Manufacturing.UI.UI.UIErrorMessage("Nie można wykonać operacji.", err.Message + "\n\n" + err.StackTrace, "Błąd", MessageBoxIcon.Error);
                eMessage.ShowDialog();
            }
        }


        #endregion

    }
}
