/*
 * Builds the toolbars of a single technological-card form on a DevExpress BarManager.
 * MenuReceiptInitialize fills ToolbarMG with edit, cancel and save buttons, a status-change
 * submenu and a print submenu. It then fills ToolbarAD with extra card functions and adds API
 * actions whose Mode includes Single to ToolbarAPI. MenuReceiptApiInitialize separately adds
 * Structure-mode API actions for five related entity types, each to its own bar, and returns the
 * manager. Both API parts run only when the window-controls licence flag is set and the user holds
 * the module's API_WindowControls permission, and each sits in a try that drops its exceptions.
 */
using System;
using DevExpress.XtraBars;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Modules.Forte.Manufacturing;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Api;

namespace PrilaDex.Manufacturing.UI.Navigation.Receipt
{
    /// <summary>
    /// Holds no state; each method works on the BarManager passed in.
    /// </summary>
    public static class ReceiptMenu
    {
        /// <summary>
        /// Inicjacja menu przycisków dla karty technologicznej
        /// </summary>
        public static void MenuReceiptInitialize(BarManager mnuManager, string sourceForm)
        {
            // Testy, czy zainicjowany pasek Menu
            if (mnuManager == null) return;

            // Wymuszenie tworzenia elementów menu
            mnuManager.ForceInitialize();

            #region SubItem "Zmień status"
            // Starts as null and is assigned when the status submenu is created on ToolbarMG
            // below.
            BarSubItem bsi1 = null;
            #endregion SubItem "Zmień status"

            #region Propozycja elementów menu
            // Datarowy manager operacji
            Bar mmu = BarMenuManager.GetBar(ref mnuManager, "ToolbarMG") as Bar;
            // UseWholeRow makes ToolbarMG take the full row of the bar area.
            mmu.OptionsBar.UseWholeRow = true;
            // sourceForm is kept in the Tag of ToolbarMG and ToolbarAD only.
            mmu.Tag = sourceForm;
            BarMenuManager.MenuButtonCreate(ref mmu, "Edytuj", ButtonID.BtEdit, true, false, false, null, "", false, false, "Edycja danych");
            BarMenuManager.MenuButtonCreate(ref mmu, "Anuluj", ButtonID.BtCancel, true, true, false, null, "", false, false, "", ButtonID.BtCancel);
            BarMenuManager.MenuButtonCreate(ref mmu, "Zapisz", ButtonID.BtSave, true, true, false, null, "", true, false, "", ButtonID.BtSave);

            // SubItem "Zmień status"
            bsi1 = BarMenuManager.MenuSubItemCreate(ref mmu, ButtonID.BtStatusChange, "Zmień status") as BarSubItem;
            // The three status buttons receive bsi1 as an argument, and each carries its own
            // ButtonID.
            BarMenuManager.MenuButtonCreate(ref mmu, "Anuluj kartę", ButtonID.BtCancelReceipt, true, true, false, bsi1, "", true, false, "", ButtonID.BtCancelReceipt);
            BarMenuManager.MenuButtonCreate(ref mmu, "Robocza", ButtonID.BtSetDraftReceipt, true, true, false, bsi1, "", true, false, "", ButtonID.BtSetDraftReceipt);
            BarMenuManager.MenuButtonCreate(ref mmu, "Zatwierdź", ButtonID.BtConfirmReceipt, true, true, false, bsi1, "", true, false, "", ButtonID.BtConfirmReceipt);
            // These three calls are the only ones given bsi1, so an ItemLinks count of zero means
            // none of them was linked. The empty submenu is then hidden, not removed.
            if (bsi1.ItemLinks.Count == 0)
            {
                // Ukryj gdy brak uprawnień 
                bsi1.Visibility = BarItemVisibility.Never;
            }


            BarSubItem bsi = BarMenuManager.MenuSubItemCreate(ref mmu, ButtonID.BtPrint, "Drukuj") as BarSubItem;
            // Karta technologiczna is created with bsi passed as an argument, tying it to the
            // Drukuj submenu.
            BarMenuManager.PopUpMenuCreate(ref mmu, "Karta technologiczna", ButtonID.BtManagerTemplate, true, true, null, bsi, "Karta technologiczna", false, false, "", 57);
            var printSetDropDown = BarMenuManager.MenuButtonCreate(ref mmu, "", ButtonID.BarButtonProductionSets, true, true, false, null, "", false, false, "", ButtonID.BarButtonProductionSets);
            // Alignment and visibility are set only when MenuButtonCreate returned a button.
            if (printSetDropDown != null)
            {
                printSetDropDown.Alignment = BarItemLinkAlignment.Right;
                // The button stays visible only when the scripting licence flag is set and the
                // user has the module's API_scripting permission. Failing either hides it; for
                // example, a licensed user without the permission does not see it.
                if (!Licence.IsScriptingRegistered || !VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_scripting"))
                {
                    printSetDropDown.Visibility = BarItemVisibility.Never;
                }
            }

            #endregion Propozycja elementów menu

            #region Pozostałe funkcje
            var mmui = BarMenuManager.GetBar(ref mnuManager, "ToolbarFI", 0, 0, false);
            Bar mmuo = BarMenuManager.GetBar(ref mnuManager, "ToolbarAD", 0, 1, true) as Bar;
            mmuo.Tag = sourceForm;
            BarMenuManager.MenuButtonCreate(ref mmuo, "Domyślna", ButtonID.BtAction1, true, true, false, null, "", false, false, "", ButtonID.BtAction1, "Ustawienie technologii jako domyślnej", "Funkcja służy do ustawienia domyślnej technologii towaru w kartotece");
            BarMenuManager.MenuButtonCreate(ref mmuo, "Import BOM", ButtonID.BtAction6, true, true, false, null, "", false, false, "", ButtonID.BtAction6, "Import listy materiałowej", "Funkcja służy do zaimportowania listy materiałowej z pliku tekstowego");
            BarMenuManager.MenuButtonCreate(ref mmuo, "Pobierz ceny", ButtonID.BtAction8, true, false, false, null, "", true, false, "", ButtonID.BtAction8, "Pobierz ceny", "Funkcja uaktualniająca ceny materiałów na podstawie cen z modułu Handel (kartoteka lub ostatnia dostawa)");
            // Utwórz zlecenie is created only when scheduling is disabled in the session's
            // ScheduleSettings; with EnableSchedule true the button is never added.
            if (!((SessionData)UIGlobals.UISession).Parameters.ScheduleSettings.EnableSchedule) BarMenuManager.MenuButtonCreate(ref mmuo, "Utwórz zlecenie", ButtonID.BtAction10, true, false, false, null, "", true, false, "", ButtonID.BtAction10, "Utwórz zlecenie", "Funkcja pozwala na wygenerowanie zlecenia z bieżącej karty. Wymaga podania ilości do wyprodukowania.");
            #endregion

            #region Dynamiczne zakładki

            // Dodaj menu APi
            try
            {
                // The && short-circuits, so permissions are checked only when the licence flag is
                // set.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    var apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceipt));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            // Disabled or hidden actions are skipped before LookUpType is written
                            // or any bar is requested.
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceipt);
                            // ToolbarAPI is requested for every visible action, including ones
                            // that fail the Single test below. The bar may therefore be fetched
                            // even when it ends up without API buttons.
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "ToolbarAPI", 1, 0, true) as Bar;
                            // The card form takes only Single-mode actions; Structure actions go
                            // to the sub-bars built in MenuReceiptApiInitialize.
                            if (aa.Mode.HasFlag(ApiActionMode.Single))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }
                }
            }
            catch { }
            #endregion

        }

        /// <summary>
        /// Inicjacja menu przycisków dla operacji technologicznych (karta technologiczna)
        /// </summary>
        public static BarManager MenuReceiptApiInitialize(BarManager mnuManager)
        {
            // One try covers all five entity types. An exception while handling one type skips
            // that type's remaining actions and every type after it, and the manager is still
            // returned.
            try
            {
                // Same licence and permission gate as MenuReceiptInitialize. When it fails, the
                // manager comes back without API buttons.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    // Operation actions go to BarReceiptOperations. The later blocks repeat this
                    // pattern for relations, BOM, trash and costs, each with its own entity type
                    // and bar name.
                    var apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceiptOperation));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceiptOperation);
                            // The bar is requested for each visible action, before the Structure
                            // test.
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "BarReceiptOperations", 1, 0, true) as Bar;
                            // These bars take only actions whose Mode includes Structure. The
                            // caption rule for Form targets is the same as on the card form.
                            if (aa.Mode.HasFlag(ApiActionMode.Structure))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }

                    // apiWindowControls is reused; the relation actions replace the operation
                    // list.
                    apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceiptRelation));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceiptRelation);
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "BarReceiptRelations", 1, 0, true) as Bar;
                            if (aa.Mode.HasFlag(ApiActionMode.Structure))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }

                    // BOM actions get LookUpType ProductionReceiptBOM and go to BarReceiptBOM.
                    apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceiptBOM));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceiptBOM);
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "BarReceiptBOM", 1, 0, true) as Bar;
                            if (aa.Mode.HasFlag(ApiActionMode.Structure))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }

                    // Trash actions pass the same filter and go to BarReceiptTrash.
                    apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceiptTrash));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceiptTrash);
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "BarReceiptTrash", 1, 0, true) as Bar;
                            if (aa.Mode.HasFlag(ApiActionMode.Structure))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }

                    // Cost actions go to BarReceiptCosts; this is the last of the five types.
                    apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceiptCost));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            if (aa.IsDisableOrHidden) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceiptCost);
                            Bar tbMenu = BarMenuManager.GetBar(ref mnuManager, "BarReceiptCosts", 1, 0, true) as Bar;
                            if (aa.Mode.HasFlag(ApiActionMode.Structure))
                            {
                                BarMenuManager.MenuButtonCreateApi(
                                    ref tbMenu,
                                    aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                    ButtonID.BtAction9,
                                    false,
                                    true, false, null, "", aa
                                );
                            }
                        }
                    }
                }
            }
            catch { }

            // Returns the mnuManager variable, which was passed by ref to every GetBar call, so it
            // holds whatever those calls left in it.
            return mnuManager;
        }
    }
}
