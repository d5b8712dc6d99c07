using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Funkcjonalność obsługi szablonów wewnętrznych systemu
    /// służących do formatowania wyjściowych danych tekstowych.
    /// </summary>
    public class TemplateService
    {
        #region Prywatne klasy pomocnicze

        /// <summary>
        /// Klasa do gromadzenia informacji wykorzystywanych
        /// do wstępnego przygotowania szablonów.
        /// Zawiera informacje o każdym przygotowywanym szablonie.
        /// </summary>
        internal class TemplateData
        {
            private string name;
            private string description;
            private TemplateType type;
            private string contenttype;
            private Stream content;

            internal TemplateData(TemplateType type, string name, string description, string contentType, string content)
            {
                this.type = type;
                this.name = name;
                this.description = description;
                contenttype = contentType;
                // The text is stored as UTF-8 bytes, and GetTemplateText decodes it the same way.
                // The stream starts at position 0.
                this.content = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));
            }

            /// <summary>Nazwa.</summary>
            public string Name { get { return this.name; } }
            /// <summary>Opis sposobu użycia.</summary>
            public string Description { get { return this.description; } }
            /// <summary>Typ szablonu.</summary>
            public TemplateType Type { get { return this.type; } }
            /// <summary>Typ MIME zawartości.</summary>
            public string ContentType { get { return this.contenttype; } }
            /// <summary>Zawartość szablonu.</summary>
            public Stream Content { get { return this.content; } }
        }

        /// <summary>
        /// Klasa do gromadzenia danych stanu inicjalizacji dla danej sesji.
        /// </summary>
        private class ServiceData
        {
            private bool initializing;  // czy trwa aktualnie inicjalizacja w ramach danej sesji
            private BoolLock initialized;  // czy usługa została zainicjowana w ramach danej sesji

            /// <summary>
            /// Domyślny konstruktor tworzący obiekt stanu do dalszej inicjalizacji.
            /// </summary>
            internal ServiceData()
            {
                this.initializing = false;
                this.initialized = new BoolLock(false);
            }

            /// <summary>
            /// Określa, czy trwa aktualnie inicjalizacja usługi.
            /// </summary>
            internal bool Initializing
            {
                get { return this.initializing; }
                set { this.initializing = value; }
            }

            /// <summary>
            /// Określa, czy usługa została inicjalizowana.
            /// </summary>
            internal BoolLock Initialized
            {
                get { return this.initialized; }
                set { this.initialized = value; }
            }
        }

        #endregion Prywatne klasy pomocnicze

        #region Prywatne zmienne statyczne

        /// <summary>
        /// Static, so it is shared by all sessions. It is filled once by PrepareTemplateData and
        /// never cleared.
        /// </summary>
        private static Dictionary<int, TemplateData> _data;  // dane przygotowywanych szablonów

        #endregion Prywatne zmienne statyczne

        #region Prywatne właściwości

        private static ServiceData SessionData
        {
            get
            {
                string skey = typeof(TemplateService).Name;
                // State lives in the current session under the class name. The first access in a
                // session creates and stores a fresh, uninitialized ServiceData.
                ServiceData data = Symfonia.Common.Defs.FCommonServer.CurrentSession.GetData<ServiceData>(skey);
                if (data == null)
                {
                    data = new ServiceData();
                    Symfonia.Common.Defs.FCommonServer.CurrentSession[skey] = data;
                }

                return data;
            }
        }

        private static bool Initializing
        {
            get { return SessionData.Initializing; }
            set { SessionData.Initializing = value; }
        }

        private static BoolLock Initialized
        {
            get { return SessionData.Initialized; }
            set { SessionData.Initialized = value; }
        }

        #endregion Prywatne właściwości

        #region Funkcjonalność zwiazana z operacjami inicjalizacji usługi

        /// <summary>
        /// Inicjalizuje usługę.
        /// </summary>
        public static IResult Initialize()
        {
            CResult result = new CResult("TemplateService.Initialize");
            // The lock object is the per-session BoolLock, so only calls within the same session
            // are serialized. Initialized and Initializing are both kept per session.
            lock (Initialized)
            {
                //jeżeli usługa jest już zainicjalizowana
                if (Initialized) return result;

                //jeżeli usługa jest właśnie inicjalizowana
                if (Initializing) return result;

                //uniknięcie powrotnej rekursji inicjalizacji
                try
                {
                    Initializing = true;

                    if (result.Check(PrepareTemplates()).Error) return result;

                    //ustawienie stanu usługi jako zainicjalizowanej
                    Initialized.State = result.Success;
                }
                catch (Exception ex)
                {
                    result.Add(ex);
                }
                finally
                {

                    // Cleared in finally so that an exception does not leave the session stuck in
                    // the initializing state. If it did, every later Initialize would return
                    // without doing anything.
                    Initializing = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Deinicjalizuje usługę.
        /// </summary>
        public static IResult Deinitialize()
        {
            CResult result = new CResult("TemplateService.Deinitialize");
            lock (Initialized)
            {
                //jeżeli usługa nie jest zainicjalizowana
                if (!Initialized) return result;

                //jeżeli usługa jest właśnie inicjalizowana
                if (Initializing) return result;

                //uniknięcie powrotnej rekursji inicjalizacji
                try
                {
                    Initializing = true;
                    
                    //ustawienie stanu usługi jako niezainicjalizowanej
                    Initialized.State = false;
                }
                catch (Exception ex)
                {
                    result.Add(ex);
                }
                finally
                {

                    Initializing = false;
                }
            }
            return result;
        }

        #region Funkcjonalność instalacji systemu

        /// <summary>
        /// Rejestruje encje usługi.
        /// </summary>
        public static IResult RegisterEntities()
        {
            CResult result = new CResult("TemplateService.RegisterEntities");
            try
            {
                foreach (System.Data.DataSet dataset in GetDataSetsForUpgradeByVersion(null))
                {
                    if (result.Check(Symfonia.Common.DAL.DALFRegistration.RegisterEntitiesDefault(dataset, false)).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Zwraca listę datasetów do wykonania dla danej wersji upgrade'u
        /// </summary>
        /// <param name="upgradeVersion"></param>
        /// <returns></returns>
        public static IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(SystemVersion upgradeVersion)
        {
            List<System.Data.DataSet> data = new List<System.Data.DataSet>();
            //nowa instalacja--> szablony wewnetrzne od 1 wersji
            if (upgradeVersion == null)
            {
                data.Add(new DataSetTemplates());
            }
            else if (upgradeVersion.Equals(UpgradeVersionManager.SystemVersionEDS_2013_1))
            {
                data.Add(new DataSetTemplates());
            }
            return data;
        }

        /// <summary>
        /// Zwraca listę usuniętych tabel dla danej wersji upgrade'u
        /// </summary>
        /// <param name="upgradeVersion"></param>
        /// <returns></returns>
        public static IList<System.Data.DataTable> GetRemovedDataTablesForUpgradeByVersion(SystemVersion upgradeVersion)
        {
            List<System.Data.DataTable> data = new List<System.Data.DataTable>();
            if (upgradeVersion == null)
            {
                //nic nie zwracam bo mamy swieza instalacje
            }
            else if (upgradeVersion.Equals(UpgradeVersionManager.SystemVersionEDS_2013_1))
            {
                data.Add(new DataSetTemplates.TemplatesDataTable());
            }
            return data;
        }

        /// <summary>
        /// Aktualizacja modułu dokumentów
        /// </summary>
        /// <param name="upgradeToVersion"></param>
        /// <returns></returns>
        public static IResult Upgrade(ApplicationVersion upgradeToVersion)
        {
            CResult result = new CResult("Upgrade");

            try
            {
                foreach (var sv in upgradeToVersion.GetSystemVersionToUpgrade(null))
                {
                    // Templates are prepared again only when the upgrade path includes this system
                    // version. Other versions leave them as they are.
                    if (sv.Equals(PrilaDex.Tools.UpgradeVersionManager.SystemVersion_EDM_2013_Forte_2013))
                    {
                        if (result.Check(PrepareTemplates()).Error) return result;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Instalacja szablonów.
        /// </summary>
        public static IResult Install()
        {
            CResult result = new CResult("TemplateService.Install");
            try
            {
                //przygotowanie szablonów
                if (result.Check(PrepareTemplates()).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        #endregion Funkcjonalność instalacji systemu

        #endregion Funkcjonalność związana z operacjami inicjalizacji usługi

        #region Funkcjonalność operacji na szablonach

        /// <summary>
        /// Zwraca listę aktywnych szablonów danego typu.
        /// </summary>
        /// <param name="type">Interesujący typ szablonów.</param>
        /// <param name="templates">Lista aktywnych szablonów.</param>
        public static IResult GetActiveTemplates(TemplateType type, out ICollection<ITemplateDefinition> templates)
        {
            CResult result = new CResult("TemplateService.GetActiveTemplates");
            templates = null;
            try
            {
                DataSetTemplates.TemplatesDataTable templatesTable = new DataSetTemplates.TemplatesDataTable();
                List<ICondition> conditions = new List<ICondition>();
                conditions.Add(new CCondition(templatesTable.ActiveColumn, true));
                conditions.Add(new CCondition(templatesTable.TypeColumn, (int)type));
                List<ITemplateDefinition> templatesResult = null;
                if (result.Check(ReadTemplates(conditions, out templatesResult)).Error) return result;
                // The list is copied before it is returned. If the table cast failed,
                // templatesResult is null and this line throws, which is caught below.
                templates = new List<ITemplateDefinition>(templatesResult);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Zwraca aktywny szablon domyślny wskazanego typu.
        /// </summary>
        /// <param name="type">Typ interesujących szablonów.</param>
        /// <param name="template">Szablon danego typu.</param>
        public static IResult GetDefaultActiveTemplate(TemplateType type, out ITemplateDefinition template)
        {
            CResult result = new CResult("TemplateService.GetActiveTemplates");
            template = null;
            try
            {
                DataSetTemplates.TemplatesDataTable templatesTable = new DataSetTemplates.TemplatesDataTable();
                List<ICondition> conditions = new List<ICondition>();
                conditions.Add(new CCondition(templatesTable.ActiveColumn, true));
                conditions.Add(new CCondition(templatesTable.TypeColumn, (int)type));
                conditions.Add(new CCondition(templatesTable.DefaultColumn, true));
                List<ITemplateDefinition> templatesResult = null;
                if (result.Check(ReadTemplates(conditions, out templatesResult)).Error) return result;
                // With several active default templates of one type, the first row returned is
                // used.
                if (templatesResult.Count > 0)
                {
                    template = templatesResult[0];
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Zwraca treść dla wskazanego typu szablonu domyślnego.
        /// </summary>
        /// <param name="type">Interesujące szablony.</param>
        public static string GetSafeDefaultActiveTemplate(TemplateType type)
        {
            try
            {
                ITemplateDefinition template = null;
                CResult.Verify(GetDefaultActiveTemplate(type, out template));
                // The fallback is any active template of the type, so a missing default does not
                // leave the text empty.
                if (template == null)
                {
                    //nie ma szablonu wskazanego jako domyślny wystraczy że jest jakiś aktywny
                    ICollection<ITemplateDefinition> templates = null;
                    CResult.Verify(GetActiveTemplates(type, out templates));
                    if (templates != null && templates.Count > 0)
                    {
                        template = new List<ITemplateDefinition>(templates)[0];
                    }
                }

                // An empty string means no active template exists. Callers treat it as "no
                // substitution".
                if (template == null)
                {
                    //nie ma żadnych aktywnych szablonów więc nie będzie zamiany
                    return "";
                }
                return GetTemplateText(template);
            }
            catch (BadResultException)
            {
                return "";
            }
        }

        /// <summary>
        /// Zwraca treść przekazanej definicji szablonu.
        /// </summary>
        /// <param name="definition">Definicja szablonu.</param>
        /// <returns>Text szablonu.</returns>
        public static string GetTemplateText(ITemplateDefinition definition)
        {
            // Throws instead of returning a result, unlike the other methods in this class.
            if (definition == null || definition.Content == null) throw new ArgumentException("Podana definicja szablonu nie zawiera treści");
            //czytanie dancyh szablonu
            Stream contentStream = definition.Content;
            // The content is decoded as UTF-8, which matches how TemplateData encodes the factory
            // text.
            return System.Text.Encoding.UTF8.GetString(StreamUtilities.ReadFully(contentStream));
        }

        /// <summary>
        /// Zapisuje przekazany szablon systemowy.
        /// </summary>
        /// <param name="template">Szablon do zapisania.</param>
        public static IResult SaveTemplate(ITemplateDefinition template)
        {
            CResult result = new CResult("TemplateService.SaveTemplate");
            try
            {
                DataSetTemplates.TemplatesDataTable templateTable = new DataSetTemplates.TemplatesDataTable();
                DataSetTemplates.TemplatesRow templateRow = null;
                // A virtual identifier means the template is not stored yet. A new row is created
                // with a fresh Guid, and Type, Predefined and ContentType are fixed only at
                // creation.
                if (template.Id.Kind == IdentifierKind.Virtual)
                {
                    templateRow = templateTable.NewTemplatesRow();
                    templateRow.Type = (int)template.Type;
                    templateRow.Guid = Guid.NewGuid();
                    templateRow.Predefined = template.Predefined;
                    templateRow.ContentType = template.ContentType;
                }
                else
                {
                    if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(templateTable, new ICondition[] { DALMaker.MakeIdentifierCondition(template.Id, templateTable.IdColumn, templateTable.GuidColumn) }))).Error) return result; ;
                    // A stored identifier must match a row. No match is raised as an exception and
                    // reported through the result.
                    if (templateTable.Rows == null || templateTable.Rows.Count == 0) throw new Exception("Błąd odczytu szablonu teoretycznie istniejącego!");
                    templateRow = templateTable.Rows[0] as DataSetTemplates.TemplatesRow;
                }
                templateRow.Name = template.Name;
                templateRow.Description = template.Description;
                templateRow.Default = template.Default;
                templateRow.Active = template.Active;
                templateRow.ContentSize = template.ContentSize;
                // The whole stream is read from its current position. ContentSize is copied from
                // the definition and is not recomputed from these bytes.
                templateRow.Content = StreamUtilities.ReadFully(template.Content);
                templateRow.Version = template.Version;

                if (template.Id.Kind == IdentifierKind.Virtual)
                {
                    // Only a new row is added to the table. An existing row was loaded by the read
                    // above and is saved as a modification.
                    templateTable.AddTemplatesRow(templateRow);
                }
                if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", templateTable))).Error) return result; ;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Funkcjonalność operacji na szablonach

        #region Prywatnie funkcjonalność operacji na szablonach

        private static void PrepareTemplateData()
        {
            if (_data == null)
            {
                _data = new Dictionary<int, TemplateData>();
            }
            // Filled only while empty, so repeated calls keep the first set of entries. The keys
            // are only an order; templates are matched in the database by type, predefined flag
            // and content type.
            if (_data.Count == 0)
            {
                //treść umowy dla faktur podpisanych podpisem elektronicznym
                _data.Add(0, new TemplateData(TemplateType.AgreementTemplateSignature, "Treść umowy, podpis", "Szablon treści umowy dla faktur podpisanych podpisem elektronicznym.", "rtf", TemplatesRes.AgreementTemplateSignature));
                //treść umowy dla faktur opatrzonych pieczęcią elektroniczną
                _data.Add(1, new TemplateData(TemplateType.AgreementTemplateStamp, "Treść umowy, pieczęć", "Szablon treści umowy dla faktur opatrzonych pieczęcią elektroniczną.", "rtf", TemplatesRes.AgreementTemplateStamp));
                //treść aneksu do umowy
                _data.Add(2, new TemplateData(TemplateType.AgreementAnnexTemplate, "Treść aneksu do umowy", "Szablon treści aneksu do umowy.", "txt", TemplatesRes.AgreementAnnexTemplate));
                //temat wiadomości dla wysyłania faktury
                _data.Add(3, new TemplateData(TemplateType.SalesDocumentMsgSubject, "Temat wiadomości dla wysyłania faktury", "Szablon tematu wiadomości dla wysyłania faktury mailem.", "txt", TemplatesRes.SalesDocumentMsgSubject));
                //treść wiadomości dla wysyłania faktury
                _data.Add(4, new TemplateData(TemplateType.SalesDocumentMsgText, "Treść wiadomości dla wysyłania faktury", "Szablon treści wiadomości dla wysyłania faktury mailem.", "txt", TemplatesRes.SalesDocumentMsgText));
                //temat wiadomości dla wysyłania wielu faktur
                _data.Add(5, new TemplateData(TemplateType.MultiSalesDocsMsgSubject, "Temat wiadomości dla wysyłania kilku faktur", "Szablon tematu wiadomości dla wysyłania kilku faktur mailem.", "txt", TemplatesRes.MultiSalesDocsMsgSubject));
                //treść wiadomości dla wysyłania wielu faktur
                _data.Add(6, new TemplateData(TemplateType.MultiSalesDocsMsgText, "Treść wiadomości dla wysyłania kilku faktur", "Szablon treści wiadomości dla wysyłania kilku faktur mailem.", "txt", TemplatesRes.MultiSalesDocsMsgText));
                //temat wiadomości dla wysyłania umowy
                _data.Add(7, new TemplateData(TemplateType.AgreementMsgSubject, "Temat wiadomości dla wysyłania umowy", "Szablon tematu wiadomości dla wysyłania umowy mailem.", "txt", TemplatesRes.AgreementMsgSubject));
                //treść wiadomości dla wysyłania umowy
                _data.Add(8, new TemplateData(TemplateType.AgreementMsgText, "Treść wiadomości dla wysyłania umowy", "Szablon treści wiadomości dla wysyłania umowy mailem.", "txt", TemplatesRes.AgreementMsgText));
                //temat wiadomości dla wysyłania aneksu do umowy
                _data.Add(9, new TemplateData(TemplateType.AgreementAnnexMsgSubject, "Temat wiadomości dla wysyłania aneksu do umowy", "Szablon tematu wiadomości dla wysyłania aneksu do umowy mailem.", "txt", TemplatesRes.AgreementAnnexMsgSubject));
                //treść wiadomości dla wysyłania aneksu do umowy
                _data.Add(10, new TemplateData(TemplateType.AgreementAnnexMsgText, "Treść wiadomości dla wysyłania aneksu do umowy", "Szablon treści wiadomości dla wysyłania aneksu do umowy mailem.", "txt", TemplatesRes.AgreementAnnexMsgText));
                //temat wiadomości dla wysyłania innego dokumentu
                _data.Add(11, new TemplateData(TemplateType.OtherDocumentMsgSubject, "Temat wiadomości dla wysyłania dokumentu", "Szablon tematu wiadomości dla wysyłania innego dokumentu mailem.", "txt", TemplatesRes.OtherDocumentMsgSubject));
                //treść wiadomości dla wysyłania innego dokumentu
                _data.Add(12, new TemplateData(TemplateType.OtherDocumentMsgText, "Treść wiadomości dla wysyłania dokumentu", "Szablon treści wiadomości dla wysyłania innego dokumentu mailem.", "txt", TemplatesRes.OtherDocumentMsgText));
                //temat wiadomości dla wysyłania wielu innych dokumentów
                _data.Add(13, new TemplateData(TemplateType.MultiOtherDocsMsgSubject, "Temat wiadomości dla wysyłania kilku dokumentów", "Szablon tematu wiadomości dla wysyłania kilku innych dokumentów mailem.", "txt", TemplatesRes.MultiOtherDocsMsgSubject));
                //treść wiadomości dla wysyłania wielu innych dokumentów
                _data.Add(14, new TemplateData(TemplateType.MultiOtherDocsMsgText, "Treść wiadomości dla wysyłania kilku dokumentów", "Szablon treści wiadomości dla wysyłania kilku innych dokumentów mailem.", "txt", TemplatesRes.MultiOtherDocsMsgText));
                //temat wiadomości dla wysyłania dokumentu do US ze szczególnym uwzględnieniem sprzedaży
                _data.Add(15, new TemplateData(TemplateType.TaxOfficeSaleMsgSubject, "Temat wiadomości dla wysyłania dokumentów", "Szablon tematu wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.TaxOfficeSaleMsgSubject));
                //treść wiadomości dla wysyłania dokumentu do US ze szczególnym uwzględnieniem sprzedaży
                _data.Add(16, new TemplateData(TemplateType.TaxOfficeSaleMsgText, "Treść wiadomości dla wysyłania dokumentów", "Szablon treści wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.TaxOfficeSaleMsgText));
                //temat wiadomości dla wysyłania dokumentu do US ze szczególnym uwzględnieniem zakupu
                _data.Add(17, new TemplateData(TemplateType.TaxOfficePurchaseMsgSubject, "Temat wiadomości dla wysyłania dokumentów", "Szablon tematu wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.TaxOfficePurchaseMsgSubject));
                //treść wiadomości dla wysyłania dokumentu do US ze szczególnym uwzględnieniem zakupu
                _data.Add(18, new TemplateData(TemplateType.TaxOfficePurchaseMsgText, "Treść wiadomości dla wysyłania dokumentów", "Szablon treści wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.TaxOfficePurchaseMsgText));
                //temat wiadomości dla wysyłania dokumentów kontroli skarbowej dotyczących sprzedaży
                _data.Add(19, new TemplateData(TemplateType.FiscalControlSalesMsgSubject, "Temat wiadomości dla wysyłania dokumentów", "Szablon tematu wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.FiscalControlSalesMsgSubject));
                //treść wiadomości dla wysyłania dokumentów kontroli skarbowej dotyczących sprzedaży
                _data.Add(20, new TemplateData(TemplateType.FiscalControlSalesMsgText, "Treść wiadomości dla wysyłania dokumentów", "Szablon treści wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.FiscalControlSalesMsgText));
                //temat wiadomości dla wysyłania dokumentów kontroli skarbowej dotyczących zakupu
                _data.Add(21, new TemplateData(TemplateType.FiscalControlPurchaseMsgSubject, "Temat wiadomości dla wysyłania dokumentów", "Szablon tematu wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.FiscalControlPurchaseMsgSubject));
                //treść wiadomości dla wysyłania dokumentów kontroli skarbowej dotyczących zakupu
                _data.Add(22, new TemplateData(TemplateType.FiscalControlPurchaseMsgText, "Treść wiadomości dla wysyłania dokumentów", "Szablon treści wiadomości dla wysyłania dokumentów mailem.", "txt", TemplatesRes.FiscalControlPurchaseMsgText));

            }
        }

        /// <summary>
        /// Odczytuje plik z dysku dla zadanej definicji.
        /// </summary>
        /// <param name="data">Definicja pliku z dysku.</param>
        /// <param name="template">Definicja otwartego pliku z dysku.</param>
        private static IResult ReadTemplateFile(TemplateData data, out TemplateDefinition template)
        {
            CResult result = new CResult("ReadTemplateFile");
            template = null;
            try
            {
                //odczytanie ścieżki do plików szablonów
                string templateFolder = ApplicationLineResourcesManager.GetDataFolderSpecializedPath(@"DocumentSystemTemplates");

                // A missing folder is not an error. The call succeeds with template left null.
                if (Directory.Exists(templateFolder))
                {
                    // poszukanie plików szablonów
                    string[] filePaths = Directory.GetFiles(templateFolder, GetTemplateFileName(data.Type) + @".*");

                    //wybranie pliku szablonu pierwszeństwo dla txt
                    string filePath = filePaths.FirstOrDefault(f => Path.GetExtension(f) == ".txt") ??
                    filePaths.FirstOrDefault(f => Path.GetExtension(f) == ".rtf");

                    //jezeli plik istnieje to odczyt contentu
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        template = new TemplateDefinition(data.Type, data.Name, data.Description,
                            Path.GetExtension(filePath).Replace(".", ""), new MemoryStream(File.ReadAllBytes(filePath)));
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }


        /// <summary>
        /// Pobiera nazwę pliku szablonu na podstawie typu.
        /// </summary>
        /// <param name="type">Typ szablonu</param>
        private static string GetTemplateFileName(TemplateType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// Przygotowuje szablony do działania.
        /// </summary>
        private static IResult PrepareTemplates()
        {
            CResult result = new CResult("PrepareTemplates");
            try
            {
                PrepareTemplateData();
                // Runs once per factory template, key order 0..22. A failure at any step returns
                // at once, so templates later in the order stay untouched until the next run.
                foreach (TemplateData templateData in _data.Values)
                {
                    // odczytanie szablonu plikowego
                    TemplateDefinition plTemplateData = null;
                    if (result.Check(ReadTemplateFile(templateData, out plTemplateData)).Error) return result;

                    //dla szablonów plikowych musi być zgodność nazwy contentu
                    if (plTemplateData != null && plTemplateData.ContentSize > 0)
                    {
                        // sprawdzenie szablonu fabrycznego dla szablonu plikowego
                        TemplateDefinition defaultOverridePlTemplateExists = null;
                        // The stored file template is looked up with predefined = false and the
                        // file's own extension. A .txt and an .rtf override for the same type are
                        // therefore separate rows.
                        if (result.Check(CheckTemplateExisting(plTemplateData.Type, false, plTemplateData.ContentType, out defaultOverridePlTemplateExists)).Error) return result; ;
                        if (defaultOverridePlTemplateExists == null)
                        {
                            // nie istnieje szablon do nadpisania - utwórz właściwy
                            if (result.Check(SaveTemplate(plTemplateData)).Error) return result; ;
                        }
                        else
                        {
                            //szablon istnieje sprawdź czy jest inny - po długości. Symfonia tworzy szablony pobierajac je z resources
                            bool sameContent = defaultOverridePlTemplateExists.ContentSize == plTemplateData.ContentSize;

                            if (sameContent)
                            {
                                // jeżeli długości szablonów są identyczne to zastosuj algorytm rozwijania strumieni
                                MemoryStream newPlTemplateMemoryStream = plTemplateData.Content as MemoryStream;
                                // Content may be some other stream type, so it is copied into a
                                // MemoryStream before ToArray. The copy starts from the stream's
                                // current position.
                                if (newPlTemplateMemoryStream == null)
                                {
                                    newPlTemplateMemoryStream = new MemoryStream();
                                    plTemplateData.Content.CopyTo(newPlTemplateMemoryStream);
                                }
                                MemoryStream oldTemplateMemoryStream = defaultOverridePlTemplateExists.Content as MemoryStream;
                                if (oldTemplateMemoryStream == null)
                                {
                                    oldTemplateMemoryStream = new MemoryStream();
                                    defaultOverridePlTemplateExists.Content.CopyTo(oldTemplateMemoryStream);
                                }

                                //odczyt danych
                                byte[] newTemplateData = newPlTemplateMemoryStream.ToArray();
                                byte[] oldTemplateData = oldTemplateMemoryStream.ToArray();

                                //porównanie danych
                                sameContent = oldTemplateData.SequenceEqual(newTemplateData);
                            }

                            //jeżeli treść się nie pokrywa to trzeba uaktualnić aktywny
                            if (!sameContent)
                            {
                                // A changed file re-activates the stored override and bumps its
                                // version, even if it had been switched off. Equal content leaves
                                // the row, including its Active flag, as it is.
                                defaultOverridePlTemplateExists.Active = true;
                                defaultOverridePlTemplateExists.Content = plTemplateData.Content;
                                defaultOverridePlTemplateExists.Version++;
                                if (result.Check(SaveTemplate(defaultOverridePlTemplateExists)).Error) return result;
                            }
                        }

                        // wyszukanie szablonu innego niż plikowy
                        TemplateDefinition templateExists = null;
                        // With a file override present, the factory row of the same type and
                        // extension loses its default flag. Only this one row is changed; factory
                        // rows with another extension keep theirs.
                        if (result.Check(CheckTemplateExisting(plTemplateData.Type, true, plTemplateData.ContentType, out templateExists)).Error) return result; ;


                        if (templateExists != null)
                        {
                            //jeżeli istnieje to odznaczamy domyślnie tak jak powinno być przy szablonach plikowych
                            templateExists.Default = false;
                            if (result.Check(SaveTemplate(templateExists)).Error) return result; ;
                        }
                    }

                    // odczytaj definicję wewnętrzną szablonu
                    TemplateDefinition template = new TemplateDefinition(templateData);
                    // odczytanie szablonu wewnętrznego
                    TemplateDefinition templateExistingLocal = null;
                    // The factory template is always checked, whether or not a file override
                    // exists. This keeps the built-in text current alongside any override.
                    if (result.Check(CheckTemplateExisting(templateData.Type, true, templateData.ContentType, out templateExistingLocal)).Error) return result;

                    // sprawdzenie czy szablon istnieje
                    if (templateExistingLocal == null)
                    {
                        // jeżeli nie to dodajemy
                        if (result.Check(SaveTemplate(template)).Error) return result; ;
                    }
                    else
                    {
                        // The factory row is rewritten only when the byte length differs. A
                        // resource change that keeps the same length is not picked up here.
                        if (templateExistingLocal.ContentSize != template.ContentSize)
                        {
                            //content właśnie z etykietki lub nowy z resources
                            templateExistingLocal.Content = template.Content;
                            templateExistingLocal.Version++;
                            if (result.Check(SaveTemplate(templateExistingLocal)).Error) return result; ;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Sprawdzenie czy szablon o zdefiniowanych parametrach istnieje w systemie.
        /// </summary>
        /// <param name="type">Typ szablonu</param>
        /// <param name="predefined">Szablon fabryczny?</param>
        /// <param name="contentType">Rozszerzenie pliku zawartości szablonu</param>
        /// <param name="definition">Odczytany obiekt szablonu</param>
        /// <returns>Szablon istnieje, nie istnieje</returns>
        private static IResult CheckTemplateExisting(TemplateType type, bool predefined, string contentType, out TemplateDefinition definition)
        {
            CResult result = new CResult("ReadTemplate");
            definition = null;
            try
            {
                DataSetTemplates.TemplatesDataTable templatesTable = new DataSetTemplates.TemplatesDataTable();
                List<ICondition> conditions = new List<ICondition>();
                conditions.Add(new CCondition(templatesTable.TypeColumn, (int)type));
                conditions.Add(new CCondition(templatesTable.PredefinedColumn, predefined));
                conditions.Add(new CCondition(templatesTable.ContentTypeColumn, contentType));
                List<ITemplateDefinition> templatesResult = null;
                if (result.Check(ReadTemplates(conditions, out templatesResult)).Error) return result;
                // Only the first matching row is used. Any further rows with the same type,
                // predefined flag and content type are ignored.
                if (templatesResult.Count > 0)//powinien być jeden lub zero ( a nie wiecej )
                {
                    // The row is wrapped in a new TemplateDefinition, so callers edit this object
                    // and must save it to persist changes.
                    definition = new TemplateDefinition(templatesResult[0]);
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Odczytuje szablon na podstawie komórki.
        /// </summary>
        /// <param name="row">Komórka szablonów.</param>
        /// <param name="definition">Odczytana definicja.</param>
        private static IResult ReadTemplate(DataSetTemplates.TemplatesRow row, out TemplateDefinition definition)
        {
            CResult result = new CResult("ReadTemplate");
            definition = null;
            try
            {
                definition = new TemplateDefinition(row);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Odczytuje szablony z bazy danych.
        /// </summary>
        /// <param name="conditions">Warunki odczytu</param>
        /// <param name="definitions">Odczytane definicje.</param>
        private static IResult ReadTemplates(List<ICondition> conditions, out List<ITemplateDefinition> definitions)
        {
            CResult result = new CResult("TemplateService.ReadTemplates");
            definitions = null;
            try
            {
                DataSetTemplates.TemplatesDataTable templateTable = new DataSetTemplates.TemplatesDataTable();
                CDALRequest request = new CDALRequest(templateTable, conditions.ToArray());
                IDALResult dalresult = Symfonia.Common.DAL.DALFExec.ExecuteCmd(request);
                if (result.Check(dalresult).Error) return result;

                // The returned table is expected to be the typed templates table. If the cast
                // fails, definitions stays null while the result still reports success.
                templateTable = dalresult.ResultDataSet.Tables[0] as DataSetTemplates.TemplatesDataTable;
                if (templateTable != null)
                {
                    definitions = new List<ITemplateDefinition>();
                    foreach (var row in templateTable.Rows)
                    {
                        TemplateDefinition definition = null;
                        if (result.Check(ReadTemplate(row as DataSetTemplates.TemplatesRow, out definition)).Error) return result;
                        definitions.Add(definition);
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Prywatnie funkcjonalność operacji na szablonach
    }
}
