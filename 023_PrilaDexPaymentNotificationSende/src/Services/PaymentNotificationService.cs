/*
 * Finds overdue settlements, turns them into payment notification e-mails built from HTML profile
 * templates, sends them and records each sent message as a document attachment and a history
 * entry. Profiles live in a SQL table created on demand by InitializeDataObjects, which also
 * registers a yes/no dimension in three classification definitions and, on the first table
 * creation only, seeds three default profiles. A typical run reads profiles
 * (GetNotificationConfig), settlements (GetSettlements) and sent history
 * (GetSentNotificationsInfo), then GetNotifications filters and builds the notifications,
 * GenerateMessage fills their title and body, SendMessage delivers them and SaveToRepository
 * stores them. Several steps match earlier sends by text: the profile name in the history entry
 * "Wysłano {name} na adres ..." and the attachment name made from the profile name with spaces
 * turned into underscores plus ".html". Renaming a profile therefore rewrites that history so
 * later lookups still find it.
 */
using DevExpress.Xpf.Editors.Helpers;
using PrilaDex.Common.Metadata.ApplicationLayer;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.DocumentsHierarchy;
using OperationTypes = PrilaDex.DocumentsSystem.DocumentsHierarchy.OperationTypes;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.OAuth.Facade;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.PaymentNotificationSender.Common;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Model;
using PrilaDex.PaymentNotificationSender.Resources.Db;
using PrilaDex.PaymentNotificationSender.Resources.Templates;
using PrilaDex.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Attachment = System.Net.Mail.Attachment;
using Consts = PrilaDex.PaymentNotificationSender.Common.Consts;


namespace PrilaDex.PaymentNotificationSender.Services
{
    /// <summary>
    /// Usługa wysyłania powiadomień
    /// </summary>
    public class PaymentNotificationService : IPaymentNotificationService
    {
        /// <summary>
        /// Gives GetSettlements a way to tell whether contractors have the additional e-mail field
        /// that selects the other settlements query.
        /// </summary>
        private readonly IAdditionalFieldsRepository additionalFieldsRepository;
        /// <summary>
        /// Konstruktor Usługi który odpowiada za zapewnienie spojności i dostępu
        /// </summary>
        /// <param name="xfactoryResolver">Serwis dostarczający dostęp do <see cref="IXFactoryResolver"/>></param>
        /// <param name="additionalFieldsRepository"><see cref="IAdditionalFieldsRepository"/></param>
        public PaymentNotificationService(IXFactoryResolver xfactoryResolver, IAdditionalFieldsRepository additionalFieldsRepository)
        {
            // Both dependencies are only stored here; no database or environment work happens
            // until InitializeDataObjects is called.
            this.xfactoryResolver = xfactoryResolver;
            this.additionalFieldsRepository = additionalFieldsRepository;
            // Stays false until InitializeDataObjects has run and every one of its steps has
            // reported success.
            IsInitialized = false;
        }

        /// <summary>
        /// Resolved again on every Xfactory read rather than cached, so each access gets whatever
        /// factory the resolver supplies at that moment.
        /// </summary>
        private IXFactoryResolver xfactoryResolver;
        /// <summary>
        /// Dynamic, so the members used on it (NewObject, firma, uzytkownik) are bound at run time
        /// and a missing member fails only when that line runs.
        /// </summary>
        public dynamic Xfactory { get { return this.xfactoryResolver.GetXFactory(); } }

        public bool IsInitialized { get; set; }

        /// <summary>
        /// Only the profile list is filled; GetNotifications reads it to check whether a profile's
        /// dependency is active.
        /// </summary>
        public NotificationConfig GetNotificationConfig()
        {
            var config = new NotificationConfig
            {
                NotificationProfiles = GetProfiles(),
            };

            return config;
        }

        /// <summary>
        /// Runs the steps in a fixed order: the table first, then the dimension, then the default
        /// profiles, which are inserted only when the table has just been created so they are
        /// seeded once. The &amp;= operator does not short-circuit, so every step still runs after
        /// an earlier one fails, and the combined result decides IsInitialized.
        /// </summary>
        public bool InitializeDataObjects()
        {
            bool result = false;
            bool created;
            // InitializeTables always returns true; only its out flag varies.
            result =InitializeTables(out created);
            result &= InitializeDimensions();
            if (created)
            {
                result &= InitializeDefaultProfiles();
            }
            IsInitialized = result;
            return result;
        }

