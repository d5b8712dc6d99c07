/*
 * Collects the routed commands for purchase documents: new, edit, view and show invoice, filters,
 * analytical dimensions of positions, clipboard copy, printing, export, selection, attribution,
 * the position card index and previews. Each command is constructed once in a static field
 * initializer with this class as owner type and returned unchanged by its property. Every control
 * and CommandBinding that uses a property therefore works with one shared instance, and a binding
 * registered for it catches invocations from any control bound to it. The class holds no instance
 * state.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Purchase
{
    public class PurchaseUICommands
    {
        private static RoutedUICommand newPurchase = new RoutedUICommand("Nowa faktura", "NewPurchase", typeof(PurchaseUICommands));
        public static RoutedUICommand NewPurchase => newPurchase;

        /// <summary>
        /// Same text as NewPurchase but a distinct name and instance; WPF treats them as unrelated
        /// commands, so each needs its own binding.
        /// </summary>
        private static RoutedUICommand newPurchaseDocumentCommandWithMenu = new RoutedUICommand("Nowa faktura", "NewPurchaseDocumentCommandWithMenu", typeof(PurchaseUICommands));
        public static RoutedUICommand NewPurchaseDocumentCommandWithMenu => newPurchaseDocumentCommandWithMenu;

        private static RoutedUICommand editPurchase = new RoutedUICommand("Edytuj fakture", "EditPurchase", typeof(PurchaseUICommands));
        public static RoutedUICommand EditPurchase => editPurchase;

        /// <summary>
        /// ViewPurchaseDocument and ViewPurchaseDocumentFromPositionCardIndex carry identical text,
        /// so only the instance tells them apart, and a handler bound to one never receives the
        /// other.
        /// </summary>
        private static RoutedUICommand viewPurchaseDocument = new RoutedUICommand("Przeglądaj dokument zakupu", "ViewPurchaseDocument", typeof(PurchaseUICommands));
        public static RoutedUICommand ViewPurchaseDocument => viewPurchaseDocument;

        private static RoutedUICommand showPurchase = new RoutedUICommand("Pokaż fakture", "ShowPurchase", typeof(PurchaseUICommands));
        public static RoutedUICommand ShowPurchase => showPurchase;

        private static RoutedUICommand addPurchaseFilter = new RoutedUICommand("Dodaj Filtr", "AddPurchaseFilter", typeof(PurchaseUICommands));
        public static RoutedUICommand AddPurchaseFilter => addPurchaseFilter;

        private static RoutedUICommand removePurchaseFilter = new RoutedUICommand("Usuń Filtr", "RemovePurchaseFilter", typeof(PurchaseUICommands));
        public static RoutedUICommand RemovePurchaseFilter => removePurchaseFilter;

        private static RoutedUICommand showAnaliticalDimensionsOfPositions = new RoutedUICommand("Wymiarowanie pozycji dokumentu", "ShowAnaliticalDimensionsOfPositions", typeof(PurchaseUICommands));
        public static RoutedUICommand ShowAnaliticalDimensionsOfPositions => showAnaliticalDimensionsOfPositions;

        private static RoutedUICommand copyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(PurchaseUICommands));
        public static RoutedUICommand CopyToClipboard => copyToClipboard;

        private static RoutedUICommand printPurchase = new RoutedUICommand("Wydruki", "PrintPurchase", typeof(PurchaseUICommands));
        public static RoutedUICommand PrintPurchase => printPurchase;

        /// <summary>
        /// Separator command owned by this class; its text is a single hyphen.
        /// </summary>
        private static RoutedUICommand _separator = new RoutedUICommand("-", "Separator", typeof(PurchaseUICommands));
        public static RoutedUICommand Separator => _separator;

        /// <summary>
        /// The displayed text is short while the Name is ExportGridDataToExcel; anything that looks
        /// a command up by name must use the Name string.
        /// </summary>
        private static RoutedUICommand exportGridDataToExcel = new RoutedUICommand("Eksport", "ExportGridDataToExcel", typeof(PurchaseUICommands));
        public static RoutedUICommand ExportGridDataToExcel => exportGridDataToExcel;

        /// <summary>
        /// SelectAll and ReverseSelection here are separate instances from the same-named commands
        /// in the reservation and change-history classes. A binding for one class's command does
        /// not respond to another's.
        /// </summary>
        private static RoutedUICommand selectAll = new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(PurchaseUICommands));
        public static RoutedUICommand SelectAll => selectAll;

        private static RoutedUICommand reverseSelection = new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(PurchaseUICommands));
        public static RoutedUICommand ReverseSelection => reverseSelection;

        private static RoutedUICommand purchaseDocumentAttribution = new RoutedUICommand("Dekretacja", "PurchaseDocumentAttribution", typeof(PurchaseUICommands));
        public static RoutedUICommand PurchaseDocumentAttribution => purchaseDocumentAttribution;

        private static RoutedUICommand showPurchasePositionsCardIndex = new RoutedUICommand("Kartoteka pozycji", "ShowPurchasePositionsCardIndex", typeof(PurchaseUICommands));
        public static RoutedUICommand ShowPurchasePositionsCardIndex => showPurchasePositionsCardIndex;

        private static RoutedUICommand viewPurchaseDocumentFromPositionCardIndex = new RoutedUICommand("Przeglądaj dokument zakupu", "ViewPurchaseDocumentFromPositionCardIndex", typeof(PurchaseUICommands));
        public static RoutedUICommand ViewPurchaseDocumentFromPositionCardIndex => viewPurchaseDocumentFromPositionCardIndex;

        /// <summary>
        /// The Name passed here is ShowPreview, not the property name ShowPreviewCommand.
        /// </summary>
        private static RoutedUICommand showPreviewCommand = new RoutedUICommand("Wyświetl podgląd", "ShowPreview", typeof(PurchaseUICommands));
        public static RoutedUICommand ShowPreviewCommand => showPreviewCommand;

        /// <summary>
        /// Here too the Name string differs from the field and property names.
        /// </summary>
        private static RoutedUICommand showLorvomexEDokumentyCommand = new RoutedUICommand("Podgląd w eDokumenty", "ShowIneDokumenty", typeof(PurchaseUICommands));
        public static RoutedUICommand ShowLorvomexEDokumentyCommand => showLorvomexEDokumentyCommand;
    }
}
