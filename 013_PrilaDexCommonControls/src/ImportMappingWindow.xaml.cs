/*
 * A modal window where the user pairs card fields, held as ImportMapping entries, with column
 * names from an import file, moving each paired name out of the list of available names and back
 * again when it is unpaired. Both lists are the caller's own List instances, so pairing changes
 * them in place, and every change is followed by Items.Refresh because neither the lists nor
 * ImportMapping raise change notifications. The current pairing can be saved, loaded or deleted as
 * a named scheme per user and scheme type through the repository, stored as XML produced by
 * XmlSerializer. ShowImportWindow blocks until the window closes and returns OK only if the OK
 * handler found the required fields paired, after which the caller reads the result from
 * GetImportMappingList.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.SQL.DAL.Repositories;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Interaction logic for ImportMappingWindow.xaml
    /// </summary>
    public partial class ImportMappingWindow : Window
    {
        private readonly IIdentifier userIdentifier;
        private readonly ICommonImportSchemesRepository commonImportSchemesRepository;
        /// <summary>
        /// Holds the caller's list of mappings; it stays that list even after a scheme load
        /// replaces importMappings.
        /// </summary>
        private readonly List<ImportMapping> cardFields;
        /// <summary>
        /// Column names not yet paired; this is the caller's list and is changed in place by
        /// connect, disconnect and load.
        /// </summary>
        private readonly List<string> importFields;
        private readonly ImportSchemeType importSchemeType;

        /// <summary>
        /// Starts as the caller's list but is replaced by a newly deserialized list when a scheme
        /// is loaded.
        /// </summary>
        private List<ImportMapping> importMappings = new List<ImportMapping>();

        /// <summary>
        /// Set only by the OK handler after the required-field check passes, and read by
        /// ShowImportWindow once the dialog closes.
        /// </summary>
        public bool userConfirmMapping = false;

        // Liczba pól wymaganych dla schematu importu danych z towarami.
        private readonly int RequiredProductFieldsCount = 1;

        // Liczba pól wymaganych dla schematu importu danych z kontrahentami.
        private readonly int RequiredContractorFieldsCount = 2;

        public ImportMappingWindow(ImportSchemeType schemeType, List<ImportMapping> cardFieldsList, List<string> importFieldsList)
        {
            InitializeComponent();

            cardFields = cardFieldsList;
            importFields = importFieldsList;

            importMappings = cardFieldsList;

            importSchemeType = schemeType;

            CardFieldsListLV.ItemsSource = importMappings;
            ImportFieldsListLV.ItemsSource = importFields;

            FLoginService.GetCurrentUserIdWithoutLogon(out userIdentifier);

            commonImportSchemesRepository = new CommonImportSchemesRepository();
            // Only schemes stored for this user and this scheme type, cast to short, are offered
            // in the list.
            SchemesListLV.ItemsSource = commonImportSchemesRepository.GetAllImportScheme(userIdentifier.IntId, (short)schemeType);
        }

        /// <summary>
        /// After a scheme load this returns the deserialized list, not the one passed to the
        /// constructor.
        /// </summary>
        public List<ImportMapping> GetImportMappingList()
        {
            return importMappings;
        }

        /// <summary>
        /// ShowDialog blocks, so the flag is read only after the window has closed; Cancel, or
        /// closing the window, yields Cancel.
        /// </summary>
        public MessageResult ShowImportWindow()
        {
            ShowDialog();

            if (userConfirmMapping)
                return MessageResult.OK;

            return MessageResult.Cancel;
        }

        /// <summary>
        /// True as soon as one entry has a non-empty ImportField; an empty list gives false.
        /// </summary>
        public bool MappingExists()
        {
            bool mappingExists = false;

            foreach (var importMapping in importMappings)
            {
                if (!string.IsNullOrEmpty(importMapping.ImportField))
                {
                    mappingExists = true;
                    break;
                }
            }

            return mappingExists;
        }

        /// <summary>
        /// The name text box is the key that load, save and delete use, so picking a scheme fills
        /// it, while clearing the selection leaves the old text in place.
        /// </summary>
        private void ListViewSchemesList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var selectedScheme = SchemesListLV.SelectedItem as CommonImportSchemes;

            if (selectedScheme != null)
                SelectedSchemeNameTB.Text = selectedScheme.SchemeName;
        }

     
        /// <summary>
        /// Sprawdzenie, czy połączono wszystkie wymaganie wymagane do importu pola.
        /// </summary>
        /// <returns>Informacja zwrotna, czy wymagane pola zostały połączone.</returns>
        private bool AreRequiredFieldsMapped()
        {
            // Counts paired entries whose DatabaseField is a required one, then compares the count
            // exactly. For Contractor, pairing Name but not Shortcut gives 1, which is not 2, so
            // the check fails. For Product, two paired entries with Shortcut would give 2, which
            // also fails. Any other scheme type always returns false.
            bool hasRequiredFields = false;
            int mappedRequiredFieldsCount = 0;
            int mappedRequiredContractorFieldsCount = 0;

            foreach (var importMapping in importMappings)
            {
                if (!string.IsNullOrEmpty(importMapping.ImportField))
                {
                    // Entries with a null or empty ImportField were skipped above, so only paired
                    // fields are counted here.
                    if (importSchemeType == ImportSchemeType.Product)
                    {
                        if (importMapping.DatabaseField == "Shortcut")
                            mappedRequiredFieldsCount++;
                    }
                    else if (importSchemeType == ImportSchemeType.Contractor)
                    {
                        if (importMapping.DatabaseField == "Name")
                            mappedRequiredContractorFieldsCount++;

                        if (importMapping.DatabaseField == "Shortcut")
                            mappedRequiredContractorFieldsCount++;
                    }
                }
            }

            if (importSchemeType == ImportSchemeType.Product)
            {
                if (mappedRequiredFieldsCount == RequiredProductFieldsCount)
                    hasRequiredFields = true;
                else
                    hasRequiredFields = false;
            }
            else if (importSchemeType == ImportSchemeType.Contractor)
            {
                if (mappedRequiredContractorFieldsCount == RequiredContractorFieldsCount)
                    hasRequiredFields = true;
                else
                    hasRequiredFields = false;
            }

            return hasRequiredFields;
        }

        /// <summary>
        /// On failure the message lists every required field for the type rather than only the
        /// missing ones, and for other types the list is empty.
        /// </summary>
        private void OkButton(object sender, RoutedEventArgs e)
        {
            string requiredFieldsList = string.Empty;

            if (AreRequiredFieldsMapped())
            {
                userConfirmMapping = true;
                this.Close();
            }
            else
            {
                if (importSchemeType == ImportSchemeType.Product)
                {
                    requiredFieldsList = "Kod";
                }
                else if (importSchemeType == ImportSchemeType.Contractor)
                {
                    requiredFieldsList = "Nazwa, Kod";
                }

                MessageBox.Show($"Nie połączono wymaganych pól: {requiredFieldsList}.", "Odwzorowanie importowanych pól", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void CancelButton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Pairing needs a card field and a column name selected; the name is removed from the
        /// available list so it cannot be paired twice.
        /// </summary>
        private void ConnectButton(object sender, RoutedEventArgs e)
        {
            ImportMapping importMapping = CardFieldsListLV.SelectedItem as ImportMapping;

            if (ImportFieldsListLV.SelectedItem != null)
            {
                string importFieldValue = ImportFieldsListLV.SelectedItem.ToString();

                if (importMapping != null && !string.IsNullOrEmpty(importFieldValue))
                {
                    importMapping.ImportField = importFieldValue;
                    // A refresh is needed because ImportMapping raises no property change, so the
                    // list view would otherwise keep showing the old text.
                    CardFieldsListLV.Items.Refresh();

                    importFields.Remove(importMapping.ImportField);
                    ImportFieldsListLV.Items.Refresh();

                    // The selected card field is now paired, which matches the rule the selection
                    // handler applies.
                    ConnectButtonBtn.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// For each mapping, takes the first available column whose trimmed, lower-cased name
        /// equals the lower-cased CardFieldName, and stores it untrimmed. For example, card field
        /// "Kod" and column " KOD " pair, giving ImportField " KOD ".
        /// </summary>
        private void ConnectAllButton(object sender, RoutedEventArgs e)
        {
            foreach (var importMapping in importMappings)
            {
                foreach (var field in importFields)
                {
                    if (importMapping.CardFieldName.ToLower() == field.ToLower().Trim())
                    {
                        importMapping.ImportField = field;

                        importFields.Remove(field);
                        ImportFieldsListLV.Items.Refresh();

                        // Leaving the inner loop right after Remove is required, because changing
                        // a List during foreach makes the next step of the enumerator throw.
                        break;
                    }
                }
            }

            CardFieldsListLV.Items.Refresh();
        }

        /// <summary>
        /// Each selected, paired entry gives its column name back to the end of the available list
        /// and has its ImportField cleared to an empty string.
        /// </summary>
        private void DisconnectButton(object sender, RoutedEventArgs e)
        {
            if (CardFieldsListLV.SelectedItems != null && CardFieldsListLV.SelectedItems.Count > 0)
            {
                foreach (var selectedField in CardFieldsListLV.SelectedItems)
                {
                    ImportMapping importMapping = selectedField as ImportMapping;

                    if (importMapping != null && !string.IsNullOrEmpty(importMapping.ImportField))
                    {
                        importFields.Add(importMapping.ImportField);
                        ImportFieldsListLV.Items.Refresh();

                        importMapping.ImportField = string.Empty;
                        CardFieldsListLV.Items.Refresh();

                        ConnectButtonBtn.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Loading by the name in the text box replaces the whole mapping list with the stored one
        /// and rebinds the list view to the new instance.
        /// </summary>
        private void LoadSchemeButton(object sender, RoutedEventArgs e)
        {
            CommonImportSchemes importScheme = new CommonImportSchemes();
  
            if (!string.IsNullOrEmpty(SelectedSchemeNameTB.Text))
            {
                importScheme = commonImportSchemesRepository.LoadImportScheme(userIdentifier.IntId, (short)importSchemeType, SelectedSchemeNameTB.Text);

                if (importScheme != null)
                {
                    // Deserialized entries are built with the parameterless constructor, so their
                    // CardFieldName falls back to CardField.
                    importMappings = CreateImportMappingListFromXML(importScheme.Xml);
                    CardFieldsListLV.ItemsSource = importMappings;
                    CardFieldsListLV.Items.Refresh();

                    // Column names used by the loaded scheme are removed from the available list,
                    // but only if the current file actually has them.
                    foreach (var importMapping in importMappings.Where(x => x.ImportField != string.Empty))
                    {
                        if (importFields.Exists(x => x == importMapping.ImportField))
                        {
                            importFields.Remove(importMapping.ImportField);
                        }
                    }

                    ImportFieldsListLV.Items.Refresh();
                }
                else
                {
                    MessageBox.Show("Podany schemat nie istnieje.", "Odwzorowanie importowanych pól", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                MessageBox.Show("Nie podano nazwy schematu.", "Odwzorowanie importowanych pól", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Whatever pairing is current is saved under the typed name for this user and type, then
        /// the scheme list is reloaded so it shows the result.
        /// </summary>
        private void SaveSchemeButton(object sender, RoutedEventArgs e)
        {
            CommonImportSchemes importScheme = new CommonImportSchemes();

            if (!string.IsNullOrEmpty(SelectedSchemeNameTB.Text))
            {
                importScheme.UserId = userIdentifier.IntId;
                importScheme.SchemeType = (short)importSchemeType;
                importScheme.SchemeName = SelectedSchemeNameTB.Text;
                importScheme.Xml = CreateXMLFromImportMappingList(importMappings);

                commonImportSchemesRepository.SaveImportScheme(importScheme);

                SchemesListLV.ItemsSource = commonImportSchemesRepository.GetAllImportScheme(userIdentifier.IntId, (short)importSchemeType);
            }
            else
            {
                MessageBox.Show("Nie podano nazwy schematu.", "Odwzorowanie importowanych pól", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// After deletion the name box is cleared and the list reloaded, so a later load or save
        /// needs a new name.
        /// </summary>
        private void DeleteSchemeButton(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(SelectedSchemeNameTB.Text))
            {
                commonImportSchemesRepository.DeleteScheme(userIdentifier.IntId, (short)importSchemeType, SelectedSchemeNameTB.Text);
                SelectedSchemeNameTB.Text = string.Empty;

                SchemesListLV.ItemsSource = commonImportSchemesRepository.GetAllImportScheme(userIdentifier.IntId, (short)importSchemeType);
            }
            else
            {
                MessageBox.Show("Nie wybrano schematu do usunięcia.", "Odwzorowanie importowanych pól", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// XmlSerializer writes the public read-write properties of each entry, which include
        /// ForegroundColor. CardFieldName is excluded, so a custom card field name is not stored.
        /// </summary>
        public string CreateXMLFromImportMappingList(List<ImportMapping> importMappingList)
        {
            string resultXML = string.Empty;

            XmlSerializer serializer = new XmlSerializer(typeof(List<ImportMapping>));

            TextWriter writer = new StringWriter();

            serializer.Serialize(writer, importMappingList);

            return writer.ToString();
        }

        /// <summary>
        /// Turns XML produced by CreateXMLFromImportMappingList back into a list. A null argument
        /// makes StringReader throw, and malformed XML surfaces as an exception from the
        /// serializer.
        /// </summary>
        public List<ImportMapping> CreateImportMappingListFromXML(string xml)
        {
            List<ImportMapping> result = null;

            XmlSerializer serializer = new XmlSerializer(typeof(List<ImportMapping>));

            // With DTDs prohibited and no resolver, a stored text that contains a DTD is rejected
            // instead of being processed or fetching external content.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };

            using (StringReader reader = new StringReader(xml))
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                result = (List<ImportMapping>)serializer.Deserialize(xmlReader);
            }

            return result;
        }

        /// <summary>
        /// The Connect button is enabled only when the newly selected card field is unpaired; when
        /// several items are added, the last one decides.
        /// </summary>
        private void CardFieldsListLV_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                foreach (var item in e.AddedItems)
                {
                    if (!string.IsNullOrEmpty((item as ImportMapping).ImportField))
                        ConnectButtonBtn.IsEnabled = false;
                    else
                        ConnectButtonBtn.IsEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Model mapowania danych karty używanych do dopasowania kolumny z pliku CSV.
    /// </summary>
    public class ImportMapping
    {
        /// <summary>
        /// Set only by the constructors and not serialized, so it is null for deserialized entries.
        /// </summary>
        private readonly string cardFieldName;
        
        /// <summary>
        /// Ctor.
        /// </summary>
        public ImportMapping()
        {
            cardFieldName = null;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="databaseFiled">Nazwa pola z bazy danych.</param>
        /// <param name="cardField">Nazwa pola (kolumny) na karcie.</param>
        /// <param name="importField">Nazwa pola (kolumny) z pliku CSV.</param>
        /// <param name="foregroundColor">Kolor tekstu pola karty.</param>
        /// <param name="cardFieldName">Nazwa pola karty.</param>
        public ImportMapping(string databaseFiled, string cardField, string importField, System.Windows.Media.Color foregroundColor, string cardFieldName = null)
        {
            DatabaseField = databaseFiled;
            CardField = cardField;
            ImportField = importField;
            ForegroundColor = foregroundColor;
            this.cardFieldName = cardFieldName;
        }

        /// <summary>
        /// The required-field check compares this literally with "Shortcut" and "Name".
        /// </summary>
        public string DatabaseField { get; set; }

        public string CardField { get; set; }

        /// <summary>
        /// A null or empty value means the card field is unpaired; disconnecting sets it to an
        /// empty string.
        /// </summary>
        public string ImportField { get; set; }

        public System.Windows.Media.Color ForegroundColor { get; set; }

        /// <summary>
        /// Nazwa pola karty.
        /// </summary>
        [XmlIgnore]
        public string CardFieldName
        {
            // Falls back to CardField when no separate name was given. For example, new
            // ImportMapping("Shortcut", "Kod", "", color) yields "Kod", and Connect All matches
            // columns against this value.
            get
            {
                if (!string.IsNullOrEmpty(cardFieldName))
                    return cardFieldName;
                else
                    return CardField;
            }
        }
    }
}