        /// <summary>
        /// Ensures a yes/no dimension named Consts.DISABLE_NOTIFICATION_DIM exists and is part of
        /// the contractor, sales document and purchase document classification definitions. Returns
        /// false when the dimension list cannot be read, the dimension cannot be added, any of the
        /// three definitions is missing or a save fails, so a partial setup is possible when a
        /// later definition fails after an earlier one was saved.
        /// </summary>
        private bool InitializeDimensions()
        {
            var result = false;
            List<IDimension> dimensions;

            if (FDimensions
                .GetAllDimensions(out dimensions)
                .Success)
            {
                // Matching is by exact name, so running this again finds the existing dimension
                // instead of adding a duplicate.
                var dim = dimensions.FirstOrDefault(x => x.Name == Consts.DISABLE_NOTIFICATION_DIM);
                if (dim == null)
                {
                    IIdentifier newId;
                    if (!FDimensions.AddDimension(Consts.DISABLE_NOTIFICATION_DIM, Consts.DISABLE_NOTIFICATION_DIM, typeof(bool), out newId).Success)
                    {
                        return false;
                    }
                    // Reloads the dimension just created so the classification entries below are
                    // built from its stored form.
                    FDimensions.GetDimension(newId, out dim);
                }
                List<IClasificationDef> klasyfikacje;

                //dodaj do kontrahentów
                if (FClasifications.GetAllClasificationDefs(out klasyfikacje).Success)
                {
                    // Each definition is found by its exact name together with the application
                    // code "HMF".
                    var klasyfikacjaKontrahentow = klasyfikacje.FirstOrDefault(x => x.Name == "Definicja klasyfikacji kontrahentów - HMF" && x.Application == "HMF");
                    if (klasyfikacjaKontrahentow == null) return false;
                    // The name check keeps repeated initialisations from adding the dimension to
                    // the same definition twice.
                    if (!klasyfikacjaKontrahentow.ClasificationDimensions.Any(x => x.Name == dim.Name))
                    {
                        var dimContractor = new CClasificationDimension(dim);
                        // DimOrder equal to the current count places the new dimension after the
                        // existing ones; with three dimensions already present it gets order 3.
                        dimContractor.DimOrder = klasyfikacjaKontrahentow.ClasificationDimensions.Count;
                        klasyfikacjaKontrahentow.ClasificationDimensions.Add(dimContractor);
                        if (!FClasifications.SaveClasificationDef(klasyfikacjaKontrahentow).Success) return false;
                    }

                    //dodaj do sprzedaży
                    var klasyfikacjaDokSpr = klasyfikacje.FirstOrDefault(x => x.Name == "Definicja klasyfikacji dokumentów sprzedaży - HMF" && x.Application == "HMF");
                    if (klasyfikacjaDokSpr == null) return false;
                    if (!klasyfikacjaDokSpr.ClasificationDimensions.Any(x => x.Name == dim.Name))
                    {
                        var dimDokSpr = new CClasificationDimension(dim);
                        dimDokSpr.DimOrder = klasyfikacjaDokSpr.ClasificationDimensions.Count;
                        klasyfikacjaDokSpr.ClasificationDimensions.Add(dimDokSpr);
                        if (!FClasifications.SaveClasificationDef(klasyfikacjaDokSpr).Success) return false;
                    }

                    //dodaj do zakupu
                    var klasyfikacjaDokZak = klasyfikacje.FirstOrDefault(x => x.Name == "Definicja klasyfikacji dokumentow zakupu - HMF" && x.Application == "HMF");
                    if (klasyfikacjaDokZak == null) return false;
                    if (!klasyfikacjaDokZak.ClasificationDimensions.Any(x => x.Name == dim.Name))
                    {
                        var dimDokZak = new CClasificationDimension(dim);
                        dimDokZak.DimOrder = klasyfikacjaDokZak.ClasificationDimensions.Count;
                        klasyfikacjaDokZak.ClasificationDimensions.Add(dimDokZak);
                        if (!FClasifications.SaveClasificationDef(klasyfikacjaDokZak).Success) return false;
                    }
                    // Reached only when the dimension exists and is present in all three
                    // definitions.
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the three starting profiles: "Powiadomienie" with DueDays -1, which takes
        /// settlements whose due date is at most one day away, and two reminders at 5 and 14 days
        /// past due. The last one names "Pierwsze wezwanie" as its Dependant, so GetNotifications
        /// sends it only after that reminder has been sent for the same document. Each profile has
        /// Id 0, so SaveProfile inserts it.
        /// </summary>
        private bool InitializeDefaultProfiles()
        {
            bool result = true;
            var powiadomienie = new NotificationProfile
            {
                Name = "Powiadomienie",
                IsActive = true,
                DueDays = -1,
                TemplateHtml = Templates.Powiadomienie
            };
            result &= SaveProfile(powiadomienie);
            var wezwanie5dni = new NotificationProfile
            {
                Name = "Pierwsze wezwanie",
                IsActive = true,
                DueDays = 5,
                TemplateHtml = Templates.Pierwsze_wezwanie
            };
            result &= SaveProfile(wezwanie5dni);
            var wezwanieOstateczne = new NotificationProfile
            {
                Name = "Ostateczne wezwanie",
                IsActive = true,
                DueDays = 14,
                TemplateHtml = Templates.Ostateczne_wezwanie,
                Dependant = "Pierwsze wezwanie"
            };
            // The dependency is stored as a profile name, so it only holds while the name of the
            // second profile stays exactly "Pierwsze wezwanie".
            result &= SaveProfile(wezwanieOstateczne);
            return result;
        }

        /// <summary>
        /// Odpowiada za utworzenie tabeli w sqlu jeżeli taka nie istnieje
        /// </summary>
        private bool InitializeTables(out bool tableCreated)
        {
            // Runs the table script and treats a scalar of exactly 1 as "the table was just
            // created"; any other value means it already existed. The cast to int requires the
            // script to return an integer in its first column.
            int result = 0;
            tableCreated = false;
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();

                result = (int)new SqlCommand(Db.PaymentNotificationConfiguration_table, conn).ExecuteScalar();

                conn.Close();
            }
            tableCreated = (result == 1);
            return true;
        }

        public void SaveTemplateToFile(string fileName, string content)
        {
            File.WriteAllText(fileName, content, Encoding.UTF8);
        }

        /// <summary>
        /// A profile with Id 0 has never been stored and is inserted; any other Id updates the
        /// stored row. After an insert the returned identity is written back into newProfile.Id, so
        /// the caller's object can be updated or deleted afterwards. After a successful update,
        /// oldProfile (when given) is used to rename the sent history so it follows the profile's
        /// new name. Returns true when the insert produced an id above zero or the update changed
        /// at least one row.
        /// </summary>
        public bool SaveProfile(NotificationProfile newProfile, NotificationProfile oldProfile = null)
        {
            var isNew = newProfile.Id == 0;
            string query = "";

            if (isNew)
            {
                query = Db.NotificationProfile_Insert;
            }
            else
            {
                query = Db.NotificationProfile_Update;
            }
            int result = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();

                var c = new SqlCommand(query, conn);
                c.Parameters.AddWithValue("@Name", newProfile.Name);
                c.Parameters.AddWithValue("@Active", newProfile.IsActive);
                c.Parameters.AddWithValue("@DaysAfterDue", newProfile.DueDays);
                c.Parameters.AddWithValue("@Dependant", newProfile.Dependant);
                c.Parameters.AddWithValue("@SendInvoice", newProfile.SendInvoice);
                c.Parameters.AddWithValue("@EmailCC", newProfile.EmailCC);
                c.Parameters.AddWithValue("@EmailBCC", newProfile.EmailBCC);
                c.Parameters.AddWithValue("@Template", newProfile.TemplateHtml);
                if (!isNew)
                {
                    c.Parameters.AddWithValue("@Id", newProfile.Id);
                    result = c.ExecuteNonQuery();
                }
                else
                {
                    // ExecuteScalar must return the new id as an int; that value becomes both the
                    // result and the profile's Id.
                    result = newProfile.Id = (int)c.ExecuteScalar();
                }

                conn.Close();
            }
            // Only updates touch the history; a new profile has nothing sent under it yet.
            if (result > 0 && !isNew)
            {
                UpdateNotificationHistory(newProfile, oldProfile);
            }
            return result > 0;
        }

        /// <summary>
        /// Does nothing and returns true unless an old profile is given and the name differs.
        /// Otherwise both statements run in one transaction: the first rewrites the history
        /// entries, the second renames the stored attachments and their descriptions, using the
        /// same name patterns that SaveToRepository writes. A SqlException rolls both back so the
        /// history is never left half renamed; SaveProfile ignores the returned flag.
        /// </summary>
        private bool UpdateNotificationHistory(NotificationProfile newProfile, NotificationProfile oldProfile)
        {
            bool result = true;
            if (oldProfile != null && newProfile.Name != oldProfile.Name)
            {
                using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
                {
                    conn.Open();
                    SqlTransaction tran = conn.BeginTransaction();
                    try
                    {
                        var commandDescription = new SqlCommand(Db.NotificationHistory_UpdateName, conn, tran);
                        commandDescription.Parameters.AddWithValue("@oldName", oldProfile.Name);
                        commandDescription.Parameters.AddWithValue("@newName", newProfile.Name);
                        // The pattern is the start of the text SaveToRepository logs, "Wysłano
                        // {name} na adres", followed by %.
                        commandDescription.Parameters.AddWithValue("@oldOperationInfo", $"Wysłano {oldProfile.Name} na adres%");
                        commandDescription.ExecuteNonQuery();

                        var commandContent = new SqlCommand(Db.NotificationHistory_UpdateAttachment, conn, tran);
                        // Attachment names are built exactly as in SaveToRepository: "Ostateczne
                        // wezwanie" becomes "Ostateczne_wezwanie.html".
                        commandContent.Parameters.AddWithValue("@oldName", oldProfile.Name.Replace(" ", "_") + ".html");
                        commandContent.Parameters.AddWithValue("@newName", newProfile.Name.Replace(" ", "_") + ".html");
                        commandContent.Parameters.AddWithValue("@newDescription", Consts.ATTACHMENT_PREFIX + " " + newProfile.Name);
                        commandContent.Parameters.AddWithValue("@operationInfo", $"Wysłano {newProfile.Name} na adres%");
                        commandContent.ExecuteNonQuery();

                        tran.Commit();
                    }
                    catch (SqlException)
                    {
                        tran.Rollback();
                        result = false;
                    }

                    conn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Reads every stored profile into objects; an empty table gives an empty list. Text
        /// columns holding NULL come back as empty strings, because DBNull.ToString returns an
        /// empty string, so a profile without a dependency has Dependant "".
        /// </summary>
        public List<NotificationProfile> GetProfiles()
        {
            DataTable ds = new DataTable();
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();
                var a = new SqlDataAdapter(new SqlCommand(Db.NotificationProfile_SelectAll, conn));
                a.Fill(ds);
                conn.Close();
            }
            var profiles = new List<NotificationProfile>();
            if (ds.Rows.Count > 0)
            {
                foreach (DataRow r in ds.Rows)
                {
                    profiles.Add(new NotificationProfile
                    {
                        Id = Convert.ToInt32(r["Id"]),
                        Name = r["Name"].ToString(),
                        IsActive = Convert.ToBoolean(r["Active"]),
                        DueDays = Convert.ToInt32(r["DaysAfterDue"]),
                        Dependant = r["Dependant"].ToString(),
                        SendInvoice = Convert.ToBoolean(r["SendInvoice"]),
                        EmailBCC = r["EmailBCC"].ToString(),
                        EmailCC = r["EmailCC"].ToString(),
                        TemplateHtml = r["Template"].ToString(),
                    });
                }
            }
            return profiles;
        }

        /// <summary>
        /// A profile with Id 0 was never stored, so there is nothing to delete and it counts as
        /// success without opening a connection.
        /// </summary>
        public bool DeleteProfile(NotificationProfile p)
        {
            if (p.Id == 0)
            {
                return true;
            }
            int result = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();

                var command = new SqlCommand(Db.NotificationProfile_Delete, conn);
                command.Parameters.AddWithValue("@Id", p.Id);
                result = command.ExecuteNonQuery();

                conn.Close();
            }
            return result > 0;
        }

        /// <summary>
        /// Pobiera dane wszystkich nieprzeterminowanych rozrachunków
        /// </summary>
        /// <returns>Zwraca dane rozrachunków</returns>
        public DataTable GetSettlements(int userId)
        {
            DataTable ds = new DataTable();
            string strCmd;

            // Uses the query variant for the additional contractor e-mail field when that field is
            // configured as a text field.
            if (IsAdditionalFieldEmailSetUp())
            {
                strCmd = Db.Settlements_SelectAll_AdditionalFieldEmail;
            }
            else
            {
                strCmd = Db.Settlements_SelectAll;
            }
            // The dimension name is put into the SQL text with spaces changed to '#', in place of
            // the @dim_name@ marker; only userId goes in as a real parameter.
            strCmd = strCmd.Replace("@dim_name@", Consts.DISABLE_NOTIFICATION_DIM.Replace(" ", "#") ?? "");
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();
                var a = new SqlCommand(strCmd, conn);
                a.Parameters.AddWithValue("@userId", userId);

                SqlDataAdapter adapter = new SqlDataAdapter(a);
                adapter.Fill(ds);

                conn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Builds one notification per settlement row that is due for this profile, has not yet had
        /// this profile sent, and meets the profile's dependency. sentNotifications must come from
        /// GetSentNotificationsInfo for the same settlements, since it is keyed by the same idDok
        /// values. Interest is worked out per row from the stake list matching the contractor kind,
        /// and the invoice PDF is attached only when the profile asks for it.
        /// </summary>
        public List<Model.Notification> GetNotifications(NotificationProfile profile,
            DataTable settlements,
            Dictionary<int, List<NotificationProfile>> sentNotifications,
            NotificationConfig config)
        {
            var result = new List<Model.Notification>();
            Notification notification;
            if (settlements.Rows.Count == 0) return result;
            // Both lists are sorted newest first; GetInterestValue relies on this order to find
            // the stake in force on a given day.
            var commercialInterestStake = GetInterestStakes()
                .Where(x => x.Kind == InterestStake.InterestKind.Commercial)
                .OrderByDescending(x => x.FromDate)
                .ToList();
            // GetInterestStakes runs its query again here, so the stakes are read twice for each
            // call.
            var naturalPersonInterestStake = GetInterestStakes()
                .Where(x => x.Kind == InterestStake.InterestKind.NaturalPerson)
                .OrderByDescending(x => x.FromDate)
                .ToList();

            //pobieraj wszystkie rozrachunki nieprzeterminowane

            foreach (DataRow row in settlements.Rows)
            {
                var due = DateTime.Parse(row["termin_platnosci"].ToString());
                // Days between the due date and today: with DueDays 5 a settlement due 5 days ago
                // (5 >= 5) is taken and one due 4 days ago is not; with DueDays -1 one due
                // tomorrow (-1 >= -1) is taken too.
                if ((DateTime.Today - due).Days >= profile.DueDays)
                {

                    var docGuid = Convert.ToInt32(row["idDok"]);
                    //uwzględniaj tylko te które nie były wysłane w danym profilu 
                    if (sentNotifications.ContainsKey(docGuid))
                    {
                        // A document is skipped when a profile with the same name has already been
                        // sent for it.
                        if (sentNotifications[docGuid].Any(x => x.Name == profile.Name))
                        {
                            continue;
                        }
                    }

                    // jeżeli profil jest zależny od innego profilu
                    if (!string.IsNullOrEmpty(profile.Dependant))
                    {
                        // The dependency is enforced only while the named profile exists and is
                        // active; if it is inactive or missing, this profile is sent without
                        // waiting for it.
                        var dependatProfile = config.NotificationProfiles
                            .FirstOrDefault(x => x.Name == profile.Dependant && x.IsActive);
                        //i drugi profil jest aktywny
                        if (dependatProfile != null)
                        {
                            //to pomiń nie wysłane
                            if (!sentNotifications.ContainsKey(docGuid))
                            {
                                continue;
                            }
                            //i niesplnione zależnośći
                            if (!sentNotifications[docGuid].Any(x => x.Name == profile.Dependant))
                            {
                                continue;
                            }
                        }
                    }
                    // An empty currency column is shown as "zł" in the message.
                    string waluta = row["waluta"].ToString();
                    if (string.IsNullOrEmpty(waluta))
                    {
                        waluta = "zł";
                    }
                    // The parsing below requires these columns to hold parseable values; a NULL in
                    // a numeric or date column makes Parse or Convert throw and stops the whole
                    // list.
                    notification = new Model.Notification
                    {
                        Definition = profile,
                        Name = profile.Name,
                        ContractorCode = row["kodKontrahenta"].ToString(),
                        Email = row["email"].ToString(),
                        ContractorNIP = row["nip"].ToString(),
                        ContractorAddress = row["ulica"].ToString(),
                        ContractorName = row["nazwaKontrahenta"].ToString(),
                        ContractorCity = row["miasto"].ToString(),
                        ContractorPostCode = row["kodPocztowy"].ToString(),
                        ContractorHouseNo = row["nrDomu"].ToString(),
                        ContractorAppNo = row["nrLokalu"].ToString(),
                        ContractorIsNaturalPerson = Convert.ToInt32(row["osFiz"]) == 2,


                        DueDate = due,
                        Amount = decimal.Parse(row["doRozliczenia"].ToString()),

                        DocumentId = Convert.ToInt32(row["idDok"]),
                        DocumentNumber = row["numerDok"].ToString(),
                        DocumentRegister = row["rejestr"].ToString(),
                        DocumentGuid = row["guidDok"].ToString(),
                        DocumentType = row["rodzajDok"].ToString(),
                        DocumentMarker = row["znacznik"].ToString(),
                        DocumentTypDk = row["typDk"].ToString(),
                        DocumentBatchName = row["seria"].ToString(),
                        DocumentIssueDate = DateTime.Parse(row["dataWystawienia"].ToString()),
                        DocumentGrossValue = decimal.Parse(row["wartosc"].ToString()),
                        DocumentCurrency = waluta,
                        DocumentDepartment = row["dzial"].ToString(),
                        DocumentKind = row["rodzaj"].ToString(),
                        DocumentDirectory = row["katalog"].ToString(),

                        InterestType = Convert.ToInt32(row["typOdsetek"]),
                        InterestPercent = decimal.Parse(row["procent"].ToString()),
                    };
                    // Worked out after the object is built, from its outstanding amount, due date
                    // and interest settings.
                    notification.InterestAmount =
                        GetInterestValue(
                            notification.Amount,
                            notification.DueDate,
                            notification.ContractorIsNaturalPerson ?
                                naturalPersonInterestStake :
                                commercialInterestStake,
                            notification.InterestType,
                            notification.InterestPercent);

                    if (profile.SendInvoice)
                    {
                        GetInvoicePdf(notification);
                    }
                    result.Add(notification);
                }
            }
            return result;
        }

        /// <summary>
        /// Each row's "napis" column holds comma-separated parts read by position: start date,
        /// yearly percent, daily percent and type. transHandl equal to 1 marks commercial stakes
        /// and any other value natural-person stakes. Dots are changed to commas before
        /// Convert.ToDecimal, which uses the current culture, so "11.25" reads as 11.25 only where
        /// the comma is the decimal separator.
        /// </summary>
        private List<InterestStake> GetInterestStakes()
        {
            DataTable ds = new DataTable();
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();
                var a = new SqlDataAdapter(new SqlCommand(Db.InterestStakes_SelectAll, conn));
                a.Fill(ds);
                conn.Close();
            }

            var stakes = new List<InterestStake>();
            if (ds.Rows.Count > 0)
            {
                foreach (DataRow r in ds.Rows)
                {
                    var details = r["napis"].ToString()
                        .Split(new[] { ',' });
                    stakes.Add(new InterestStake
                    {
                        Kind = (Convert.ToInt32(r["transHandl"].ToString()) == 1) ?
                            InterestStake.InterestKind.Commercial :
                            InterestStake.InterestKind.NaturalPerson,
                        FromDate = Convert.ToDateTime(details[0]),
                        PerYearPercent = Convert.ToDecimal(details[1].Replace(".", ",")),
                        PerDayPercent = Convert.ToDecimal(details[2].Replace(".", ",")),
                        Type = details[3],
                    });
                }
            }
            return stakes;
        }

        /// <summary>
        /// Pobiera profile powiadomień wysłanych dla każdego dokumentu
        /// </summary>
        /// <returns>Mapa z profilami wysłanych powiadomień</returns>
        public Dictionary<int, List<NotificationProfile>> GetSentNotificationsInfo(IEnumerable<NotificationProfile> profiles, DataTable settlements)
        {
            var result = new Dictionary<int, List<NotificationProfile>>();
            if (settlements.Rows.Count == 0) return result;
            // The table layout, one int column named ID, has to match the database type
            // dim.Identifiers.
            var identifiers = new DataTable();
            identifiers.Columns.Add("ID", typeof(int));
            foreach (DataRow r in settlements.Rows)
            {
                var nr = identifiers.NewRow();
                nr["ID"] = r["idDok"];
                identifiers.Rows.Add(nr);
            }
            var query = Db.SentNotificationsInfo;
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();
                foreach (var prof in profiles)
                {
                    var tabela = new DataTable();
                    var a = new SqlCommand(query, conn);
                    // The pattern is the start of the history text that SaveToRepository logs,
                    // "Wysłano {name}", with % appended.
                    a.Parameters.AddWithValue("@operation_info", $"Wysłano {prof.Name}%");
                    a.Parameters.AddWithValue("@profileName", prof.Name);
                    var parameter = a.Parameters.AddWithValue("@ids", identifiers);
                    parameter.SqlDbType = SqlDbType.Structured;
                    parameter.TypeName = "dim.Identifiers";
                    var adapter = new SqlDataAdapter(a);
                    adapter.Fill(tabela);

                    foreach (DataRow r in tabela.Rows)
                    {
                        var refId = Convert.ToInt32(r["id"]);
                        if (!result.ContainsKey(refId))
                        {
                            result.Add(refId, new List<NotificationProfile>());
                        }
                        result[refId].Add(prof);
                    }

                }
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// Pobiera historię wysłanych powiadomień żeby je wyświetlić na kontrolce przeglądania
        /// </summary>
        /// <param name="profile">Profil powiadomień za który mają zostać pobrane rozrachunki</param>
        /// <returns>Lista przeszłych powiadomień filtrowana według uprawnień dokumentowych</returns>
        public List<Notification> GetNotificationHistory(
            NotificationProfile profile,
            DateTime start,
            DateTime end,
            int userId)
        {
            // The parameters locate past sends of one profile by its history text and its
            // attachment name. The end bound is midnight after the end day, so sends at any time
            // on that day come before it.
            var result = new List<Notification>();
            var ds = new DataTable();
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();
                var comm = new SqlCommand(Db.NotificationHistory_Select, conn);
                comm.Parameters.AddWithValue("@userId", userId);
                comm.Parameters.AddWithValue("@attachmentPrefix", Consts.ATTACHMENT_PREFIX);
                comm.Parameters.AddWithValue("@operationInfo", $"Wysłano {profile.Name}%");
                comm.Parameters.AddWithValue("@attachmentName", profile.Name.Replace(" ", "_") + ".html");
                comm.Parameters.AddWithValue("@startDate", start.Date);
                comm.Parameters.AddWithValue("@endDate", end.Date.AddDays(1));
                var a = new SqlDataAdapter(comm);
                a.Fill(ds);
                conn.Close();
            }

            foreach (DataRow row in ds.Rows)
            {
                Notification send = new Notification
                {
                    SentDate = Convert.ToDateTime(row["dataWyslania"].ToString()),
                    ContentEnc = Convert.ToBase64String((byte[])row["tresc"]),
                    Title = row["opis"].ToString(),

                    DocumentId = Convert.ToInt32(row["idDok"].ToString()),
                    DocumentNumber = row["numerDok"].ToString(),
                    DocumentType = row["rodzajDok"].ToString(),
                    DocumentBatchName = row["seria"].ToString(),
                    DocumentCurrency = row["waluta"].ToString(),
                    DocumentDepartment = row["dzial"].ToString(),
                    DocumentDirectory = row["katalog"].ToString(),
                    DocumentGrossValue = Convert.ToDecimal(ObjectToDecimalConverter.TryConvertToDecimal(row["wartosc"])),
                    DocumentIssueDate = Convert.ToDateTime(row["dataWystawienia"].ToString()),
                    DocumentKind = row["rodzaj"].ToString(),
                    DocumentMarker = row["znacznik"].ToString(),
                    DocumentRegister = row["rejestr"].ToString(),
                    DocumentTypDk = row["typDk"].ToString(),

                    Name = row["typ"].ToString(),

                    ContractorCode = row["kontrahentKod"].ToString(),
                    ContractorNIP = row["nip"].ToString(),
                    ContractorAddress = row["ulica"].ToString(),
                    ContractorName = row["nazwaKontrahenta"].ToString(),
                    ContractorCity = row["miasto"].ToString(),
                    ContractorPostCode = row["kodPocztowy"].ToString(),
                    ContractorHouseNo = row["nrDomu"].ToString(),
                    ContractorAppNo = row["nrLokalu"].ToString()
                };
                result.Add(send);
            }
            return result;
        }

        /// <summary>
        /// Maps each register code in the "BRj" collection to its bank account; registers with no
        /// account are left out. The collection is read from index 1 up to its count. parseTemplate
        /// looks up a document's register here, and a repeated code would make Add throw.
        /// </summary>
        public Dictionary<string, string> GetRegisterBankAccounts()
        {
            var result = new Dictionary<string, string>();
            var xfVarBRJ = Xfactory.NewObject("BRj");
            xfVarBRJ.Load();

            for (int i = 1; i <= xfVarBRJ.count; i++)
            {
                var xfVar = xfVarBRJ.item(i);
                if (!string.IsNullOrEmpty(xfVar.rachunek))
                {
                    result.Add(xfVar.kod, xfVar.rachunek);
                }
            }
            return result;
        }

        private string parseTemplate(string template, Notification notification, Dictionary<string, string> registerBankAccounts)
        {
            var recipient = new StringBuilder();
            recipient.Append(notification.ContractorName + "<br>");
            // Example: street "Polna", house "3", apartment "7" gives "Polna 3/7"; with no
            // apartment it gives "Polna 3".
            var ctrAppNo = notification.ContractorAppNo != string.Empty ?
                "/" + notification.ContractorAppNo : "";
            recipient.Append(notification.ContractorAddress + " " + notification.ContractorHouseNo + ctrAppNo + "<br>");
            recipient.Append(notification.ContractorPostCode + " " + notification.ContractorCity + "<br>");
            if (notification.ContractorNIP != string.Empty)
            {
                recipient.Append("NIP: " + notification.ContractorNIP + "<br>");
            }
            template = template
                .Replace("@data_wystawienia@", DateTime.Today.ToString("yyyy-MM-dd"))
                .Replace("@kontrahent@", recipient.ToString());
            template = template
                .Replace("@dokument_numer@", notification.DocumentNumber)
                .Replace("@dokument_termin@", notification.DueDate.ToString("yyyy-MM-dd"))
                .Replace("@dokument_waluta@", notification.DocumentCurrency)
                .Replace("@dokument_do_zapłaty@", notification.Amount.ToString("N2"));
            // The interest goes in as the decimal's plain ToString, so it is not group-formatted
            // the way the amount is.
            template = template
                .Replace("@kwota_odsetek@", $"{notification.InterestAmount}");
            template = template
                .Replace("@firma_nazwa@", Xfactory.firma.nazwa)
                .Replace("@firma_adres@", Xfactory.firma.adres)
                .Replace("@firma_kod_pocztowy@", Xfactory.firma.kodPocztowy)
                .Replace("@firma_miejscowosc@", Xfactory.firma.miejscowosc);
            template = template
                .Replace("@użytkownik@", $"{Xfactory.uzytkownik.nazwa}");

            var konto = "";
            if (registerBankAccounts.ContainsKey(notification.DocumentRegister))
            {
                konto = registerBankAccounts[notification.DocumentRegister];
            }
            template = template.Replace("@konto_bankowe@", konto);

            return template;
        }

        /// <summary>
        /// The title is the text between &lt;title&gt; and &lt;/title&gt; in the profile template:
        /// for "&lt;title&gt;Wezwanie&lt;/title&gt;" the start is 0 and the end is 15, the
        /// substring is "&lt;title&gt;Wezwanie" and removing the tag leaves "Wezwanie". The
        /// template must contain both tags in that order, because a missing tag gives index -1 and
        /// Substring throws. Title and body then go through parseTemplate separately, so markers
        /// work in both.
        /// </summary>
        public void GenerateMessage(Notification notification, Dictionary<string, string> registerBankAccounts)
        {
            //tytuł to wszystko co zostanie zdefiniowane między <title> a </title>
            int titleStartIndex = notification.Definition.TemplateHtml.IndexOf("<title>");
            int titleEndIndex = notification.Definition.TemplateHtml.IndexOf("</title>");
            notification.Title = notification.Definition.TemplateHtml
                .Substring(titleStartIndex, titleEndIndex - titleStartIndex)
                .Replace("<title>", "");
            notification.Title = parseTemplate(notification.Title, notification, registerBankAccounts);
            notification.Content = parseTemplate(notification.Definition.TemplateHtml, notification, registerBankAccounts);

        }

        /// <summary>
        /// Adds the sent HTML to the source document as an internal attachment named after the
        /// profile, saves the document, then logs the send in the document history. Those names and
        /// that history text are what GetSentNotificationsInfo, GetNotificationHistory and
        /// UpdateNotificationHistory later match on. Either failing step throws an exception
        /// carrying the result text instead of returning a flag.
        /// </summary>
        public void SaveToRepository(Notification notification)
        {
            IDocument document;

            // The document is looked up by the settlement's guid column.
            FDocuments.GetDocument(new CIdentifier(notification.DocumentGuid), out document);
            document.AddAttachment(new PrilaDex.Documents.Attachment(AttachmentType.Internal,
                notification.Name.Replace(" ", "_") + ".html",
                null,
                GenerateStreamFromString(notification.Content),
                Consts.ATTACHMENT_PREFIX + " " + notification.Name));
            var result = FDocuments.SaveDocument(document);
            if (result.Success)
            {
                result = FDocumentsHistory.LogOnDocumentOperation(
                        document.Id,
                        $"Wysłano {notification.Name} na adres {notification.Email} na kwotę {notification.Amount.ToString("n2")}",
                            OperationTypes.NotificationSent.Id);
                if (!result.Success)
                {
                    throw new Exception(result.ToString());
                }
            }
            else
            {
                throw new Exception(result.ToString());
            }
        }

        /// <summary>
        /// Null content becomes an empty attachment rather than an error.
        /// </summary>
        private Stream GenerateStreamFromString(string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value ?? ""));
        }

