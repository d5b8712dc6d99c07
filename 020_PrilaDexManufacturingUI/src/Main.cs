/*
 * Routes manufacturing navigation-menu clicks to screens. The constructor hooks the module's
 * item-click event and the shared printout event. InitializeMenu registers this instance in
 * UIGlobals and builds either the admin menu or the user menu. Navigation_ItemClick maps each menu
 * ID to a form type plus a parameter array, and every branch ends in the one SwitchForm call. IDs
 * with no matching case are offered to each loaded extension library instead of opening a built-in
 * form.
 */
using System;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.UI.UITemplates;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core.AccessModules;
using PrilaDex.Manufacturing.Api.DC.Collections;
using static PrilaDex.Manufacturing.Core.Globals;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Api.DC;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.EventObject;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Api.DC.Collections.Queries;
using PrilaDex.Manufacturing.Core.Language;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Api.DC.Collections.Operators;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.UI.UIDictionaries;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.Api.DC.ReportsProvider;
using PrilaDex.Manufacturing.Api.DC.SQLite;

namespace PrilaDex.Manufacturing.UI
{
    public class Main : UIModule
    {
        #region "Variables"

        /// <summary>
        /// Parameters for the form chosen by the latest click; rebuilt on every click, so nothing
        /// carries over from an earlier one. Most cases store string[] arrays in this object[]
        /// field, so writing a non-string element into one of those arrays throws
        /// ArrayTypeMismatchException.
        /// </summary>
        private object[] _params;

        #endregion

        public Main()
        {
            NavigationItemClick += Navigation_ItemClick;
            // UIBaseDoc.ShowAdditionalPrintout is static, so this subscription keeps the instance
            // reachable for as long as the handler stays attached.
            UIBaseDoc.ShowAdditionalPrintout += ShowPrintout;
        }

        #region "Properties and methods"

        /// <summary>
        /// Takes the host's navigation bar. It sets the module ID and the bar, publishes this
        /// instance as UIGlobals.ManufactureMain, then builds the admin menu for admins and the
        /// user menu for everyone else.
        /// </summary>
        public void InitializeMenu(ref NavBarControl navBar)
        {
            try
            {
                // An exception in any step is caught below and not rethrown, and the steps after
                // it are left undone.
                ModuleID = "MANUFACTURE";
                NavBarObject = navBar;
                UIGlobals.ManufactureMain = this;
                if ((UIGlobals.UISession).UserInfo.CurrentUserData.IsAdmin)
                    MenuAdminCreate();
                else
                    MenuUserCreate();

            }
            catch (Exception e)
            {

            }

        }
        #endregion

        #region "Events"

