using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Resources;

namespace PrilaDex.Manufacturing.UI.Navigation
{
    /// <summary>
    /// Menus of the plain dictionary windows, the report list and the printouts dictionary, built as
    /// Toolbars builds the other windows' pages: groups from BarMenuManager ("ToolbarMG" the main one,
    /// "ToolbarPR" the printouts), filled, then the page added to the ribbon.
    /// </summary>
    public static class Menu
    {
        /// <summary>
        /// A dictionary's page: refresh, the edit buttons (new, edit, delete, save, cancel), "Wybierz"
        /// when the dictionary is opened to choose from, and the list printout.
        /// </summary>
        public static void MenuStandardInit(RibbonControl ribbonControl, bool showCaption, bool showRefreshButton, bool showListButton,
            bool showDictionaryButton, bool showEditButton, string barCaption, bool showEditButtons, bool showPrintButton)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG");
            ribbonPageGroup.Text = barCaption;
            if (!showListButton && showRefreshButton)
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, visibleCaption: showCaption, tooltip: "Odśwież lub pobierz dane");
            if (showEditButtons)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Nowy", ButtonID.New);
                if (showEditButton)
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Edytuj", ButtonID.Edit, tooltip: "Edycja danych");
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.Delete);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, beginGroup: true);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel);
            }
            if (showDictionaryButton)
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wybierz", ButtonID.Choose, false, true, beginGroup: true);
            ribbonPage.Groups.Add(ribbonPageGroup);

            if (showPrintButton)
            {
                ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR");
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList);
                ribbonPage.Groups.Add(ribbonPageGroup);
            }

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// The printouts dictionary: refresh, new, copy, delete, save, cancel, the printout designer
        /// ("Drukuj") and the printouts' common script.
        /// </summary>
        public static void MenuPrintsMenage(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG");
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, tooltip: "Odśwież lub pobierz dane");
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Nowy", ButtonID.New);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Kopiuj", ButtonID.CopyGridRow);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.UsunWybrane);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Zapisz, beginGroup: true);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR");
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Projekt wydruku", ButtonID.Drukuj);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Skrypt wydruków", ButtonID.AddPrintLabelCmd);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// The report list's bar "ToolbarMG": preview, then the definitions' new, edit, copy and
        /// delete (left out when the list is opened read-only).
        /// </summary>
        public static void MenuReportsListInit(BarManager barManager, bool readOnly)
        {
            if (barManager == null) return;
            Bar bar = BarMenuManager.GetBar(ref barManager, "ToolbarMG");
            BarMenuManager.MenuButtonCreate(ref bar, "Podgląd", ButtonID.PreviewButton);
            if (readOnly) return;
            BarMenuManager.MenuButtonCreate(ref bar, "Nowy", ButtonID.AddButton, kindSeparator: true);
            BarMenuManager.MenuButtonCreate(ref bar, "Edytuj", ButtonID.EditButton);
            BarMenuManager.MenuButtonCreate(ref bar, "Kopiuj", ButtonID.CopyButton);
            BarMenuManager.MenuButtonCreate(ref bar, "Usuń", ButtonID.RemoveButton);
        }
    }
}
