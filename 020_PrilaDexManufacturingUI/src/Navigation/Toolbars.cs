/*
 * Builds the DevExpress ribbon toolbars for the manufacturing screens, one static method per
 * screen or screen mode. Every method follows the same sequence: return at once if no
 * RibbonControl is given, create a fresh RibbonPage captioned "Ustawienia", and fetch named groups
 * ("ToolbarMG", "ToolbarPR", "ToolbarAD", "ToolbarFI") from BarMenuManager.GetGroup. It then fills
 * those groups with buttons through BarMenuManager, adds each group to the page, and attaches the
 * page to the control last. Buttons are identified by ButtonID values, so the screen's click
 * handling depends on those IDs rather than on the captions. The boolean parameters decide which
 * buttons are created.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using PrilaDex.Manufacturing.Api;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Modules.Forte.Manufacturing;

namespace PrilaDex.Manufacturing.UI.Navigation
{
    /// <summary>
    /// Holds no state; each method rebuilds the page from its arguments and adds a new page on
    /// every call, so calling the same method twice on one control adds two pages.
    /// </summary>
    public class Toolbars
    {
        /// <summary>
        /// Toolbar for item lists. isDictionary adds a selection button when the list is opened for
        /// picking; chooseAll is read only in that case. Example: isDictionary=true,
        /// chooseAll=false gives Refresh plus Choose, while isDictionary=false ignores chooseAll
        /// and gives Refresh only in the first group.
        /// </summary>
        public static void MenuListItemsInitialize(RibbonControl ribbonControl, bool isDictionary = false, bool chooseAll = false)
        {
            // A null control produces no page and no error, so callers may pass a control that is
            // not created yet.
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            // The "as" cast yields null if GetGroup returns something that is not a
            // RibbonPageGroup; the following calls receive that null as it stands.
            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, true, true, false, null, "", false, false, "Odśwież lub pobierz dane", ButtonID.Refresh);
            // Only one of the two selection buttons is created: chooseAll picks the "move all to
            // plan" action, otherwise the single-choice action.
            if (isDictionary)
            {
                if (chooseAll)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Przenieś do planu", ButtonID.MoveToPlanningAll, false, false, false, null, "", false, false, "", ButtonID.MoveToPlanningAll);
                }
                else
                {
                    // This call uses the longer overload (an extra null argument and an int-cast
                    // ID) compared with the Refresh call above; the ButtonID still identifies the
                    // button.
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wybierz", ButtonID.Choose, false, true, false, null, null, "", false, false, "", (int)ButtonID.Choose);
                }
            }
            // Groups show on the page in the order they are added here: MG, then PR, then AD, then
            // FI.
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            // This group is fetched with an extra false argument and no buttons are added to it in
            // this method.
            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false) as RibbonPageGroup;           
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            // The FI group holds only a static "Opcje: " label.
            BarMenuManager.MenuRibbonStaticTextCreate(ribbonPageGroup, "Opcje: ");
            ribbonPage.Groups.Add(ribbonPageGroup);

            // The page is attached only after all its groups are filled.
            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Same layout as MenuListItemsInitialize, but in dictionary mode both transfer buttons are
        /// created together. chooseAll is not consulted, so with isDictionary=true the MG group
        /// always holds Refresh, "Przenieś wszystko" (MoveToPlanningAll) and "Przenieś zaznaczone"
        /// (Choose).
        /// </summary>
        public static void MenuListSalesOrdersInitialize(RibbonControl ribbonControl, bool isDictionary = false, bool chooseAll = false)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, true, true, false, null, "", false, false, "Odśwież lub pobierz dane", ButtonID.Refresh);
            if (isDictionary)
            {
                // The "move all" caption is bound to MoveToPlanningAll, the same ID the item list
                // uses for "Przenieś do planu", so both screens raise the same ID for this action.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Przenieś wszystko", ButtonID.MoveToPlanningAll, false, false, false, null, "", false, false, "", ButtonID.MoveToPlanningAll);
                // The "move selected" action reuses ButtonID.Choose, so a handler that reacts to
                // Choose serves it.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Przenieś zaznaczone", ButtonID.Choose, false, true, false, null, null, "", false, false, "", (int)ButtonID.Choose);
            }
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonStaticTextCreate(ribbonPageGroup, "Opcje: ");
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for the MM screen. It has no MG group: the calculation and document actions sit
        /// in the AD group and printing in PR.
        /// </summary>
        public static void MenuMMInitialize(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD") as RibbonPageGroup;
            // The four AD buttons appear in the order of a run: calculate order lines, fill
            // quantities, generate MM, view buffered documents.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Skalkuluj pozycje zleceń", ButtonID.MRPCalculation, true, false, false, null, null, "", false, false, "", (int)ButtonID.MRPCalculation);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wypełnij ilość", ButtonID.MRPFillQtyFromMRPJobs, true, false, false, null, "", false, false, "", ButtonID.MRPFillQtyFromMRPJobs);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wygeneruj MM", ButtonID.MovementGenerate, true, true, false, null, "", false, false, "", ButtonID.MovementGenerate);
            // This is the only button in the file that passes true in the ninth argument position;
            // other buttons pass false there.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Dokumenty w buforze", ButtonID.DocumentsInTheBuffer, true, true, false, null, "", true, false, "", ButtonID.DocumentsInTheBuffer);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for job entry. It reuses the MRP and movement IDs with different captions, so
        /// whatever code handles these IDs must work out which screen raised them.
        /// </summary>
        public static void MenuJobEntry(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD") as RibbonPageGroup;
            // "Pobierz operacje" is registered under ButtonID.MRPCalculation, the same ID as
            // "Skalkuluj pozycje zleceń" in MenuMMInitialize.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Pobierz operacje", ButtonID.MRPCalculation, true, false, false, null, null, "", false, false, "", (int)ButtonID.MRPCalculation);
            // "Wystaw" is registered under ButtonID.MovementGenerate, shared with "Wygeneruj MM"
            // and "Zaplanuj".
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wystaw", ButtonID.MovementGenerate, true, true, false, null, "", false, false, "", ButtonID.MovementGenerate);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            // The FI group is fetched with the extra false argument and left without content,
            // unlike the list toolbars that put an "Opcje: " label in it.
            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for planning reports. The button set matches MenuJobEntry except for the
        /// captions "Zaplanuj" and "Wydruk", and the IDs are identical.
        /// </summary>
        public static void MenuReportsPlanning(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Pobierz operacje", ButtonID.MRPCalculation, true, false, false, null, null, "", false, false, "", (int)ButtonID.MRPCalculation);
            // Shares ButtonID.MovementGenerate with the job entry and MM toolbars.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zaplanuj", ButtonID.MovementGenerate, true, true, false, null, "", false, false, "", ButtonID.MovementGenerate);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for the sites dictionary: a direct editing toolbar with Add, Cancel, Delete and
        /// Save and no Refresh button.
        /// </summary>
        public static void MenuSitesDictInitialize(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Dodaj", ButtonID.Add, true, true, false, null, "", false, false, "", ButtonID.Add);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel, true, true, false, null, "", false, false, "", ButtonID.Cancel);
            // Delete is the only MG button here that passes false in the fifth argument; the
            // others pass true.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.Delete, true, false, false, null, "", false, false, "", ButtonID.Delete);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, true, true, false, null, "", false, false, "", ButtonID.Save);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            // Both AD and FI are fetched with the extra false argument and stay empty in this
            // method.
            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarAD", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for item card lists. isDictionary switches between browsing (a details button)
        /// and picking (Choose plus Back). The bulk parameter button is added in both modes.
        /// </summary>
        public static void MenuListItemCards(RibbonControl ribbonControl, bool isDictionary = false)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, true, true, false, null, "", false, false, "", ButtonID.Refresh);
            // Exactly one of the two blocks below runs, because the conditions are opposite:
            // !isDictionary adds "Dane", isDictionary adds "Wybierz" and "Powrót".
            if (!isDictionary)
            {
                // The trailing string is passed as an extra argument after the repeated ID.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Dane", ButtonID.ItemCardDetails, true, true, false, null, "", false, false, "", ButtonID.ItemCardDetails, "Wyświetla szczegóły towaru");
            }
            if (isDictionary)
            {
                // These calls use the short overloads, leaving the other settings to
                // BarMenuManager's defaults.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wybierz", ButtonID.Choose, false, true);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Powrót", ButtonID.Back);
            }
            // The permission is checked once, when the toolbar is built, for Session.UserId
            // against the "BulkProductionInventoryItemParametersEdit" key, and the result is
            // passed as the last argument. A permission change during the session has no effect
            // here until this method runs again.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zmiana parametrów", ButtonID.BulkInventoryItemoParametersEdit, true, true, false, null, "", false, false, "", ButtonID.BulkInventoryItemoParametersEdit, "", "", "", HelperPermissions.CheckPermission(Session.UserId, "BulkProductionInventoryItemParametersEdit"));
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            // The label print button passes false in the fifth argument, unlike the list print
            // button above it.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk etykiety", ButtonID.ReportLabel, true, false, false, null, "", false, false, "", ButtonID.ReportLabel);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonStaticTextCreate(ribbonPageGroup, "Opcje: ");
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for a single item card: Edit, Cancel and Save in MG, one print button, and an FI
        /// group fetched with the extra false argument and left empty.
        /// </summary>
        public static void MenuItemCardInitialize(RibbonControl ribbonControl)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Edytuj", ButtonID.Edit, true, false, false, null, "", false, false, "Edycja danych", ButtonID.Edit);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel, true, true, false, null, "", false, false, "", ButtonID.Cancel);
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, true, true, false, null, "", false, false, "", ButtonID.Save);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for the machine centers dictionary. showRefreshButton and showEditButtons decide
        /// whether the Refresh button and the editing block are created, showEditButton adds Edit
        /// inside that block, and showCaption is passed only to the Refresh button. Example: the
        /// defaults give Refresh, New, Delete, Save and Cancel.
        /// </summary>
        public static void MenuMachineCentersDict(RibbonControl ribbonControl,
            bool showCaption = true,
            bool showRefreshButton = true,
            bool showDictionaryButton = false,
            bool showEditButton = false,
            string barCaption = "",
            bool showEditButtons = true)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;

            // showCaption goes into the fourth argument of Refresh only; every other button here
            // passes true in that position.
            if (showRefreshButton)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, showCaption, false, false, null, "", false, false, "Odśwież lub pobierz dane", ButtonID.Refresh);
            }
            if (showEditButtons)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Nowy", ButtonID.New, true, false, false, null, "", false, false, "Nowy", ButtonID.New);
                // Edit is created only when both showEditButtons and showEditButton are true.
                if (showEditButton)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Edytuj", ButtonID.Edit, true, false, false, null, "", false, false, "Edycja danych", ButtonID.Edit);
                }
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.Delete, true, false, false, null, "", false, false, "", ButtonID.Delete);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, true, true, false, null, "", false, false, "", ButtonID.Save);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel, true, true, false, null, "", false, false, "", ButtonID.Cancel);
            }
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            // Here the list print button passes false in the fifth argument, while most other
            // toolbars pass true.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, false, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            // ribbonPageGroup still refers to the ToolbarPR group, so "Aktualizuj technologie" is
            // created in that group alongside the print button.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Aktualizuj technologie", ButtonID.UpdateMachineRoute, true, false, false, null, "", false, false, "", ButtonID.UpdateMachineRoute);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for user groups. Refresh appears only when showListButton is false and
        /// showRefreshButton is true. The editing block depends on showEditButtons, "Użytkownicy"
        /// is always added, and Choose appears only with showDictionaryButton. Example: the
        /// defaults give Refresh, New, Cancel, Delete, Save and Users.
        /// </summary>
        public static void MenuUserGroupsDict(RibbonControl ribbonControl,
            bool showCaption = true,
            bool showRefreshButton = true,
            bool showListButton = false,
            bool showDictionaryButton = false,
            bool showEditButton = false,
            string barCaption = "",
            bool showEditButtons = true)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;

            // The two unbraced ifs nest, so showListButton=true suppresses Refresh whatever
            // showRefreshButton says.
            if (!showListButton)
                if (showRefreshButton)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, showCaption, true, false, null, "", false, false, "Odśwież lub pobierz dane", ButtonID.Refresh);
                }
            if (showEditButtons)
            {
                // In this toolbar New passes true in the fifth argument, unlike
                // MenuMachineCentersDict.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Nowy", ButtonID.New, true, true, false, null, "", false, false, "Nowy", ButtonID.New);
                if (showEditButton)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Edytuj", ButtonID.Edit, true, false, false, null, "", false, false, "Edycja danych", ButtonID.Edit);
                }
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel, true, true, false, null, "", false, false, "", ButtonID.Cancel);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.Delete, true, false, false, null, "", false, false, "", ButtonID.Delete);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, true, true, false, null, "", false, false, "", ButtonID.Save);
            }
            // Created on every call, outside the showEditButtons block, so hiding editing still
            // leaves the users button.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Użytkownicy", ButtonID.UserGroupsSettings, true, true, false, null, "", false, false, "", ButtonID.UserGroupsSettings);
            if (showDictionaryButton)
            {
                // Short overload: only the caption, ID, a false and a true are passed here.
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wybierz", ButtonID.Choose, false, true);
            }
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for worker notes. It is laid out like MenuUserGroupsDict but with different
        /// defaults: showRefreshButton is false, so by default the MG group holds New, Cancel,
        /// Delete, Save and "Operacje", with no Refresh.
        /// </summary>
        public static void MenuWorkerNotes(RibbonControl ribbonControl,
            bool showCaption = false,
            bool showRefreshButton = false,
            bool showListButton = false,
            bool showDictionaryButton = false,
            bool showEditButton = false,
            string barCaption = "Notatki",
            bool showEditButtons = true)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            // Same nested condition as in MenuUserGroupsDict: Refresh needs showListButton=false
            // and showRefreshButton=true.
            if (!showListButton)
                if (showRefreshButton)
                {
                    // showCaption defaults to false here, so when Refresh is requested without it,
                    // false goes into the fourth argument.
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, showCaption, true, false, null, "", false, false, "Odśwież lub pobierz dane", ButtonID.Refresh);
                }
            if (showEditButtons)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Nowy", ButtonID.New, true, true, false, null, "", false, false, "Nowy", ButtonID.New);
                if (showEditButton)
                {
                    BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Edytuj", ButtonID.Edit, true, false, false, null, "", false, false, "Edycja danych", ButtonID.Edit);
                }
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Anuluj", ButtonID.Cancel, true, true, false, null, "", false, false, "", ButtonID.Cancel);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Usuń", ButtonID.Delete, true, false, false, null, "", false, false, "", ButtonID.Delete);
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Zapisz", ButtonID.Save, true, true, false, null, "", false, false, "", ButtonID.Save);
            }
            // "Operacje" is registered under ButtonID.BulkInventoryItemoParametersEdit, the same
            // ID as "Zmiana parametrów" on the item card list, and it is added with no permission
            // argument.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Operacje", ButtonID.BulkInventoryItemoParametersEdit, true, true, false, null, "", false, false, "", ButtonID.BulkInventoryItemoParametersEdit);
            if (showDictionaryButton)
            {
                BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wybierz", ButtonID.Choose, false, true);
            }
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI", false) as RibbonPageGroup;
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonControl.Pages.Add(ribbonPage);
        }

        /// <summary>
        /// Toolbar for allocations. The MG group gets Refresh and "Pokaż zlecenie", then a "Zmień
        /// status" sub-menu with two status buttons.
        /// </summary>
        public static void MenuListAllocations(RibbonControl ribbonControl, bool isDictionary = false)
        {
            if (ribbonControl == null) return;
            RibbonPage ribbonPage = new RibbonPage("Ustawienia");

            // Holds the sub-menu created below so that the status buttons can be given it as their
            // parent.
            BarSubItem groupBarSubItem = null;

            RibbonPageGroup ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarMG") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Odśwież", ButtonID.Refresh, true, true, false, null, "", false, false, "", ButtonID.Refresh);
            // "Pokaż zlecenie" reuses ButtonID.ItemCardDetails, the same ID as "Dane" on the item
            // card list, with its own description string.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Pokaż zlecenie", ButtonID.ItemCardDetails, true, true, false, null, "", false, false, "", ButtonID.ItemCardDetails, "Wyświetla szczegóły zlecenia");
            // The group is added to the page before the sub-menu and its buttons are created.
            // RibbonPageGroup is a reference type, so items added to this same group object
            // afterwards still belong to the group that was added.
            ribbonPage.Groups.Add(ribbonPageGroup);

            // The "as" cast gives null if MenuRibbonSubItemCreate does not return a BarSubItem;
            // that value is then passed unchanged as the parent of the two buttons below.
            groupBarSubItem = BarMenuManager.MenuRibbonSubItemCreate(ref ribbonPageGroup, ButtonID.ChangeStatus, "Zmień status") as BarSubItem;
            // groupBarSubItem in the seventh argument position attaches this button to the "Zmień
            // status" sub-menu; the other calls in the file pass null there.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Operacja rozpoczęta", ButtonID.OperationStarted, true, false, false, groupBarSubItem, "", false, false, "", ButtonID.OperationStarted);
            // Besides the parent sub-menu, this call passes three more strings ("Zamknięcie
            // zlecenia", a longer explanation, and "Zamknij"). How they are shown is up to
            // BarMenuManager.
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Operacja zakończona", ButtonID.OperationCompleted, true, false, false, groupBarSubItem, "", false, false, "", ButtonID.OperationCompleted, "Zamknięcie zlecenia",
                    "Przycisk powoduje zmianę statusu zlecenia na zakończone. Po tej operacji " +
                    "wszelkie zmiany staną się niemożliwe. W zależności od ustawień mogą nastąpić " +
                    "też przeliczenia wartości oddanych wyrobów.", "Zamknij");

            // Reassigning the variable does not detach the MG group, which is already on the page.
            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarPR") as RibbonPageGroup;
            BarMenuManager.MenuRibbonButtonCreate(ref ribbonPageGroup, "Wydruk listy", ButtonID.ReportList, true, true, false, null, "", false, false, "", ButtonID.ReportList);
            ribbonPage.Groups.Add(ribbonPageGroup);

            ribbonPageGroup = BarMenuManager.GetGroup(ref ribbonControl, "ToolbarFI") as RibbonPageGroup;
            BarMenuManager.MenuRibbonStaticTextCreate(ribbonPageGroup, "Opcje: ");
            ribbonPage.Groups.Add(ribbonPageGroup);

            // The finished page, now holding the MG, PR and FI groups, is attached to the control
            // last, as in every other method.
            ribbonControl.Pages.Add(ribbonPage);
        }
    }
}