        /// <summary>
        /// vGroup is used only by the report cases, which pass it through as their single
        /// parameter.
        /// </summary>
        private void Navigation_ItemClick(string menuID, string vGroup)
        {
            Type frmType = null;
            // Reset to an empty array, so menu IDs that set no parameters open their form with no
            // arguments.
            _params = new object[] { };

            switch (menuID)
            {
                // list of goods receipts
                case "RECEIPT_LIST_ALL":
                    frmType = typeof(UIListReceipts);
                    // Receipt lists take the same group twice; AllGroups is used here for the list
                    // of all receipts.
                    _params = new string[] { ReceiptGroup.AllGroups.ToString(), ReceiptGroup.AllGroups.ToString() };
                    break;
                case "CARDS_OPERATIONS":
                    frmType = typeof(UIOperations);
                    break;
                case "CARDS_COSTS":
                    frmType = typeof(UICosts);
                    break;
                case "SETTINGS_SITES":
                    frmType = typeof(UISites);
                    break;
                case "PLANNING_LIST":
                    frmType = typeof(UIListPlans);
                    break;
                case "PLANNING_REPORTSPLAN":
                    frmType = typeof(frmReportsPlanning);
                    break;
                case "PLANNING_NEW":
                    frmType = typeof(frmPlanning);
                    break;
                case "PLANNING_SCHEDULE":
                    frmType = typeof(UIScheduler);
                    _params = new object[] { "0", null, null };
                    break;
                case "CARDS_ITEMS":
                    frmType = typeof(UIListItemCards);
                    _params = new object[] { "CARDS_ITEMS" };
                    break;
                case "ORDER_LIST_ALL":
                    frmType = typeof(UIListOrders);
                    // Order lists pass the status name twice, followed by a key string. For
                    // example, ORDER_LIST_OPEN gives { "Open", "Open", "MANUFACTURE_ORDERS_OPEN"
                    // }, because enum ToString returns the member name.
                    _params = new string[] {
                        ProductionOrderStatus.All.ToString(),
                        ProductionOrderStatus.All.ToString(),
                        "MANUFACTURE_ORDERS_ALL"
                    };
                    break;
                case "ORDER_LIST_OPEN":
                    frmType = typeof(UIListOrders);
                    _params = new string[] {
                        ProductionOrderStatus.Open.ToString(),
                        ProductionOrderStatus.Open.ToString(),
                        "MANUFACTURE_ORDERS_OPEN"
                    };
                    break;
                case "ORDER_LIST_INPROGRESS":
                    frmType = typeof(UIListOrders);
                    _params = new string[] {
                        ProductionOrderStatus.InProgress.ToString(),
                        ProductionOrderStatus.InProgress.ToString(),
                        "MANUFACTURE_ORDERS_INPROGRESS"
                    };
                    break;
                case "ORDER_LIST_FINISHED":
                    frmType = typeof(UIListOrders);
                    _params = new string[] {
                        ProductionOrderStatus.Finished.ToString(),
                        ProductionOrderStatus.Finished.ToString(),
                        "MANUFACTURE_ORDERS_FINISHED"
                    };
                    break;
                case "ORDER_LIST_CLOSED":
                    frmType = typeof(UIListOrders);
                    _params = new string[] {
                        ProductionOrderStatus.Closed.ToString(),
                        ProductionOrderStatus.Closed.ToString(),
                        "MANUFACTURE_ORDERS_CLOSED"
                    };
                    break;
                case "SETTINGS_PLANNINGS_TYPES":
                    frmType = typeof(UIPlanningTypes);
                    break;
                case "SETTINGS_ORDER_TYPES":
                    frmType = typeof(UIOrderTypes);
                    break;
                case "RECEIPT_NEW":
                    frmType = typeof(frmReceipt);
                    break;
                case "RECEIPT_BULK_INDEX_REPLACEMENT":
                    frmType = typeof(frmReceiptBulkIndexReplacement);
                    break;
                case "RECEIPT_LIST_PRODUCTS":
                    frmType = typeof(UIListReceipts);
                    _params = new string[] { ReceiptGroup.Products.ToString(), ReceiptGroup.Products.ToString() };
                    break;
                    
                case "RECEIPT_LIST_SEMIPRODUCTS":
                    frmType = typeof(UIListReceipts);
                    _params = new string[] { ReceiptGroup.SemiProducts.ToString(), ReceiptGroup.SemiProducts.ToString() };
                    break;
                case "SETTINGS_MACHINES":
                    frmType = typeof(UIMachines);
                    break;
                case "CARDS_TOOLS":
                    frmType = typeof(UITools);
                    break;
                case "MANUFACTURE_MM":
                    frmType = typeof(UIMM);
                    break;
                case "SETTINGS_WORKERS":
                    frmType = typeof(UIWorkers);
                    break;
                case "SETTINGS_CALENDAR_TYPES":
                    frmType = typeof(UIShowCalendarTypes);
                    break;
                case "SETTINGS_CALENDARS":
                    frmType = typeof(UIShopCalendars);
                    break;
                case "SETTINGS_CALENDAR_EXCEPTIONS":
                    frmType = typeof(UIShowCalendarExceptions);
                    break;
                case "CARDS_PRODUCTLABELS":
                    frmType = typeof(UIProductLabels);
                    break;
                
                case "CARDS_WORKERNOTES":
                    frmType = typeof(UIWorkerNotes);
                    break;
                    
                case "SETTINGS_SYSTEM":
                    // Unlike the other settings entries, the system settings form gets its own
                    // type name as its one parameter.
                    _params = new string[] { "UISettings" };
                    frmType = typeof(UISettings);
                    break;
                case "SETTINGS_DIVISIONS":
                    frmType = typeof(UIUserGroupsDict);
                    break;

                // Every report group except traceability opens the same report list form; the
                // cases differ only by the vGroup value they pass.
                case "REPORTS_MANUFACTURE_COSTS":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_ANALIZE":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_HELP":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                // Traceability opens a search form instead, but is still given vGroup.
                case "REPORTS_MANUFACTURE_TRACEABILITY":
                    frmType = typeof(frmTraceabilitySearch);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_ORDERS":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_MATERIALS":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_OWN":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "REPORTS_MANUFACTURE_SYSTEM":
                    frmType = typeof(frmReportsList);
                    _params = new string[] { vGroup };
                    break;
                case "SETTINGS_WORKCENTERS":
                    frmType = typeof(UIMachineCenters);
                    break;  
                case "SETTINGS_PLANNING":
                    frmType = typeof(frmPlanningSettings);
                    break;
                // Daily job lists and scheduled operations share UIListDailyAllocations and differ
                // only in the key string passed.
                case "DAILY_JOBS_LIST":
                    frmType = typeof(UIListDailyAllocations);
                    _params = new string[] { "MANUFACTURE_DAILY_ALLOCATION" };
                    break;
                case "SCHEDULED_JOBS_OPERATIONS":
                    frmType = typeof(UIListDailyAllocations);
                    _params = new string[] { "OPERATIONS_LIST" };
                    break;
                case "JOBS_ENTRY":
                        frmType = typeof(frmJobEntry);
                    break;
                case "CARDS_ITEM_GROUPS":
                    frmType = typeof(UIItemGroups);
                    break;
                case "SETTINGS_ATTACHMENTS":
                    frmType = typeof(frmAttachmentsSettings);
                    break;
               
                // Unrecognised IDs leave frmType null. Each extension library is asked to open its
                // own window for the ID, and SwitchForm below still runs with the null type.
                default:
                    if (UIGlobals.UISession.ExtensionsLibraries != null)
                    {
                        // Calls are late-bound through dynamic, so a library object without a
                        // matching ShowExtWindowFromMenu(string) throws RuntimeBinderException
                        // here, and the remaining libraries are skipped.
                        foreach (dynamic extLib in UIGlobals.UISession.ExtensionsLibraries)
                        {
                            extLib.ShowExtWindowFromMenu(menuID);
                        }
                    }
                    break;
            }

            // Single exit for every branch, including the extension fallback.
            SwitchForm(frmType, _params);
        }

        #endregion

    }
}