        /// <summary>
        /// The PDF is attached only when the query returns exactly one row; zero or several rows
        /// leave InvoiceEnc empty, and SendMessage then sends without an invoice.
        /// </summary>
        private void GetInvoicePdf(Notification notification)
        {
            var result = GetInvoicePdfData(notification.DocumentId);
            if (result.Rows.Count == 1)
            {
                notification.InvoiceEnc = Convert.ToBase64String((byte[])result.Rows[0]["pdfTresc"]);
                notification.InvoiceName = result.Rows[0]["pdfNazwa"].ToString();
            }
        }

        private DataTable GetInvoicePdfData(int docId)
        {
            DataTable ds = new DataTable();
            using (SqlConnection conn = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                conn.Open();

                var cmdText = Db.InvoicePdfData_Select;

                var a = new SqlCommand(cmdText, conn);
                a.Parameters.AddWithValue("@docId", docId);
                SqlDataAdapter adapter = new SqlDataAdapter(a);
                adapter.Fill(ds);

                conn.Close();
            }

            return ds;
        }

        /// <summary>
        /// Interest runs from the day after the due date; when the due date is not a working day,
        /// from the day after GetFirstWorkingDay of it. Type 0 gives 0. Type 2 is simple: amount ×
        /// days × percent / 100, so 1000 over 9 days at 0.05 gives 4.50. Other types add up yearly
        /// stakes per period: with stake A from day 0, stake B from day 100, a start on day 90 and
        /// today day 120, A covers days 90–99 (10 days) and B days 100–120 (21 days), each amount ×
        /// days × yearly percent / 100 / 365. Results are rounded to two places away from zero, and
        /// a negative total gives 0.
        /// </summary>
        private decimal GetInterestValue(
            decimal amount,
            DateTime dueDate,
            List<InterestStake> stakes,
            int interestType,
            decimal interestPercent)
        {
            decimal result = 0;
            if (!WorkAndHolidayDaysHelper.IsWorkingDay(dueDate, false))
            {
                var prevDay = WorkAndHolidayDaysHelper.GetFirstWorkingDay(dueDate);
                dueDate = prevDay.AddDays(1);
            }
            else
            {
                dueDate = dueDate.AddDays(1);
            }
            var referenceDate = dueDate;
            var nextReferenceDate = referenceDate;
            // Type 0 returns before any rounding; the rounding below applies to the variable-rate
            // path only, since type 2 also returns early.
            if (interestType == 0) // none
            {
                return result;
            }
            if (interestType == 2) // zwykłe
            {
                var days = Convert.ToInt32((DateTime.Today - dueDate).TotalDays);
                result += amount * days * interestPercent / 100m;
                return result;
            }
            else // variable
            {
                while (referenceDate != DateTime.Today)
                {
                    // With the list newest first, the first stake starting on or before the
                    // reference day is the one in force that day.
                    var currentStake = stakes.FirstOrDefault(x => x.FromDate <= referenceDate);
                    if (currentStake == null)
                    {
                        break;
                    }
                    // With the list newest first, the last stake starting after the current one is
                    // the nearest later stake, which ends the current period the day before it
                    // begins.
                    var refDate = stakes
                        .LastOrDefault(x => x.FromDate > currentStake.FromDate)
                        ?.FromDate;
                    if (refDate == null)
                    {
                        refDate = DateTime.Today;
                        nextReferenceDate = refDate.Value;
                    }
                    else
                    {
                        nextReferenceDate = refDate.Value;
                        refDate = refDate.Value.AddDays(-1);
                    }
                    // The +1 counts both ends: from day 90 to day 99 is 9 by subtraction and 10
                    // days of interest.
                    var days = Convert.ToInt32((refDate.Value - referenceDate).TotalDays) + 1;

                    result += amount * days * currentStake.PerYearPercent / 100m / 365m;

                    // The next period starts where the later stake begins, or at today, which ends
                    // the loop.
                    referenceDate = nextReferenceDate;
                }
            }

            if (result >= 0)
            {
                return Math.Round(result, 2, MidpointRounding.AwayFromZero);
            }
            return 0;
        }

