/*
 * Builds the DevExpress toolbars for a production order window and its detail tabs. Fixed buttons
 * are added through BarMenuManager, and extra buttons for API actions are added when the licence
 * and permission allow it. MenuOrderInitialize fills the main manager with a document bar (edit,
 * save, undo, status and print submenus, gallery), a warehouse-operations bar, and a bar that
 * receives API actions in Menu mode. Each of the six detail initializers fills one named bar with
 * its own buttons, appends API actions in Detail mode for its entity type, and returns the manager
 * variable. In every method the API step runs last, and any exception inside it is caught and
 * dropped, so the fixed buttons added earlier stay in place.
 */
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;
using x = PrilaDex.Manufacturing.Module;
using Action = PrilaDex.Manufacturing.Api.Action;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.UI.Navigation.Order
{
    /// <summary>
    /// Has no fields, so no state is kept between calls. Every method works on the BarManager
    /// passed in, plus the static Licence and Session values it reads.
    /// </summary>
    public static class OrderMenu
    {
        /// <summary>
        /// Initialize menu
        /// </summary>
        public static void MenuOrderInitialize(BarManager mnuManager, string sourceForm, bool traceability)
        {
            // Only this initializer guards against a null manager; with null it returns before any
            // bar is requested, so nothing is built.
            if (mnuManager == null) return;
            // One variable is reused for three submenus in turn: status change, print, and later
            // warehouse operations. Each visibility check below applies to whichever submenu it
            // holds at that moment.
            BarSubItem subItem = null;
            // The "as Bar" cast yields null if GetBar returns something other than a Bar. The
            // three bars in this method are requested with 0, 1 and 2 as the second argument.
            Bar bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarMG", 0, 0, true, BarDockStyle.Top, true) as Bar;
            // Makes the document toolbar take the whole row instead of sharing it with the bars
            // added after it.
            bar.OptionsBar.UseWholeRow = true;
            
            // Edit, Save and Undo are placed directly on the bar (parent null). Edit differs from
            // the other two by passing kindInsert false and a caption text.
            BarMenuManager.MenuButtonCreate(ref bar, "Edytuj", ButtonID.buttonOperationEdit, kindFind: true, kindInsert: false, kindSave: false, parent:null, "", kindNew: false, kindSeparator: false, text: "Edycja danych", imageId: ButtonID.buttonOperationEdit, description: "Przycisk edycji", additionalDescription: "Naciśnięcie tego przycisku powoduje przejście w tryb edycji zlecenia", code: "Edycja");
            BarMenuManager.MenuButtonCreate(ref bar, "Zapisz", ButtonID.buttonOperationSave, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.buttonOperationSave, description: "Przycisk zapisu", additionalDescription: "Naciśnięcie tego przycisku powoduje natychmiastowy zapis dokumentu. Wyjście z okna bez zapisu spowoduje utratę danych!", code:"Zapisz");
            BarMenuManager.MenuButtonCreate(ref bar, "Anuluj", ButtonID.buttonOperationUndo, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.buttonOperationUndo, description: "Przycisk anulowania zmian", additionalDescription: "Naciśnięcie przycisku spowoduje wycofanie wprowadzonych zmian do ostatnio zapisanej wersji", code: "Anuluj");

            // Menu zmiany statusu
            subItem = BarMenuManager.MenuSubItemCreate(ref bar, ButtonID.StatusChange, "Zmień status") as BarSubItem;

            //Anulowanie zlecenia
            BarMenuManager.MenuButtonCreate(ref bar, "Anuluj zlecenie", buttonID: ButtonID.buttonOrderCancel, kindFind: true, kindInsert: true, kindSave: false, parent: subItem, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.buttonOrderCancel, description: "Unieważnienie zlecenia", additionalDescription: "Przycisk powoduje unieważnienie zlecenia - od tego momentu staje się ono nieedytowalne, jak również znika ono z wszystkich zestawień", code: "");
            BarMenuManager.MenuButtonCreate(ref bar, "Ustaw jako zakończone", buttonID: ButtonID.buttonOrderStop, kindFind: true, kindInsert: true, kindSave: false, parent: subItem, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.buttonOrderStop, description: "", additionalDescription: "", code: "");
            BarMenuManager.MenuButtonCreate(ref bar, "Rozlicz i zamknij zlecenie", buttonID: ButtonID.buttonOrderClose, kindFind: true, kindInsert: true, kindSave: false, parent: subItem, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.buttonOrderClose, description: "Zamknięcie zlecenia", additionalDescription: "Przycisk powoduje zmianę statusu zlecenia na zakończone. Po tej operacji wszelkie zmiany staną się niemożliwe. W zależności od ustawień mogą nastąpić też przeliczenia wartości oddanych wyrobów.", code: "Zamknij");

            // The submenu is hidden when none of the three status buttons ended up linked under it
            // (ItemLinks.Count is 0), so an empty drop-down is never shown. The null test covers a
            // failed "as" cast.
            if (subItem != null && subItem.ItemLinks.Count == 0) subItem.Visibility = BarItemVisibility.Never;
            
            // Drukuj
            subItem = BarMenuManager.MenuSubItemCreate(ref bar, ButtonID.Print, "Drukuj") as BarSubItem;

            //Drukuj zlecenie
            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Drukuj zlecenie", buttonID: ButtonID.PrintOrder, kindFind: true, kindInsert: true, parent: null, popUp: subItem, submenu: "Zlecenie", kindNew: false, kindSeparator: false, text: "", imageId: (int)ButtonID.PrintOrder, description: "", additionalDescription: "", code: "");
            //Drukuj kartę
            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Drukuj kartę", buttonID: ButtonID.PrintCard, kindFind: true, kindInsert: true, parent: null, popUp: subItem, submenu: "Karta technologiczna", kindNew: false, kindSeparator: false, text: "", imageId: (int)ButtonID.PrintCard, description: "", additionalDescription: "", code: "");
            //Drukuj etykietę
            BarMenuManager.PopUpMenuButtonCreate(ref bar, "Drukuj etykietę", buttonID: ButtonID.PrintTag, kindFind: true, kindInsert: true, parent: null, popUp: subItem, submenu: "Etykieta", kindNew: false, kindSeparator: false, text: "", imageId: ((int)ButtonID.PrintTag), description: "", additionalDescription: "", code: "");

            // Gallery
            BarButtonItem btnGallery = BarMenuManager.MenuButtonCreate(ref bar, "", buttonID: ButtonID.Gallery, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", false, false, "", ButtonID.Gallery, "", "", "");
            // The gallery button is configured only if MenuButtonCreate returned an item; with
            // null, this block is skipped entirely.
            if (btnGallery != null)
            {
                // Pushes the gallery button to the right end of the document toolbar, away from
                // the command buttons.
                btnGallery.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
                // Gallery visibility needs two checks: first the scripting licence, then the
                // user's permission. The button is hidden as soon as either one fails.
                if ((!PrilaDex.Manufacturing.Core.Services.Licence.IsScriptingRegistered))
                {
                    // Without the scripting licence the button is hidden, and the permission is
                    // not checked at all.
                    btnGallery.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    // The permission key is the module code from x.Defs followed by
                    // "API_scripting", checked for the current session user. For example, with
                    // module code "M" the key would be "MAPI_scripting".
                    if (!(VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_scripting")))
                    {
                        // Licensed but not permitted: the button is hidden for this user. Only
                        // when both checks pass does it keep the visibility it was created with.
                        btnGallery.Visibility = BarItemVisibility.Never;
                    }
                }
            }
            // ToolBar ActiveDocuments - operations  
            Bar barActiveDocuments = BarMenuManager.GetBar(ref mnuManager, "ToolbarAD", 1, 0, true, BarDockStyle.Top, true) as Bar;
            // Like the document bar, the active-documents bar takes the whole row.
            barActiveDocuments.OptionsBar.UseWholeRow = true;

            // The subItem variable now points to the warehouse-operations submenu. It is created
            // with extra arguments (-1, false, caption, tooltip texts) that the earlier submenus
            // leave at their defaults.
            subItem = BarMenuManager.MenuSubItemCreate(ref barActiveDocuments, ButtonID.ProductionOrderOperations, "Operacje magazynowe", -1, false, "Operacje magazynowe", "Operacje magazynowe: wydania, przyjęcia z produkcji, zwroty oraz wyroby uboczne/odpady", "Operacje magazynowe") as BarSubItem;
            
            //Pobierz z magazynu
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Pobierz z magazynu", buttonID: ButtonID.DocumentBatch, kindFind: true, kindInsert: false, kindSave: false, parent: subItem, "", kindNew: false, kindSeparator:false, text: "", imageId: ButtonID.Empty, description: "", additionalDescription: "", code: "");
            //Przyjmij na magazyn
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Przyjmij na magazyn", buttonID: ButtonID.ReceiptResource, kindFind: true, kindInsert: false, kindSave: false, parent: null, popUp: subItem, submenu: "", kindNew: false, kindSeparator: false, text: "", imageId: -1, description: "", additionalDescription: "", code: "");
            //Przyjmij odpady
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Przyjmij odpady", buttonID: ButtonID.CoProducts, kindFind: true, kindInsert: false, kindSave: false, parent: null, popUp: subItem, submenu: "", kindNew: false, kindSeparator: false, text: "", imageId: -1, description: "", additionalDescription: "", code: "");
            //Wykonaj zwroty
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Wykonaj zwroty", buttonID: ButtonID.ReturnResource, kindFind: true, kindInsert: false, kindSave: false, parent: null, popUp: subItem, submenu: "", kindNew: false, kindSeparator: false, text: "", imageId: -1, description: "", additionalDescription: "", code: "");

            // The detailed delivery-control button is added under the warehouse submenu only when
            // the caller passes traceability as true; otherwise the submenu keeps only its four
            // standard entries.
            if (traceability)
                //Szczegółowa kontrola dostaw
                BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Szczegółowa kontrola dostaw", buttonID: ButtonID.Traceability, kindFind: true, kindInsert: false, kindSave: false, parent: subItem, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.Empty, description: "", additionalDescription: "", code: "");

            // This check runs after the optional traceability button, so that button counts toward
            // ItemLinks. The submenu is hidden only if no button at all got linked under it.
            if (subItem != null && subItem.ItemLinks.Count == 0)
                subItem.Visibility = BarItemVisibility.Never;

            //Odśwież dokumenty
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Odśwież dokumenty", buttonID: ButtonID.ProductionRefresh, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.ProductionRefresh, description: "", additionalDescription: "", code: "");
            //Dokumenty oczekujące
            BarMenuManager.MenuButtonCreate(ref barActiveDocuments, "Dokumenty oczekujące", buttonID: ButtonID.VisibleActiveDocument, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.VisibleActiveDocument, description: "", additionalDescription: "", code: "");

            #region ApiWindowControls

            // Everything from here to the end of the method sits inside this try. A failure in the
            // licence check, the permission check or API loading leaves the two toolbars above
            // intact.
            try
            {
                // Without the window-controls licence the method simply ends here. This is the
                // last section, so only the API buttons are skipped.
                if (!(PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered))
                {
                    return;
                }

                // The same permission pattern as the gallery, with the suffix
                // "API_WindowControls". A user without it gets no API buttons, but no error
                // either.
                if (VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrder));
                    // A null result from GetApi means no API attributes are registered for
                    // ProductionOrder, and nothing is added.
                    if (api != null)
                    {
                        // Each attribute may contribute several actions; a null action list from
                        // one attribute is skipped without affecting the others.
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            if (actions != null)
                            {
                                // An action gets a button only if it is neither disabled nor
                                // hidden and its Mode includes the Menu flag. Its caption is
                                // action.Name when Target includes Menu, and an empty string
                                // otherwise. For example, Mode = Menu with Target lacking Menu
                                // gives a button with no caption.
                                foreach (Action action in actions)
                                {
                                    // Disabled or hidden actions are skipped before anything else,
                                    // so they neither get a lookup type nor cause the API toolbar
                                    // to be requested.
                                    if (action.IsDisableOrHidden) continue;
                                    // Each remaining action is tagged with ProductionOrder as its
                                    // lookup type before it reaches MenuButtonCreateApi. The six
                                    // detail methods below tag the type of their own tab instead.
                                    action.LookUpType = typeof(ProductionOrder);
                                    // toolbar
                                    bar = BarMenuManager.GetBar(ref mnuManager, "ToolbarAPI", 2, 0, true, BarDockStyle.Top, true) as Bar;

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Menu))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion
        }

        /// <summary>
        /// Builds the operations tab bar: attachments and cooperation buttons, then API actions for
        /// ProductionOrderOperation whose Mode includes Detail. It returns the manager variable,
        /// which GetBar received by ref, so the caller gets whatever GetBar left in it.
        /// </summary>
        public static BarManager MenuOperationsInitalize(BarManager mnuManager)
        {
            // Unlike MenuOrderInitialize, this method has no null check on the manager before
            // requesting the bar.
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarOperations", 0, 0, true, BarDockStyle.Top, true) as Bar;
           
            // 1.Attachments
            BarMenuManager.MenuButtonCreate(ref bar, "Załączniki", buttonID: ButtonID.buttonAttachFile, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.buttonAttachFile, description: "", additionalDescription: "", code: "");
            // 2. Kooperacja
            BarMenuManager.MenuButtonCreate(ref bar, "Kooperacja", buttonID: ButtonID.Cooperation, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.Cooperation, description: "", additionalDescription: "", code: "");
            
            #region ApiWindowControls
            // From here on, any exception is swallowed, and control falls through to the final
            // return, so the attachments and cooperation buttons are kept.
            try
            {
                // Without the window-controls licence this returns early, still handing back the
                // manager, so callers get a usable result either way.
                if (!(PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered))
                {
                    return mnuManager;
                }

                // The permission key is the module code plus "API_WindowControls", checked for the
                // session user. Without it, execution skips straight to the final return.
                if ((VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls")))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrderOperation));
                    // A null API array for ProductionOrderOperation means there are no extra
                    // buttons to add.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // Attributes that return no action list are skipped; the loop
                            // continues with the next attribute.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Skipping disabled or hidden actions first means that only
                                    // live actions are tagged and turned into buttons.
                                    if (action.IsDisableOrHidden) continue;
                                    // Detail tabs filter on ApiActionMode.Detail, not Menu, and
                                    // place their API buttons on the same bar as their fixed
                                    // buttons instead of a separate API toolbar.
                                    action.LookUpType = typeof(ProductionOrderOperation);
                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion
            // Reached both after a normal run and after a swallowed exception, so the method
            // always returns the manager variable unless an exception escapes before the try.
            return mnuManager;
        }

        /// <summary>
        /// Builds the bill-of-materials tab bar with seven buttons (add, remove, fill issue,
        /// suggest set, suggest return, show sub-order, substitutes), then Detail-mode API actions
        /// for ProductionOrderBOM.
        /// </summary>
        public static BarManager MenuBomInitalize(BarManager mnuManager)
        {
            // Named "BarBOM", so each detail tab gets its own bar by name within whatever manager
            // it is given.
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarBOM", 0, 0, true, BarDockStyle.Top, true) as Bar;
            
            // 2. Dodaj
            BarMenuManager.MenuButtonCreate(ref bar, "Dodaj", buttonID: ButtonID.AddBOM, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.AddBOM, description: "", additionalDescription: "", code: "");
            // 3. Usuń
            BarMenuManager.MenuButtonCreate(ref bar, "Usuń", buttonID: ButtonID.RemoveBOM, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.RemoveBOM, description: "", additionalDescription: "", code: "");            
            // 4. Wypełnij pobranie
            BarMenuManager.MenuButtonCreate(ref bar, "Wypełnij pobranie", buttonID: ButtonID.FastReservationDelivery, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.FastReservationDelivery, description: "", additionalDescription: "", code: "");
            //5 POdpowiedz komplet
            BarMenuManager.MenuButtonCreate(ref bar, "Podpowiedz komplet", buttonID: ButtonID.AddReservationBatch, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.AddReservationBatch, description: "", additionalDescription: "", code: "");
            //5 POdpowiedz zwrot
            BarMenuManager.MenuButtonCreate(ref bar, "Podpowiedz zwrot", buttonID: ButtonID.AddReturnBatch, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.AddReturnBatch, description: "", additionalDescription: "", code: "");
            //6 Pokaż podzlecenie
            BarMenuManager.MenuButtonCreate(ref bar, "Pokaż podzlecenie", buttonID: ButtonID.ShowSubOrder, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.ShowSubOrder, description: "", additionalDescription: "", code: "");
            //7 Substytuty
            var btnSubstituts = BarMenuManager.MenuButtonCreate(ref bar, "Zamienniki", buttonID: ButtonID.Substituts, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.Substituts, description: "", additionalDescription: "", code: "");
            // The substitutes button is created disabled; nothing in this method enables it again.
            btnSubstituts.Enabled = false;
            #region ApiWindowControls
            try
            {
                // Licence and permission are combined with &&, so the permission is checked only
                // for a licensed installation. The outcome matches the early-return form used
                // above: without either one, no API buttons are added.
                if (PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrderBOM));
                    // No attributes registered for ProductionOrderBOM means the bar keeps only its
                    // seven fixed buttons.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // A null action list from one attribute is skipped so the remaining
                            // attributes are still processed.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Actions that are disabled or hidden produce no button and
                                    // are not tagged.
                                    if (action.IsDisableOrHidden) continue;
                                    // Tags each remaining action with ProductionOrderBOM before
                                    // its Detail-mode button is created.
                                    action.LookUpType = typeof(ProductionOrderBOM);

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion
            // The BOM bar is complete at this point, whether or not API actions were added or an
            // exception was caught.
            return mnuManager;
        }

        /// <summary>
        /// Builds the costs tab bar with add and remove buttons, then appends Detail-mode API
        /// actions for ProductionOrderCost.
        /// </summary>
        public static BarManager MenuCostsInitalize(BarManager mnuManager)
        {
            // Requests the bar named "BarCosts" on the given manager.
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarCosts", 0, 0, true, BarDockStyle.Top, true) as Bar;

            // 2. Dodaj
            BarMenuManager.MenuButtonCreate(ref bar, "Dodaj", buttonID: ButtonID.AddCost, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.AddCost, description: "", additionalDescription: "", code: "");
            // 3. Usuń
            BarMenuManager.MenuButtonCreate(ref bar, "Usuń", buttonID: ButtonID.RemoveCost, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.RemoveCost, description: "", additionalDescription: "", code: "");

            #region ApiWindowControls
            // A failure while loading cost API actions is caught here, leaving only the add and
            // remove buttons on the bar.
            try
            {
                // Both conditions must hold, and short-circuiting skips the permission lookup when
                // the licence is missing.
                if (PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered &&
                        VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrderCost));
                    // No API attributes for ProductionOrderCost means no extra buttons.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // Attributes with a null action list contribute nothing.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Hidden or disabled cost actions are dropped before tagging.
                                    if (action.IsDisableOrHidden) continue;
                                    // The lookup type for the costs tab is ProductionOrderCost.
                                    action.LookUpType = typeof(ProductionOrderCost);

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion

            // Returns the manager variable after GetBar had it by ref.
            return mnuManager;
        }
        
        /// <summary>
        /// Builds the waste tab bar with add and remove buttons, then Detail-mode API actions for
        /// ProductionOrderTrash.
        /// </summary>
        public static BarManager MenuTrashInitalize(BarManager mnuManager)
        {
            // Requests the bar named "BarTrash".
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarTrash", 0, 0, true, BarDockStyle.Top, true) as Bar;

            // 2. Dodaj
            BarMenuManager.MenuButtonCreate(ref bar, "Dodaj", buttonID: ButtonID.AddTrash, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.AddTrash, description: "", additionalDescription: "", code: "");
            // 3. Usuń
            BarMenuManager.MenuButtonCreate(ref bar, "Usuń", buttonID: ButtonID.RemoveTrash, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.RemoveTrash, description: "", additionalDescription: "", code: "");
            
            #region ApiWindowControls
            // Exceptions from the API section are swallowed so the two fixed buttons remain.
            try
            {
                // API buttons require both the window-controls licence and the user permission;
                // the permission is not queried without the licence.
                if (PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered &&
                        VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrderTrash));
                    // No attributes for ProductionOrderTrash leaves the bar with its fixed buttons
                    // only.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // Null action lists are skipped per attribute.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Disabled or hidden actions get no button.
                                    if (action.IsDisableOrHidden) continue;
                                    // Tags the action with ProductionOrderTrash before the button
                                    // is created.
                                    action.LookUpType = typeof(ProductionOrderTrash);

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion

            // Hands back the manager variable as left by GetBar.
            return mnuManager;
        }

        /// <summary>
        /// Builds the jobs tab bar with add and remove buttons, then Detail-mode API actions for
        /// ProductionOrderJob.
        /// </summary>
        public static BarManager MenuJobsInitalize(BarManager mnuManager)
        {
            // Requests the bar named "BarJobs".
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarJobs", 0, 0, true, BarDockStyle.Top, true) as Bar;

            // 2. Dodaj
            BarMenuManager.MenuButtonCreate(ref bar, "Dodaj", buttonID: ButtonID.AddJob, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.AddJob, description: "", additionalDescription: "", code: "");
            // 3. Usuń
            BarMenuManager.MenuButtonCreate(ref bar, "Usuń", buttonID: ButtonID.RemoveJob, kindFind: true, kindInsert: false, kindSave: false, parent: null, "", kindNew: true, kindSeparator: false, text: "", imageId: ButtonID.RemoveJob, description: "", additionalDescription: "", code: "");
            
            #region ApiWindowControls
            // Any exception below is caught and ignored, so the add and remove buttons stay
            // usable.
            try
            {
                // The licence is checked first; the permission lookup runs only when the licence
                // is registered.
                if (PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionOrderJob));
                    // A null array for ProductionOrderJob ends the API step with no additions.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // An attribute with no action list is passed over.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Only actions that are neither disabled nor hidden continue.
                                    if (action.IsDisableOrHidden) continue;
                                    // Each job action is tagged with ProductionOrderJob as its
                                    // lookup type.
                                    action.LookUpType = typeof(ProductionOrderJob);

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion

            // Returns the manager variable after the jobs bar is built.
            return mnuManager;
        }

        /// <summary>
        /// Builds the delivery-number tab bar with a single position-corrections button, then
        /// Detail-mode API actions for ProductionDeliveryReservation.
        /// </summary>
        public static BarManager MenuDeliveryNumberInitalize(BarManager mnuManager)
        {
            // Requests the bar named "BarDeliveryNumber".
            Bar bar = BarMenuManager.GetBar(ref mnuManager, $"BarDeliveryNumber", 0, 0, true, BarDockStyle.Top, true) as Bar;
            
            // 1. Korekty pozycji
            BarMenuManager.MenuButtonCreate(ref bar, "Korekty zaznaczonych pozycji", buttonID: ButtonID.PositionCorrections, kindFind: true, kindInsert: true, kindSave: false, parent: null, "", kindNew: false, kindSeparator: false, text: "", imageId: ButtonID.PositionCorrections, description: "", additionalDescription: "", code: "");

            #region ApiWindowControls
            // As in the other tabs, API failures are caught here and the corrections button
            // remains.
            try
            {
                // API buttons need both the licence and the "API_WindowControls" permission for
                // the session user.
                if (PrilaDex.Manufacturing.Core.Services.Licence.IsWindowControlsRegistered &&
                    VeryfyPermissions.CheckPermissions(Session.UserId, $"{x.Defs.ModuleCode}API_WindowControls"))
                {
                    // api itemów
                    ApiAttribute[] api = ApiCollection.GetApi(typeof(ProductionDeliveryReservation));
                    // No attributes for ProductionDeliveryReservation means the corrections button
                    // is the only one on the bar.
                    if (api != null)
                    {
                        foreach (ApiAttribute ap in api)
                        {
                            // akcje
                            List<Action> actions = ap.GetActions();
                            // Attributes returning a null action list are skipped.
                            if (actions != null)
                            {
                                foreach (Action action in actions)
                                {
                                    // Disabled or hidden actions are excluded before any button is
                                    // created.
                                    if (action.IsDisableOrHidden) continue;
                                    // The lookup type for this tab is
                                    // ProductionDeliveryReservation, not an order-prefixed type
                                    // like the other tabs.
                                    action.LookUpType = typeof(ProductionDeliveryReservation);

                                    // menu
                                    if (action.Mode.HasFlag(ApiActionMode.Detail))
                                        BarMenuManager.MenuButtonCreateApi(ref bar, action.Target.HasFlag(ApiActionTarget.Menu) ? action.Name : string.Empty, ButtonID.Api, false, true, false, null, "", action, false, false, "", ButtonID.Empty, "", "", "");
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion

            // Returns the manager variable after the delivery-number bar is complete.
            return mnuManager;
        }
    }
}
