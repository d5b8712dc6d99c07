/*
 * Event handlers of the production plan form: adding sales order lines to the plan, guarding tab
 * changes, reporting progress, and reacting to plan type changes, saves and state changes. Adding
 * orders first builds a filter from the plan's demands and from each line's remaining quantity,
 * read from the sales order view. It then shows a selection list with that filter and passes each
 * chosen line to MainObject.AddProduct. The tab-change pair shares the global progress indicator:
 * SelectedPageChanging starts it and SelectedPageChanged stops it, and FrmPlanning_OnProgressStep
 * writes step counts into the same indicator.
 */
using DevExpress.Charts;
using DevExpress.XtraCharts;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Interface;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UI.Formatting;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.UI.UITemplates.Main;
using PrilaDex.Manufacturing.UIBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using PrilaDex.Manufacturing.Core.Administration;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Repositories;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UIBase.Functional;
using Symfonia.Common.Defs;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.UI.Export;
using PrilaDex.Common.Platform.Scripting.Base;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmPlanning : UIBaseDoc
    {
        #region FormMethods

        public void BtnAddOrders_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A plan type is required before any order can be added; without one the handler shows
            // an error and opens no list.
            if (MainObject.PlanType == null)
            {
                XtraMessageBox.Show("Nieokreślony typ planu.", "Stop", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UIListSalesOrders UIDocumentLine = new UIListSalesOrders("", "MANUFACTURE_SALESORDERS");
            //Pobranie zamówień, dla których ilość wskazana w istniejącym planie dopełnia zamówienie
            string ordersCondition = string.Empty;
            // Any exception in this block is swallowed, and the exclusion list keeps whatever had
            // been built, which is empty unless the final loop had started.
            try
            {
                // Maps each sales order line already in the plan to the summed quantity of its
                // demands whose ID is 0; GroupBy yields each key once, so Add never meets a
                // duplicate key.
                var subQuery = new Dictionary<int?, decimal>();
                //złączenie zapotrzebowań w pozycję Produkcyjnego oraz grupowanie i sumowanie zapotrzebowań
                MainObject.ProductionPlanDemands.GroupBy(c => c.SalesOrderLine).ToList().ForEach(r =>
                {
                    // Demands not tied to an order line play no part in the filter.
                    if (!r.Key.HasValue)
                        return;
                    var planeQty = r.Where(c => c.ID == 0)
                    .Sum(c => c.QTYRequired);
                    subQuery.Add(r.Key, planeQty);
                });
                Dictionary<int, decimal> dictionaryOrderPosition = new Dictionary<int, decimal>();
                foreach (int? item in subQuery.Keys)
                {
                    if (!item.HasValue)
                        continue;
                    // Reads ordered minus reserved quantity for the line from the sales order
                    // view; the first value of the first row is taken, so the view must return a
                    // row for that line.
                    var result = ((Session)uow).ExecuteQuery($@"select (QTYOrdered - QTYReserved) from MF.vMFListSalesOrders{(string.Format($" where SalesOrderLineID = {item.Value}"))}");
                    var qty = (decimal)((object[])result.ResultSet[0].Rows[0].Values)[0];
                    // For a newly created plan the view quantity is used as is; otherwise the
                    // demand total is subtracted, e.g. ordered 10, reserved 4 and demands 6 give
                    // 0.
                    if (ObjectState == ObjectState.Created)
                    {
                        dictionaryOrderPosition.Add(item.Value, qty);
                    }
                    else
                    {
                        dictionaryOrderPosition.Add(item.Value, qty - subQuery[item.Value]);
                    }
                }
                UIDocumentLine.Condition = "";
                foreach (var qtyRemain in dictionaryOrderPosition)
                {
                    // Lines with nothing left (zero or less) join a comma-separated ID list such
                    // as "12,15", which the list condition then excludes.
                    if (qtyRemain.Value <= 0)
                    {
                        if (ordersCondition != string.Empty)
                        {
                            ordersCondition += ",";
                        }
                        ordersCondition += qtyRemain.Key.ToString();
                    }
                }
            }
            catch
            {
            }
            //jeżeli stworzono warunek to pobieramy tylko zamówienia o naleznych Id
            if (!string.IsNullOrEmpty(ordersCondition))
                UIDocumentLine.Condition = $"not (SalesOrderLineID In ({ordersCondition}))";

            //dodanie warunku na typ zamówienia wskazany z typu planu zadanego na formatkę
            try
            {
                if (MainObject.PlanType != null)
                {
                    if (!string.IsNullOrEmpty(MainObject.PlanType.SalesOrderType))
                    {
                        // Single quotes are doubled so the order type stays one SQL string
                        // literal; the condition is appended to the exclusion or used on its own.
                        string salesOrderType = MainObject.PlanType.SalesOrderType.Replace("'", "''");
                        if (!string.IsNullOrEmpty(ordersCondition))
                        {
                            UIDocumentLine.Condition += $"and OrderType ='{salesOrderType}'";
                        }
                        else
                        {
                            UIDocumentLine.Condition = $"OrderType ='{salesOrderType}'";
                        }
                    }
                }
            }
            catch
            {
            }
            UIDocumentLine.Text = "Lista pozycji zamówień";
            UIDocumentLine.DictionaryMode = true;
            if (UIDocumentLine.ShowDialog() == DialogResult.OK)
            {
                UIGlobals.UISession.StartProgress("Pobieranie zamówień...");
                // Grids and the product tree are frozen and disabled while products are added one
                // by one, and released after the loop.
                FreezeGrids();
                treeListProducts.BeginUpdate();
                treeListProducts.Enabled = false;
                //Pobranie danych zamówień sprzedaży
                for (int i = 0; i < UIDocumentLine.gvList.SelectedRowsCount; i++)
                {
                    // Selected handles are view rows, so they are mapped to data source indexes
                    // before the underlying XPO row object is read.
                    int rowIdx = UIDocumentLine.gvList.GetDataSourceRowIndex(UIDocumentLine.gvList.GetSelectedRows()[i]);
                    DevExpress.Xpo.Metadata.XPDataTableObject rowobject = (DevExpress.Xpo.Metadata.XPDataTableObject)UIDocumentLine.List.BaseCollectionSource.BaseIndexer(rowIdx);
                    //Pobranie produktu dodawanego do planu
                    var product = (ProductionInventoryItem)uow.GetObjectByKey(typeof(ProductionInventoryItem), rowobject.GetMemberValue("ItemID"));
                    // Rows whose ItemID does not resolve to a production item are skipped without
                    // a message.
                    if (product == null)
                    {
                        continue;
                    }
                    try
                    {
                        //Dodajemy tylko te produkty które maja zdefiniownaą strukture
                        if (product.Receipts.Count != 0)
                        {
                            //Ilosc przeniesiona z zamówienia do struktury
                            var demandToStructure = MainObject.ProductionPlanDemands.Where(
                                c => c.SalesOrderLine == (int?)rowobject.GetMemberValue("SalesOrderLineID")
                                && c.ID == 0)
                                .Sum(c => c.QTYRequired);
                            // Quantity still to plan is ordered minus reserved plus reserved from
                            // production, minus demands with ID 0 already on this line; e.g. 10 -
                            // 3 + 1 - 2 = 6, and a negative result is clamped to 0.
                            var qty = ((decimal)rowobject.GetMemberValue("QTYOrdered") - (decimal)rowobject.GetMemberValue("QTYReserved") + (decimal)rowobject.GetMemberValue("QTYReservedFromProd")) - demandToStructure;
                            if (qty < 0)
                                qty = 0;
                            UIGlobals.UISession.UpdateProgress($"Pozycja {i + 1}/{UIDocumentLine.gvList.SelectedRowsCount}");

                            // With several receipts the product's default receipt is used if set,
                            // otherwise null is passed; a single receipt is used directly, and
                            // products with no receipt are never added.
                            if (product.Receipts.Count > 1)
                            {
                                ProductionReceipt receipt = null;
                                if (product.DefaultReceipt.HasValue)
                                    receipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), product.DefaultReceipt);
                                MainObject.AddProduct(product, receipt, qty, (int?)rowobject.GetMemberValue("SalesOrderLineID"), (string)rowobject.GetMemberValue("OrderNumber"), (DateTime)rowobject.GetMemberValue("OrderDate"), (DateTime)rowobject.GetMemberValue("DueDate"), PlanningDemandType.Order, null);
                            }
                            else
                            {
                                MainObject.AddProduct(product, product.Receipts[0], qty, (int?)rowobject.GetMemberValue("SalesOrderLineID"), (string)rowobject.GetMemberValue("OrderNumber"), (DateTime)rowobject.GetMemberValue("OrderDate"), (DateTime)rowobject.GetMemberValue("DueDate"), PlanningDemandType.Order, null);
                            }
                        }
                    }
                    catch (ValidationError ex)
                    {
                        // Validation errors show only their message, while other exceptions show
                        // message and stack trace; both end only the current row, so the loop
                        // moves on to the next selection.
                        XtraMessageBox.Show(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        UIErrorMessage formErrorMessage = new UIErrorMessage("Błąd podczas obsługi zdarzenia planu.",
                                                                             $"{ex.Message}\n\n{ex.StackTrace}",
                                                                             "Błąd",
                                                                             MessageBoxIcon.Error);
                        formErrorMessage.ShowDialog();
                    }
                }

                UnFreezeGrids();
                treeListProducts.EndUpdate();
                treeListProducts.Enabled = true;

                UIGlobals.UISession.StopProgress();
            }
            // The dialog is disposed whether it was confirmed or cancelled.
            UIDocumentLine.Dispose();
        }

        /// <summary>
        /// Zdarzenie podczas zmiany strony
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TabbedControlGroupAllGrids_SelectedPageChanging(object sender, LayoutTabPageChangingEventArgs e)
        {
            //blokowanie przejścia na szczegóły gdy struktura nie jest przeliczona
            if (e.Page.Name == "layoutControlGroupDetails" && !MainObject.IsStructureCalculated)
            {
                // Cancelling returns before the progress starts, so no indicator is left waiting
                // for SelectedPageChanged to stop it.
                XtraMessageBox.Show("Proszę najpierw przeliczyć strukturę!");
                e.Cancel = true;
                return;
            }
            if (e.Page.Name == "layoutControlGroupDetails")
            {
                if (treeListProducts.Nodes != null && treeListProducts.Nodes.Count > 0)
                {
                    // Focuses the first visible product node so the details page opens with a
                    // product selected.
                    var focusedNode = treeListProducts.GetNodeByVisibleIndex(0);
                    treeListProducts.SetFocusedNode(focusedNode);
                }
            }
            // Started here and stopped in TabbedControlGroupAllGrids_SelectedPageChanged, so the
            // indicator spans the page switch.
            UIGlobals.UISession.StartProgress("Proszę czekać...");

        }

        /// <summary>
        /// Aktualizacja informacji o postępie operacji
        /// </summary>
        /// <param name="i"></param>
        /// <param name="total"></param>
        public void FrmPlanning_OnProgressStep(int i, int total)
        {
            // Shown as "Pozycja i z total", e.g. step 3 of 20 reads "Pozycja 3 z 20".
            UIGlobals.UISession.UpdateProgress($"Pozycja {i} z {total}");
        }

        /// <summary>
        /// Zdarzenie wywołane po zmianie kontrolki ze wskazaniem typu planu
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="oldValue"></param>
        public void FrmPlanning_OnPlanTypeChanged(object newValue, object oldValue)
        {
            if (newValue != null)
            {
                // Button visibility depends only on NoItemExpand, so switching between types with
                // the same flag does nothing; a null new value also does nothing.
                if (oldValue != null
                    && ((ProductionPlanType)newValue).NoItemExpand == ((ProductionPlanType)oldValue).NoItemExpand)
                    return;
                HideStructureButtons(((ProductionPlanType)newValue).NoItemExpand);
            }
        }

        /// <summary>
        /// Zdarzenie Formatki wywołane w przypadku zapisu
        /// </summary>
        public void FrmPlanning_OnAfterDocSave()
        {
            //Gdy zapis został dokonany i nie jest to nowy obiekt
            if (!string.IsNullOrEmpty(MainObject.DocNumber))
            {
                //nie wolno zmienic typu planu bo nie funkcjonuje "Odwoalnie" przeliczania planu
                cmbTypeID.Properties.ReadOnly = true;
                // Stores the saved object's key as the form's ID string.
                ID = MainObject.ID.ToString();
            }
        }

        /// <summary>
        /// On every state change, re-enables the structure calculation button on ToolbarMG, the
        /// whole ToolbarAD bar if it exists, and the help button on that bar.
        /// </summary>
        public void FrmPlanning_OnStateChange(ObjectState state)
        {
            BarMenuManager.MenuButonEnable(BarManagerDoc, "ToolbarMG", $"{ButtonID.CalculateProductionStructure}", true);
            Bar bar = BarManagerDoc.Bars["ToolbarAD"];
            if (bar != null)
            {
                BarMenuManager.MenuBarEnable(bar, true);
            }
            BarMenuManager.MenuButonEnable(BarManagerDoc, "ToolbarAD", $"{ButtonID.ShowHelp}", true);
        }

        public void TabbedControlGroupAllGrids_SelectedPageChanged(object sender, LayoutTabPageChangedEventArgs e)
        {
            UIGlobals.UISession.StopProgress();
        }
        #endregion FormMethods

        /// <summary>
        /// Releases designer components only when disposing from code, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