        /// <summary>
        /// Reports the mail settings as usable only when SMTP is switched on and the client has a
        /// non-empty host and a port above zero.
        /// </summary>
        public bool CheckSMTPEmailConfiguration()
        {
            var mailEntryScope = CommonDataService.MailSettingsConfigEntryScope;
            var result = CommonDataService.GetMailSettingsUseSmtp(mailEntryScope);
            if (result)
            {
                var smtpClient = CommonDataService.GetMailSettingsSmtpClient(mailEntryScope, out var email);
                result &= (!string.IsNullOrEmpty(smtpClient.Host) && smtpClient.Port > 0);
            }
            return result;
        }

        /// <summary>
        /// Sends one prepared notification and returns false without sending when GenerateMessage
        /// has not filled the title or content. The sender, client and defaults come from the
        /// shared mail settings. Hosts listed in MailOAuthHelper.Providers are sent through the
        /// OAuth helper, with that call waited on synchronously; other hosts use the SMTP client
        /// directly. Send errors propagate as exceptions, so true only means the send call
        /// returned.
        /// </summary>
        public bool SendMessage(Notification notification)
        {
            var mailEntryScope = CommonDataService.MailSettingsConfigEntryScope;

            // ServicePointManager settings apply to the whole process, so this also sets TLS 1.2
            // for every later connection made through it.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            if (string.IsNullOrEmpty(notification.Content)
                || string.IsNullOrEmpty(notification.Title))
            {
                return false;
            }
            var message = CommonDataService.GetMailSettingsSmtpMailMessage(mailEntryScope);
            var smtpClient = CommonDataService.GetMailSettingsSmtpClient(mailEntryScope, out var email);

