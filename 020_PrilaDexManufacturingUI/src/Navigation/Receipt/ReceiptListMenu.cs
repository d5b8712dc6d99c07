/*
 * Builds one ribbon page, captioned Ustawienia, for the technological-card list and adds it to the
 * given ribbon once all its groups are filled. Groups are fetched from BarMenuManager by key in a
 * fixed order. ToolbarMG gets refresh plus either the editing buttons or the select/back pair.
 * ToolbarPR gets list printing and a submenu of print templates read from the database. ToolbarAD
 * is added as fetched, ToolbarFI gets a static caption, and ToolbarAPI holds API actions.
 * isDictionary chooses ToolbarMG's button set. Both the template query and the API block sit in
 * try blocks that drop their exceptions.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.UIBase;
using PrilaDex.Modules.Forte.Manufacturing;
using PrilaDex.Manufacturing.Common.Services.Permissions;
using PrilaDex.Manufacturing.Module.Utils;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.UI.Application;
using System.Windows;
using PrilaDex.Manufacturing.UI.Utils;
using Session = PrilaDex.Modules.Forte.Manufacturing.Session;

namespace PrilaDex.Manufacturing.UI.Navigation.Receipt
{
    /// <summary>
    /// Lista Kart Technologiczncy
    /// </summary>
    public static class ReceiptListMenu
    {
        #region Samodzielne Menu Przycisków /Członek MenuAssembly/

        /// <summary>
        /// Inicjacja menu przycisków dla Samodzielnego Menu
        /// </summary>
        public static void MenuListReceiptInitialize(RibbonControl ribbonControl, string sourceForm, bool isDictionary = false)
        {
            // Testy, czy zainicjowany pasek Menu
            if (ribbonControl == null) return;


            #region Samodzielne Menu (Tworzenie i przypisane Grupy)
            //  Tworzenie menu z cechami zakładki.
            RibbonPage rp;            //  Tworzenie zakładki
            // The page is attached to ribbonControl only at the end, so the groups are collected
            // on it first.
            rp = new RibbonPage("Ustawienia");

            //  Utworzenie menu pozycji "samodzielnej" (bez dostępu do innych modułów)
            RibbonPageGroup pg = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            // sourceForm is kept in the group's Tag; only ToolbarMG and ToolbarPR receive it.
            pg.Tag = sourceForm;

            // Odśwież
            BarMenuManager.MenuRibbonButtonCreate(ref pg, "Odśwież", ButtonID.BtRefresh, true, true, false, null, "", false, false, "", ButtonID.BtRefresh);

            // Jeżeli dictionary nie inicjować
            if (!isDictionary)
            {
                // The user id is read once for the permission checks that follow. Each check's
                // result is passed as the last argument of its button call.
                var userId = Session.UserId;
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Nowa karta", ButtonID.BtNew, true, true, false, null, "", false, false, "", ButtonID.BtNew, "Nowa karta technologiczna", "", "",
                    HelperPermissions.CheckPermission(userId, "RECEIPT_NEW"));

                // Unlike its neighbours, Dane passes a literal true where the others pass a
                // permission check.
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Dane", ButtonID.BtEdit, true, false, false, null, "", false, false, "", ButtonID.BtEdit, "Wyświetla szczegóły karty", "", "", true);
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Usuń", ButtonID.BtDelete, true, false, false, null, "", false, false, "", ButtonID.BtDelete, "", "", "",
                HelperPermissions.CheckPermission(userId, "ReceiptDelete"));

                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Kopiuj", ButtonID.BtCopy, true, true, false, null, "", false, false, "", ButtonID.BtCopy, "", "", "",
                HelperPermissions.CheckPermission(userId, "ReceiptCopy"));

                // Eksport do Excel
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Export do Excel", ButtonID.BtExportToXCel, true, true, false, null, "", false, false, "", ButtonID.BtExportToXCel, "", "", "",
                HelperPermissions.CheckPermission(userId, "ReceiptExcelExport"));

                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Kopiuj i Anuluj", ButtonID.BtCopyAndCancel, true, false, false, null, "", false, false, "", ButtonID.BtCopyAndCancel, "", "", "",
                HelperPermissions.CheckPermission(userId, "ReceiptCopyAndDelete"));

                // The tooltip text joins three sentences with Environment.NewLine, so it shows on
                // three lines.
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Uaktualnij ceny materiałów", ButtonID.BtAction8, true, true, false, null, "", false, false, "", ButtonID.BtAction8, "Pobierz ceny",
                    "Funkcja uaktualniająca ceny materiałów na podstawie cen z modułu Handel (kartoteka lub ostatnia dostawa)" +
                    $"{Environment.NewLine}Uwaga! Uaktualniane są tylko te pozycje karty, dla których cena magazynowa jest większa od 0" +
                    $"{Environment.NewLine}Zaleca się, aby w czasie aktualizacji inni użytkownicy nie korzystali z kart technologicznych!",
                "",
                HelperPermissions.CheckPermission(userId, "ReceiptListPriceUpdate"));

                // Zmiana parametrów
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Zmiana parametrów", ButtonID.BtAction2, true, true, false, null, "", false, false, "", ButtonID.BtAction2, "Operacje", "", "",
                HelperPermissions.CheckPermission(Session.UserId, "BulkProductionReceiptsParametersEdit"));
            }

            // The two branches are exclusive. A dictionary list gets only Wybierz and Powrót after
            // Odśwież, while a normal list gets everything in the block above.
            if (isDictionary)
            {
                // Wybierz
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Wybierz", ButtonID.BtSelect, false, true);

                // Powrót
                BarMenuManager.MenuRibbonButtonCreate(ref pg, "Powrót", ButtonID.BtBack, false, false);
            }

            // Dodaj grupę do opcji pasku Menu
            rp.Groups.Add(pg);
            #endregion

            #region Grupa wydruku kart technologicznych
            // pg is reused for each group in turn; every group is added to rp before the variable
            // is reassigned.
            pg = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            pg.Tag = sourceForm;
            BarMenuManager.MenuRibbonButtonCreate(ref pg, "Wydruk listy", ButtonID.BtPrint, true, true, false, null, "", false, false, "", ButtonID.BtPrint);

            try
            {
                // Each template button below receives bsi as an argument, which places it under
                // this Drukuj karty submenu.
                BarSubItem bsi = BarMenuManager.MenuRibbonSubItemCreate(ref pg, ButtonID.BtManagerTemplate, "Drukuj karty", -1, true) as BarSubItem;
                // This XPO criterion loads only labels whose Group equals 'Karta Technologiczna'
                // and whose Active is 1.
                var ctworg = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Group] = 'Karta Technologiczna' AND [Active] = 1");
                // The query runs on the system database session taken from the UI session cast to
                // SessionData. A failed cast or query ends in the empty catch and leaves the
                // submenu without templates, but the group is still added below.
                var xpc = new XPCollection<ProductionProductLabel>(((SessionData)CommonFunctions.UISession).DBSystemSession, ctworg);
                foreach (ProductionProductLabel ppl in xpc)
                {
                    // Each matching label gives one button captioned with its Code; zero matches
                    // leave the submenu empty.
                    BarMenuManager.MenuRibbonButtonCreate(ref pg, ppl.Code, ButtonID.BtManagerTemplate, true, true, false, bsi, "", false, false, "", ButtonID.BtPrint);
                }
            }
            catch { }

            rp.Groups.Add(pg);
            #endregion

            #region Grupa do wypełnienia przed działąniem Assembly
            // ToolbarAD is fetched with an extra false argument and added to the page as it is.
            pg = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false) as RibbonPageGroup;
            rp.Groups.Add(pg);
            #endregion

            #region Grupa do wypełnienia po działaniu Assembly
            pg = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonStaticTextCreate(pg, "Opcje: ");
            rp.Groups.Add(pg);

            // Dodaj menu APi
            try
            {
                // Same licence and permission gate as the other menus. When it fails, no
                // ToolbarAPI group is fetched or added.
                if (Licence.IsWindowControlsRegistered && VeryfyPermissions.CheckPermissions(Session.UserId, $"{Module.Defs.ModuleCode}API_WindowControls"))
                {
                    var apiWindowControls = ApiCollection.GetApi(typeof(ProductionReceipt));
                    foreach (ApiAttribute api in apiWindowControls)
                    {
                        foreach (Api.Action aa in api.GetActions())
                        {
                            // The list view takes only actions whose Mode includes List. Target
                            // does not filter here; it only decides whether the name becomes the
                            // caption.
                            if (aa.IsDisableOrHidden) continue;
                            // Grupowanie działań
                            if (!aa.Mode.HasFlag(ApiActionMode.List)) continue;
                            // ustawienie z jakiego formularza startujemy
                            aa.LookUpType = typeof(ProductionReceipt);
                            // The group is looked up and added to rp once per qualifying action,
                            // so with no qualifying action the page has no API group.
                            pg = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAPI") as RibbonPageGroup;
                            BarMenuManager.MenuRibbonButtonCreateApi
                            (
                                ref pg,
                                aa.Target.HasFlag(ApiActionTarget.Form) ? aa.Name : string.Empty,
                                ButtonID.BtAction9,
                                false,
                                true,
                                false, null, "", aa
                            );
                            rp.Groups.Add(pg);
                        }
                    }
                }
            }
            catch { }
            #endregion

            // Because the page is added last, it reaches the ribbon with all its groups already
            // attached.
            ribbonControl.Pages.Add(rp);
        }


        #endregion Samodzielne Menu

    }
}
