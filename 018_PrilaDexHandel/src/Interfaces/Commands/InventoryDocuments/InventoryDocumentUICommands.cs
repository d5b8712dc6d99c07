/*
 * Collects the routed commands for inventory documents. These cover create (plain, with a menu,
 * temporary), edit, view, delete, print, correct, attribute, export and copy, plus filter,
 * selection, position and preview actions. Each command is a private static field built once
 * during type initialisation and returned by a get-only static property. ExportGridDataToExcel
 * instead uses a get-only auto-property with an initialiser, which behaves the same for callers.
 * WPF matches command bindings by instance, so views must bind these exact objects, not new
 * commands that share a name.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.InventoryDocuments
{
    public class InventoryDocumentUICommands
    {
        public static RoutedUICommand NewInventoryDocument
        {
            get
            {
                return newInventoryDocument;
            }
        }

        /// <summary>
        /// It has the same label as NewInventoryDocument, so users see identical text and only the
        /// instance tells the two apart.
        /// </summary>
        public static RoutedUICommand NewInventoryDocumentWithMenu
        {
            get
            {
                return newInventoryDocumentWithMenu;
            }
        }

        /// <summary>
        /// This is the temporary-document counterpart of the new command, with its own instance and
        /// Name.
        /// </summary>
        public static RoutedUICommand TempNewInventoryDocument
        {
            get
            {
                return tempNewInventoryDocument;
            }
        }

        public static RoutedUICommand EditInventoryDocument
        {
            get
            {
                return editInventoryDocument;
            }
        }

        public static RoutedUICommand EditTempInventoryDocument
        {
            get
            {
                return editTempInventoryDocument;
            }
        }

        /// <summary>
        /// View and edit are separate instances, so a view can bind and enable one without the
        /// other.
        /// </summary>
        public static RoutedUICommand ViewInventoryDocument
        {
            get
            {
                return viewInventoryDocument;
            }
        }

        public static RoutedUICommand ShowInventoryDocuments
        {
            get
            {
                return showInventoryDocuments;
            }
        }

        /// <summary>
        /// Adding and removing a filter are separate instances, so a view can enable one and
        /// disable the other through their own CanExecute handlers.
        /// </summary>
        public static RoutedUICommand AddInventoryDocumentsFilter
        {
            get
            {
                return addInventoryDocumentsFilter;
            }
        }

        public static RoutedUICommand RemoveInventoryDocumentsFilter
        {
            get
            {
                return removeInventoryDocumentsFilter;
            }
        }

        /// <summary>
        /// The label is a single dash. WPF gives it no special meaning, so menu-building code
        /// decides how to render it.
        /// </summary>
        public static RoutedUICommand Separator
        {
            get
            {
                return _separator;
            }
        }

        /// <summary>
        /// It is initialised with the other static members. Being get-only, it cannot be reassigned
        /// afterwards, unlike the private fields below, which are writable inside the class.
        /// </summary>
        public static RoutedUICommand ExportGridDataToExcel { get; } =
             new RoutedUICommand("Export do Excela", "ExportGridDataToExcel", typeof(InventoryDocumentUICommands));

        public static RoutedUICommand CopyToClipboard
        {
            get
            {
                return copyToClipboard;
            }
        }

        public static RoutedUICommand DeleteInventoryDocument
        {
            get
            {
                return deleteInventoryDocument;
            }
        }

        public static RoutedUICommand PrintInventoryDocument
        {
            get
            {
                return printInventoryDocument;
            }
        }

        /// <summary>
        /// It has the same Wydruki label as PrintInventoryDocument but a distinct instance and
        /// Name, so each needs its own binding.
        /// </summary>
        public static RoutedUICommand PrintInventoryDocumentNew
        {
            get
            {
                return printInventoryDocumentNew;
            }
        }

        /// <summary>
        /// SelectAll and ReverseSelection here are different objects from the same-named commands
        /// in the delivery and payment classes, so a binding to one does not handle the others.
        /// </summary>
        public static RoutedUICommand SelectAll
        {
            get
            {
                return selectAll;
            }
        }

        public static RoutedUICommand ReverseSelection
        {
            get
            {
                return reverseSelection;
            }
        }

        public static RoutedUICommand ShowAnaliticalDimensionsOfPositions
        {
            get
            {
                return showAnaliticalDimensionsOfPositions;
            }
        }

        public static RoutedUICommand CreateTradeDocument
        {
            get
            {
                return createTradeDocument;
            }
        }

        public static RoutedUICommand InventoryDocumentAttribution
        {
            get
            {
                return inventoryDocumentAttribution;
            }
        }

        /// <summary>
        /// It has the same Dekretacja label as InventoryDocumentAttribution but is a separate
        /// instance with its own Name.
        /// </summary>
        public static RoutedUICommand InventoryDocAttribution
        {
            get
            {
                return inventoryDocAttribution;
            }
        }

        public static RoutedUICommand DeleteInventoryPosition
        {
            get
            {
                return deleteInventoryPosition;
            }
        }

        /// <summary>
        /// Its Name string also appears on commands in DocumentsDetailsViewCommands, but those are
        /// distinct objects, and a binding to one does not catch the others.
        /// </summary>
        public static RoutedUICommand AddManyItems
        {
            get
            {
                return addManyItems;
            }
        }

        public static RoutedUICommand InventoryDocumentCorrection
        {
            get
            {
                return inventoryDocumentCorrection;
            }
        }

        public static RoutedUICommand ShowInventoryDocumentsPositionsCardIndex
        {
            get
            {
                return showInventoryDocumentsPositionsCardIndex;
            }
        }

        /// <summary>
        /// It carries the same label as ViewInventoryDocument but is a separate command for opening
        /// a document from the positions card index.
        /// </summary>
        public static RoutedUICommand ViewInventoryDocumentFromPositionCardIndex
        {
            get
            {
                return viewInventoryDocumentFromPositionCardIndex;
            }
        }

        /// <summary>
        /// The property is ShowPreviewCommand, while the command's Name is ShowPreview.
        /// </summary>
        public static RoutedUICommand ShowPreviewCommand
        {
            get
            {
                return showPreviewCommand;
            }
        }

        /// <summary>
        /// Each field passes the Polish label shown to users, the command's Name and the owning
        /// type to the RoutedUICommand constructor.
        /// </summary>
        private static RoutedUICommand newInventoryDocument =
          new RoutedUICommand("Nowy dokument magazynowy", "NewInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand newInventoryDocumentWithMenu =
          new RoutedUICommand("Nowy dokument magazynowy", "NewInventoryDocumentWithMenu", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand tempNewInventoryDocument =
          new RoutedUICommand("Nowy tymczasowy dokument magazynowy", "TempNewInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand editInventoryDocument =
           new RoutedUICommand("Edytuj dokument magazynowy", "EditInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand editTempInventoryDocument =
           new RoutedUICommand("Edytuj Temp", "EditInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand viewInventoryDocument =
           new RoutedUICommand("Przeglądaj dokument magazynowy", "ViewInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand showInventoryDocuments =
           new RoutedUICommand("Pokaż dokumenty magazynowe", "ShowInventoryDocuments", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand addInventoryDocumentsFilter =
          new RoutedUICommand("Dodaj Filtr", "AddInventoryDocumentsFilter", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand removeInventoryDocumentsFilter =
          new RoutedUICommand("Usuń Filtr", "RemoveInventoryDocumentsFilter", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand _separator =
          new RoutedUICommand("-", "Separator", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand copyToClipboard =
          new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand deleteInventoryDocument =
          new RoutedUICommand("Usuń towar", "DeleteInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand printInventoryDocument =
            new RoutedUICommand("Wydruki", "PrintInventoryDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand printInventoryDocumentNew =
            new RoutedUICommand("Wydruki", "PrintInventoryDocumentNew", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand selectAll =
          new RoutedUICommand("Zaznacz wszystkie", "SelectAll", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand reverseSelection =
          new RoutedUICommand("Odwróć selekcję", "ReverseSelection", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand showAnaliticalDimensionsOfPositions =
          new RoutedUICommand("Wymiarowanie pozycji dokumentu", "ShowAnaliticalDimensionsOfPositions", typeof(InventoryDocumentUICommands));

        /// <summary>
        /// The Name here is PublishDocument rather than the property name, which matters to any
        /// code that reads Command.Name.
        /// </summary>
        private static RoutedUICommand createTradeDocument =
          new RoutedUICommand("Dokument handlowy", "PublishDocument", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand inventoryDocumentAttribution =
          new RoutedUICommand("Dekretacja", "InventoryDocumentAttribution", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand inventoryDocAttribution =
          new RoutedUICommand("Dekretacja", "InventoryDocAttribution", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand deleteInventoryPosition =
          new RoutedUICommand("Usuń pozycje", "DeleteInventoryPosition", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand addManyItems =
          new RoutedUICommand("Dodaj kilka pozycji", "AddManyItems", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand inventoryDocumentCorrection =
          new RoutedUICommand("Korekta", "InventoryDocumentCorrection", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand showInventoryDocumentsPositionsCardIndex =
          new RoutedUICommand("Kartoteka pozycji", "ShowInventoryDocumentsPositionsCardIndex", typeof(InventoryDocumentUICommands));

        private static RoutedUICommand viewInventoryDocumentFromPositionCardIndex =
          new RoutedUICommand("Przeglądaj dokument magazynowy", "ViewInventoryDocumentFromPositionCardIndex", typeof(InventoryDocumentUICommands));

        /// <summary>
        /// This field is created last; static field initialisers run in declaration order, though
        /// no field here depends on another.
        /// </summary>
        private static RoutedUICommand showPreviewCommand =
            new RoutedUICommand("Wyświetl podgląd", "ShowPreview", typeof(InventoryDocumentUICommands));
    }
}