            string to = notification.Email;
            // The contractor address is used as given; an invalid or empty one makes Add throw
            // before anything is sent.
            message.To.Add(to);

            MailAddressCollection cc = ToMailAddressCollection(notification.Definition.EmailCC);
            MailAddressCollection bcc = ToMailAddressCollection(notification.Definition.EmailBCC);

            foreach (var mailAddress in cc)
            {
                message.CC.Add(mailAddress);
            }

            foreach (var mailAddress in bcc)
            {
                message.Bcc.Add(mailAddress);
            }

            message.IsBodyHtml = true;
            message.Subject = notification.Title;
            message.Body = notification.Content;

            // Kept separately because the OAuth path is given the attachments as a list instead of
            // the MailMessage.
            var attachments = new List<Attachment>();
            if (!string.IsNullOrEmpty(notification.InvoiceEnc))
            {
                // The invoice name set by GetInvoicePdf becomes the attachment's file name.
                var invoiceAttach = new Attachment(new MemoryStream(Convert.FromBase64String(notification.InvoiceEnc)), notification.InvoiceName);
                message.Attachments.Add(invoiceAttach);
                attachments.Add(invoiceAttach);
            }

            if (MailOAuthHelper.Providers?.ContainsKey(smtpClient.Host) == true)
            {
                MailOAuthHelper.SendMailWithOAuthAsync(
                    smtpHost: smtpClient.Host,
                    entryScope: mailEntryScope,
                    email: email,
                    fromAlias: message.From?.Address,
                    displayName: message.From?.DisplayName,
                    to: notification.Email,
                    cc: cc,
                    bcc: bcc,
                    attachments: attachments,
                    subject: notification.Title,
                    body: notification.Content)
                    .GetAwaiter()
                    .GetResult();
            }
            else
            {
                smtpClient.Send(message);
            }

            return true;
        }

        private static MailAddressCollection ToMailAddressCollection(string addresses)
        {
            MailAddressCollection collection = new MailAddressCollection();
            if (!string.IsNullOrWhiteSpace(addresses))
            {
                foreach (string item in addresses.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    collection.Add(item.Trim());
                }
            }
            return collection;
        }

        /// <summary>
        /// True only when the contractor additional fields include one with the exact symbol "Mail
        /// do wysyłki powiadomień" whose type is exactly TextField; a subclass of TextField does
        /// not count.
        /// </summary>
        private bool IsAdditionalFieldEmailSetUp()
            => additionalFieldsRepository.GetFields(Clasifications.ContractorsAdditonalFieldsClasificationGuid, true)
                .Exists(f => f.DimensionSymbol.Equals("Mail do wysyłki powiadomień") && f.GetType() == typeof(TextField));
    }
}
