/*
 * Builds the ribbon page of a production order list for three list kinds: open, finished and
 * closed orders. Each public method takes the window's RibbonControl, asks BarMenuManager for
 * named groups, fills them with buttons identified by ButtonID values and attaches the groups to
 * one new page. Buttons tied to a right get an access level from HelperPermissions for the current
 * Session.UserId. The order print submenu is filled from active ProductionProductLabel records.
 * API action buttons are added only when the WindowControls licence and permission both pass. The
 * methods keep no shared state, so each call builds a fresh page.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.MessageDialogs;
using PrilaDex.Modules.Forte.Manufacturing;
using Session = PrilaDex.Modules.Forte.Manufacturing.Session;
using Action = PrilaDex.Manufacturing.Api.Action;
using PrilaDex.Manufacturing.UI.Application;

namespace PrilaDex.Manufacturing.UI.Navigation.Order
{
    /// <summary>
    /// Holds no fields, so the same ribbon can be built again for any window by calling one of its
    /// methods with that window's RibbonControl.
    /// </summary>
    public static class OrderListMenu
    {
        /// <summary>
        /// Builds the page for the open order list; isDictionary is true when the list is shown as
        /// a picker, which adds the Commit and Escape buttons.
        /// </summary>
        public static void MenuListOrderInitialize(RibbonControl ribbonControl, bool isDictionary = false)
        {
            // With no ribbon the method does nothing, so callers need not check a form that has no
            // ribbon.
            if (ribbonControl == null)
                return;

            // The page is only attached to the ribbon at the end, after all of its groups are
            // added.
            var myPage = new RibbonPage("Ustawienia");

            var myGroup = (RibbonPageGroup) BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Odśwież", ButtonID.Refresh);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Dane", ButtonID.DataSource);
            // The permission result for "OrderVoid" is passed on as the button's access level, so
            // rights are read once when the menu is built, not on each click.
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Anuluj zlecenia", ButtonID.Delete, 
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "OrderVoid"));
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Zmiana parametrów", ButtonID.Edit,
                headerText: "Operacje",
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "BulkProductionOrdersParametersEdit"));
            // Creates the "Pozycje" submenu; it is passed below as parent so "Karty pracy" appears
            // inside it rather than directly in the group.
            var sub = (BarSubItem) BarMenuManager.MenuRibbonSubItemCreate(ref myGroup, ButtonID.ItemList, "Pozycje", -1);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Karty pracy", ButtonID.WorkSheetGrid, parent: sub,
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "ProductionOrdersWorksheets"));
            // In picker mode the window also needs a way to return a chosen order or leave without
            // one.
            if (isDictionary)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wybierz", ButtonID.Commit, false);
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Powrót", ButtonID.Escape, false, false);
            }

            myPage.Groups.Add(myGroup);

            // The same variable is reused for each next group; every group is added to the page
            // before the variable is replaced.
            myGroup = (RibbonPageGroup) BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true);

            // Created before the try block, so the list print button stays even if loading the
            // order print labels fails.
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wydruk listy", ButtonID.Print);
            // Any error while reading labels is swallowed; the submenu then keeps whatever buttons
            // were made before the failure, possibly none.
            try
            {
                
                var printsubItem = (BarSubItem) BarMenuManager.MenuRibbonSubItemCreate(ref myGroup,  ButtonID.PrintOrder, "Drukuj zlecenie", -1);

                // Only labels in group 'Zlecenie' that are marked active become print choices.
                CriteriaOperator filter = CriteriaOperator.Parse("[Group] = 'Zlecenie' AND [Active] = 1");
                // The collection reads from the system database session, not from the session that
                // holds the orders.
                var collection = new XPCollection<ProductionProductLabel>(Application.CommonFunctions.UISession.DBSystemSession, filter);
                foreach (var positionTitle in collection)
                {
                    // Every label button shares ButtonID.PrintOrder; the label's Code used as
                    // caption is what tells them apart.
                    BarMenuManager.MenuRibbonButtonCreate(ref myGroup, positionTitle.Code, ButtonID.PrintOrder, parent: printsubItem);
                }
            }
            catch
            {
                // ignored
            }

            myPage.Groups.Add(myGroup);

            // ToolbarAD is added to the page without adding any button here.
            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false);
            myPage.Groups.Add(myGroup);
            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false);
            // ToolbarFI gets only the "Opcje: " caption from this method.
            BarMenuManager.MenuRibbonStaticTextCreate(myGroup, "Opcje: ");
            myPage.Groups.Add(myGroup);
           
            // Errors from the licence check, permission check or API lookup are swallowed, so the
            // page is still added below without API buttons.
            try
            {
                // The permission key is built by joining the module code with "API_" and
                // "WindowControls"; both this check and the licence must pass.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_" + "WindowControls"))
                {
                    // Each API registered for ProductionOrder can supply several actions.
                    var apiList = ApiCollection.GetApi(typeof(ProductionOrder));
                    foreach (var item in apiList)
                    {
                        var actions = item.GetActions();
                        foreach (var action in actions)
                        {
                            // Actions flagged disabled or hidden get no button.
                            if (action.IsDisableOrHidden)
                            {
                                continue;
                            }
                            // Only actions whose Mode includes the Single flag get a button in
                            // this list.
                            if (action.Mode.HasFlag(ApiActionMode.Single))
                            {
                                // LookUpType is set on the action object itself before it is
                                // handed to the button.
                                action.LookUpType = typeof(ProductionOrder);
                                myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI", true);
                                BarMenuManager.MenuRibbonButtonCreateApi(ref myGroup,
                                    action.Target.HasFlag(ApiActionTarget.Toolbar) ? action.Name : string.Empty,
                                    ButtonID.ApiElementInvoker, false, api: action, lookUpType: action.LookUpType);
                                // Runs once per button created, so the API group is added to the
                                // page again for each one.
                                myPage.Groups.Add(myGroup);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // The page becomes visible on the ribbon only now, after all groups are built.
            ribbonControl.Pages.Add(myPage);
        }

        /// <summary>
        /// Builds the page for the finished order list, with the same print, option and API groups
        /// as the open list.
        /// </summary>
        public static void MenuListFinishedOrdersInitialize(RibbonControl ribbonControl, bool isDictionary = false)
        {
            if (ribbonControl == null)
                return;

            var myPage = new RibbonPage("Ustawienia");

            var myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Odśwież", ButtonID.Refresh);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Dane", ButtonID.DataSource);
            // The close button is left out in picker mode, so an order cannot be closed from a
            // selection dialog.
            if(!isDictionary)
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Rozlicz i zamknij zlecenie", ButtonID.ProductionOrderClose, headerText: "Zamknięcie zlecenia", 
                    hintText: "Przycisk powoduje zmianę statusu zlecenia na zakończone. Po tej operacji wszelkie zmiany staną się niemożliwe. W zależności od ustawień mogą nastąpić też przeliczenia wartości oddanych wyrobów.", text: "Zamknij");
            if (isDictionary)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wybierz", ButtonID.Commit, false);
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Powrót", ButtonID.Escape, false, false);
            }

            // Unlike the open list, there is no void button, and the Edit button follows the
            // picker buttons.
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Zmiana parametrów", ButtonID.Edit,
                headerText: "Operacje",
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "BulkProductionOrdersParametersEdit"));
            var sub = (BarSubItem)BarMenuManager.MenuRibbonSubItemCreate(ref myGroup, ButtonID.ItemList, "Pozycje", -1);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Karty pracy", ButtonID.WorkSheetGrid, parent: sub,
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "ProductionOrdersWorksheets"));

            myPage.Groups.Add(myGroup);

            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR", true);

            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wydruk listy", ButtonID.Print);
            // Same handling as the open list: a failing label query leaves the print submenu with
            // whatever buttons were made before it failed.
            try
            {
                var printsubItem = (BarSubItem)BarMenuManager.MenuRibbonSubItemCreate(ref myGroup, ButtonID.PrintOrder, "Drukuj zlecenie", -1);

                CriteriaOperator filter = CriteriaOperator.Parse("[Group] = 'Zlecenie' AND [Active] = 1");
                var collection = new XPCollection<ProductionProductLabel>(Application.CommonFunctions.UISession.DBSystemSession, filter);
                foreach (var positionTitle in collection)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref myGroup, positionTitle.Code, ButtonID.PrintOrder, parent: printsubItem);
                }
            }
            catch
            {
                // ignored
            }

            myPage.Groups.Add(myGroup);

            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false);
            myPage.Groups.Add(myGroup);

            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false);
            BarMenuManager.MenuRibbonStaticTextCreate(myGroup, "Opcje: ");
            myPage.Groups.Add(myGroup);
            
            try
            {
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_" + "WindowControls"))
                {
                    var apiList = ApiCollection.GetApi(typeof(ProductionOrder));
                    foreach (var item in apiList)
                    {
                        var actions = item.GetActions();
                        foreach (var action in actions)
                        {
                            if (action.IsDisableOrHidden)
                            {
                                continue;
                            }
                            // LookUpType is set and the API group is fetched before the mode
                            // check, so this also happens for actions that end up with no button.
                            action.LookUpType = typeof(ProductionOrder);
                            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI", true);
                            // Actions without the Single flag are skipped here, so only
                            // single-mode actions get buttons, as in the open list.
                            if (!action.Mode.HasFlag(ApiActionMode.Single)) continue;
                            BarMenuManager.MenuRibbonButtonCreateApi(ref myGroup,
                                action.Target.HasFlag(ApiActionTarget.Toolbar) ? action.Name : string.Empty,
                                ButtonID.ApiElementInvoker, false, api: action, lookUpType: action.LookUpType);
                            // The API group is added to the page once for each created button.
                            myPage.Groups.Add(myGroup);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // The page is attached last, as in the open list.
            ribbonControl.Pages.Add(myPage);

        }

        /// <summary>
        /// Builds the page for the closed order list; it puts the list and print buttons into
        /// ToolbarMG instead of using a separate ToolbarPR group.
        /// </summary>
        public static void MenuListClosedOrdersInitialize(RibbonControl ribbonControl, bool isDictionary = false)
        {
            if (ribbonControl == null)
                return;

            var myPage = new RibbonPage("Ustawienia");
            // Here the page is attached to the ribbon first and the groups are added to it
            // afterwards, so the method has no final Pages.Add.
            ribbonControl.Pages.Add(myPage);

            var myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG", true);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Odśwież", ButtonID.Refresh);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Dane", ButtonID.DataSource);
            // The continuation button is left out in picker mode.
            if (!isDictionary)
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Kontynuuj zlecenie", ButtonID.OrderContinuation, headerText: "Kontynuowanie zlecenia",
                    hintText: "Przycisk uruchamia funkcję generowania zlecenia na ilości niezrealizowane zgodnie z aktualną technologią", text: "Kontynuuj zlecenie");

            if (isDictionary)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wybierz", ButtonID.Commit, false);
                BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Powrót", ButtonID.Escape, false, false);
            }
            var sub = (BarSubItem)BarMenuManager.MenuRibbonSubItemCreate(ref myGroup, ButtonID.ItemList, "Pozycje", -1);
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Karty pracy", ButtonID.WorkSheetGrid, parent: sub,
                accessLevel: HelperPermissions.CheckPermission(Session.UserId, "ProductionOrdersWorksheets"));
            // The list print button and the order print submenu share ToolbarMG with the other
            // buttons of this page.
            BarMenuManager.MenuRibbonButtonCreate(ref myGroup, "Wydruk listy", ButtonID.Print);
            // Label loading errors are swallowed; buttons already in ToolbarMG stay in place.
            try
            {
                var printsubItem = (BarSubItem)BarMenuManager.MenuRibbonSubItemCreate(ref myGroup, ButtonID.PrintOrder, "Drukuj zlecenie", -1);

                CriteriaOperator filter = CriteriaOperator.Parse("[Group] = 'Zlecenie' AND [Active] = 1");
                var collection = new XPCollection<ProductionProductLabel>(Application.CommonFunctions.UISession.DBSystemSession, filter);
                foreach (var positionTitle in collection)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref myGroup, positionTitle.Code, ButtonID.PrintOrder, parent: printsubItem);
                }
            }
            catch
            {
                // ignored
            }

            // ToolbarMG is added to the page only after its print submenu is filled.
            myPage.Groups.Add(myGroup);

            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false);

            myPage.Groups.Add(myGroup);

            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false);
            BarMenuManager.MenuRibbonStaticTextCreate(myGroup, "Opcje: ");
            myPage.Groups.Add(myGroup);

            // Errors here are swallowed; the page is already on the ribbon, so it keeps every
            // group added before the error.
            try
            {
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, Module.Defs.ModuleCode + "API_" + "WindowControls"))
                {
                    var apiList = ApiCollection.GetApi(typeof(ProductionOrder));
                    foreach (var item in apiList)
                    {
                        var actions = item.GetActions();
                        foreach (var action in actions)
                        {
                            if (action.IsDisableOrHidden)
                            {
                                continue;
                            }
                            // LookUpType is set for each visible action, even for those skipped
                            // below.
                            action.LookUpType = typeof(ProductionOrder);
                            myGroup = (RibbonPageGroup)BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI", true);
                            // Unlike the two other methods, actions that include the Single flag
                            // are skipped here, so only actions without it get buttons.
                            if (action.Mode.HasFlag(ApiActionMode.Single)) continue;
                            BarMenuManager.MenuRibbonButtonCreateApi(ref myGroup,
                                action.Target.HasFlag(ApiActionTarget.Toolbar) ? action.Name : string.Empty,
                                ButtonID.ApiElementInvoker, false, api: action, lookUpType: action.LookUpType);
                            // The API group is added to the page once for each created button.
                            myPage.Groups.Add(myGroup);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

        }
    }
}
