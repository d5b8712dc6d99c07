/*
 * Holds the current company record in a static cache and exposes typed application settings stored
 * in FConfig. Initialize loads the cache, a CompanyChanged event from FCompany or a RefreshData
 * call reloads it, and DeInitialize clears it; the Company* properties derive names and address
 * strings from it. Every setting goes through GetValue and SetValue, which key FConfig entries by
 * the string form of fixed GUIDs, and each write saves the database configuration at once. Mail
 * settings are stored as string dictionaries and rebuilt into SmtpClient and MailMessage objects,
 * and a keyed byte-blob cache is kept protected inside one dictionary entry.
 */
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.Persons;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using Symfonia.Common.Application;

namespace PrilaDex.Tools
{
    public class CommonDataService
    {
        /// <summary>
        /// Is the lock object for Initialize and DeInitialize, and its bool conversion tells
        /// whether the company data has been loaded.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        /// <summary>
        /// Set only while one of those two methods is running inside the lock.
        /// </summary>
        private static bool _initializing;

        public static IResult Initialize()
        {
            CResult result = new CResult("CompanyDataService.Initialize");

            try
            {
                // dla bezpieczeñstwa mo¿liwa jest tylko jedna inicjalizacja w danym czasie
                lock (_initialized)
                {
                    // najpierw sprawdzam czy nie zosta³a ju¿ wykonana inicjalizacja lub, czy nie wykonywana aktualnie (nie jest to istotne)
                    if (_initializing || _initialized)
                        return result;

                    // je¿eli nie jest to mo¿na przyst¹piæ do inicjalizacji
                    try
                    {
                        // na o¿¹dany czas oflagowuje np. na potrzeby inicjalizuj¹cych moduhów wew¹trz elementów systemu
                        _initializing = true;

                        // The handler is attached before the first load, so a company change that
                        // happens after this point also refreshes the cache.
                        FCompany.CompanyChanged += FCompany_CompanyChanged;

                        // If loading the company fails, the error is returned and the flag stays
                        // false, so the service is not marked as initialized.
                        if (result.Add(_GetCompanyData()).Error)
                            return result;

                        _initialized.State = true;
                    }
                    finally
                    {
                        // po prostu czyszczê flagê inicjalizacji na "czas ogólny"
                        _initializing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            // zwracam wynik
            return result;
        }

        /// <summary>
        /// Runs only when initialization completed. It detaches the change handler and drops the
        /// cached company, so a later read of Company reloads it if the application is running.
        /// </summary>
        public static IResult DeInitialize()
        {
            CResult result = new CResult("CompanyDataService.DeInitialize");

            try
            {
                // dla bezpieczeñstwa mo¿liwa jest tylko jedna inicjalizacja w danym czasie
                lock (_initialized)
                {
                    // najpierw sprawdzam czy nie zosta³a ju¿ wykonana inicjalizacja lub, czy nie wykonywana aktualnie (nie jest to istotne)
                    if (_initializing || (!_initialized))
                        return result;

                    try
                    {
                        // na o¿¹dany czas oflagowuje np. na potrzeby inicjalizuj¹cych moduhów wew¹trz elementów systemu
                        _initializing = true;

                        FCompany.CompanyChanged -= FCompany_CompanyChanged;

                        _company = null;

                        _initialized.State = false;

                    }
                    finally
                    {
                        // po prostu czyszczê flagê inicjalizacji na "czas ogólny"
                        _initializing = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            // zwracam wynik
            return result;
        }
        /// <summary>
        /// Fetches the company through FCompany.GetCompany and replaces the cache only on success.
        /// On error the previous value, possibly null, is kept and the error is returned.
        /// </summary>
        private static IResult _GetCompanyData()
        {
            CResult result = new CResult("GetCompanyData");

            try
            {
                ICompany company = null;

                if (result.Add(FCompany.GetCompany(out company)).Error)
                    return result;

                _company = company;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Reloads the cache and discards the result, so a failed load leaves the old value in
        /// place without reporting the failure.
        /// </summary>
        public static void RefreshData()
        {
            _GetCompanyData();
        }

        /// <summary>
        /// Reacts to CompanyChanged by reloading the cache; the result of the reload becomes the
        /// result of this handler.
        /// </summary>
        private static IResult FCompany_CompanyChanged(object sender, CompanyChangedEventArgs args)
        {
            CResult result = new CResult("DocsRepository.CompanyDataService.FCompany_CompanyChanged");

            try
            {
                // przeka¿ dalej wiadomoœæ - zmieni³a siê informacja o firmie
                // na przyk³ad w komorze "biura rachunkowego".

                if (result.Add(_GetCompanyData()).Error)
                    return result;

            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Returns default(T) when the entry doesn't exist, so a missing bool reads as false and a
        /// missing string or dictionary reads as null; the properties below rely on this to supply
        /// their own defaults. Both FConfig calls pass through SCTUtility.Verify.
        /// </summary>
        public static T GetValue<T>(string entityName, ConfigEntryScope lifeScope)
        {
            SCTUtility.Verify(FConfig.EntityExists(entityName, lifeScope, out bool exist));
            if (!exist)
                return default(T);
            SCTUtility.Verify(FConfig.GetEntityValue<T>(entityName, lifeScope, out T value));
            return value;
        }
        /// <summary>
        /// Creates the entry on its first write and updates it afterwards, then saves the database
        /// configuration. Every setter below therefore persists immediately, and each call costs
        /// one save.
        /// </summary>
        public static void SetValue<T>(string entityName, ConfigEntryScope lifeScope, T value)
        {
            SCTUtility.Verify(FConfig.EntityExists(entityName, lifeScope, out bool exist));
            if (!exist)
                SCTUtility.Verify(FConfig.DefineEntity(entityName, value, lifeScope));
            else
                SCTUtility.Verify(FConfig.SetEntityValue(entityName, value, lifeScope));

            SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
        }

        /// <summary>
        /// These are config entry keys. They are used through Guid.ToString(), which gives the
        /// lowercase hyphenated form, so the letter case of these literals does not affect the
        /// stored key.
        /// </summary>
        private static readonly Guid isInTaxOfficeMode = new Guid("E1A39B30-9CA2-44c3-AEE8-0540ABC96E5C");
        private static readonly Guid useTaxOfficeService = new Guid("75C28940-C97B-49e9-80FC-116301D26901");
        private static readonly Guid taxOfficeEmail = new Guid("B4F28A72-ADAF-42d2-A490-F3F1CE802CC7");
        private static readonly Guid companyGuid = new Guid("6D07AC63-8278-483d-8E20-35C57614CDCE");
        private static readonly Guid useJpkPath = new Guid("D69362E1-D5AA-44B8-974C-B643E87349EA");
        private static readonly Guid jpkPath = new Guid("D947D09E-69C6-4658-9F74-4001EAE71BFF");
        private static readonly Guid jpkMetadataPath = new Guid("3B4668C7-B3CA-4FE7-BCD4-0C86FAB83E61");
        private static readonly Guid jpkSignedMetadataPath = new Guid("FE5708AF-0329-40EC-8A2B-EAED99277DA0");
        private static readonly Guid jpkAuthorization = new Guid("2127CC5D-1D5E-4E54-B24C-BA4D14CB4CB3");

        /// <summary>
        /// Key for the stored choice of scope that MailSettingsConfigEntryScope returns.
        /// </summary>
        private static readonly Guid mailSettingsConfigEntryScopeGuid = new Guid("DFEAEC81-CF97-4DD7-A365-91C6E848B333");

        private static readonly Guid mailSettingsUseSmtpGuid = new Guid("4E0B9061-E580-435C-91E1-132C5EF4E024");

        private static readonly Guid mailSettingsSmtpClientGuid = new Guid("BBB4C14B-B5C6-4AC0-B20C-6A17EAD445B7");

        private static readonly Guid mailSettingsSmtpMailMessageGuid = new Guid("8DFE57F9-AFEB-4A92-9BE5-8FD363CB7687");

        private static readonly Guid mailSettingsSubjectTemplatesGuid = new Guid("920FF007-2D02-4DD9-A1E7-E621998C4B70");

        private static readonly Guid mailSettingsBodyTemplatesGuid = new Guid("817515F7-D0BA-452B-9FEB-FDE6726A0747");

        private static readonly Guid mailSettingsAttachmentsSettingsGuid = new Guid("AAE7184E-157C-460F-87AB-86C6E3606BA6");

        /// <summary>
        /// Key of the single entry that holds every blob written by SetMsalBlob, as one dictionary
        /// from key to protected text.
        /// </summary>
        private static readonly Guid msalCacheGuid = new Guid("7C4E0C0E-2CFA-4A0C-9F6A-8B6B8A5F1B21");

        /// <summary>
        /// Loads the company lazily: when nothing is cached and the application is running, it
        /// calls RefreshData first. It can still return null, for example before the application is
        /// running or when the load fails.
        /// </summary>
        public static ICompany? Company
        {
            get
            {
                if (_company == null && FApplication.State == ApplicationState.AppRunning)
                {
                    RefreshData();
                }
                return _company;
            }
        }

        private static ICompany? _company;

        /// <summary>
        /// Looked up through FUsers on every read, using CurrentLoginData.UserId; nothing is
        /// cached.
        /// </summary>
        public static IUser? CurrentUser
        {
            get {
                IUser user = null;
                CResult.Verify(FUsers.GetUser(CurrentLoginData.UserId, out user));
                return user;
            }
        }

        /// <summary>
        /// Reads CurrentUser twice, so each access makes two user lookups before the person lookup.
        /// Returns null when no user is found.
        /// </summary>
        public static IPerson? CurrentPerson
        {
            get {
                IPerson person = null;
                if (CurrentUser != null)
                    CResult.Verify(FPersons.GetPersonByUserId(CurrentUser.Id, out person));
                return person;
            }
        }

        /// <summary>
        /// Main post-office address of the company's contact, or null when the company has no
        /// contact. It reads the _company field directly, so the company must already be loaded.
        /// </summary>
        private static IPostOfficeAddress? _Address
        {
            get { return _company.Contact != null ? _company.Contact.MainPostOfficeAddress : null; }
        }

        /// <summary>
        /// This property and the next few read _company directly rather than through Company. They
        /// never trigger a reload and need Initialize or RefreshData to have loaded the company
        /// first.
        /// </summary>
        public static string CompanyName
        {
            get { return _company.Name; }
        }
        public static string CompanyShortName
        {
            get { return _company.ShortName; }
        }

        public static string CompanyNIP
        {
            get { return _company.NIP; }
        }

        public static string CompanyMail
        {
            get { return _company.Contact.MainTeleITContact.Email1; }
        }

        public static string CompanyNIPUE
        {
            get { return _company.NIP_UE; }
        }

        public static string CompanyCity
        {
            get { return _Address == null ? "" : _Address.Place; }
        }

        public static string CompanyPostalCode
        {
            get { return _Address == null ? "" : _Address.PostCode; }
        }

        /// <summary>
        /// Postcode followed by the post office, or by the place when the post office is empty. For
        /// example, postcode 12-345 with an empty post office and place Town gives "12-345 Town".
        /// </summary>
        public static string CompanyPostalAddress
        {
            get {
                return _Address == null ? "" : _Address.PostCode + " " + (string.IsNullOrEmpty(_Address.PostOffice) ? _Address.Place : _Address.PostOffice);
            }
        }

        /// <summary>
        /// Street and house number, with "/apartment" appended only when an apartment number is
        /// set. Street Long, house 5, apartment 12 gives "Long 5/12"; without the apartment it
        /// gives "Long 5".
        /// </summary>
        public static string CompanyAddress
        {
            get { return _Address == null ? "" : _Address.Street + " " + _Address.HouseNo + (string.IsNullOrEmpty(_Address.ApartmentNo) ? "" : "/" + _Address.ApartmentNo); }
        }

        /// <summary>
        /// Joins the two forms above. With the examples given there, the result is "12-345 Town,
        /// Long 5/12"; it is empty when there is no address.
        /// </summary>
        public static string CompanyFullAddress
        {
            get { return _Address == null ? "" : CompanyPostalAddress + ", " + CompanyAddress; }
        }

        /// <summary>
        /// All bool flags below live in the Company scope, and an entry that was never written
        /// reads as false.
        /// </summary>
        public static bool IsInTaxOfficeMode
        {
            get
            {
                return GetValue<bool>(isInTaxOfficeMode.ToString(), ConfigEntryScope.Company);
            }
            set
            {
                SetValue<bool>(isInTaxOfficeMode.ToString(), ConfigEntryScope.Company, value);
            }
        }

        public static bool UseTaxOfficeService
        {
            get
            {
                return GetValue<bool>(useTaxOfficeService.ToString(), ConfigEntryScope.Company);
            }
            set
            {
                SetValue<bool>(useTaxOfficeService.ToString(), ConfigEntryScope.Company, value);
            }
        }

        /// <summary>
        /// String settings map a missing entry to an empty string on read and store an empty string
        /// instead of null on write, so callers never see null.
        /// </summary>
        public static string TaxOfficeEmail
        {
            get
            {
                return GetValue<string>(taxOfficeEmail.ToString(), ConfigEntryScope.Company) ?? string.Empty;
            }
            set
            {
                SetValue<string>(taxOfficeEmail.ToString(), ConfigEntryScope.Company, value ?? string.Empty);
            }
        }

        public static bool UseJpkPath
        {
            get
            {
                return GetValue<bool>(useJpkPath.ToString(), ConfigEntryScope.Company);
            }
            set { SetValue<bool>(useJpkPath.ToString(), ConfigEntryScope.Company, value); }
        }

        public static string JpkPath
        {
            get
            {
                return GetValue<string>(jpkPath.ToString(), ConfigEntryScope.Company) ?? string.Empty;
            }
            set { SetValue<string>(jpkPath.ToString(), ConfigEntryScope.Company, value ?? string.Empty); }
        }

        public static string JpkMetadataPath
        {
            get
            {
                return GetValue<string>(jpkMetadataPath.ToString(), ConfigEntryScope.Company) ?? string.Empty;
            }
            set
            {
                SetValue<string>(jpkMetadataPath.ToString(), ConfigEntryScope.Company, value ?? string.Empty);
            }
        }

        public static string JpkSignedMetadataPath
        {
            get
            {
                return GetValue<string>(jpkSignedMetadataPath.ToString(), ConfigEntryScope.Company) ?? string.Empty;
            }
            set
            {
                SetValue<string>(jpkSignedMetadataPath.ToString(), ConfigEntryScope.Company, value ?? string.Empty);
            }
        }

        public static string JpkAuthorization
        {
            get
            {
                return GetValue<string>(jpkAuthorization.ToString(), ConfigEntryScope.Company) ?? string.Empty;
            }
            set
            {
                SetValue<string>(jpkAuthorization.ToString(), ConfigEntryScope.Company, value ?? string.Empty);
            }
        }

        /// <summary>
        /// Read as a nullable type, so a missing entry comes back as null and falls back to
        /// ConfigEntryScope.Company. The value itself is always stored in the Company scope, and it
        /// decides the scope used by the blob cache methods.
        /// </summary>
        public static ConfigEntryScope MailSettingsConfigEntryScope
        {
            get
            {
                return GetValue<ConfigEntryScope?>(mailSettingsConfigEntryScopeGuid.ToString(), ConfigEntryScope.Company) ?? ConfigEntryScope.Company;
            }
            set
            {
                SetValue<ConfigEntryScope>(mailSettingsConfigEntryScopeGuid.ToString(), ConfigEntryScope.Company, value);
            }
        }

        /// <summary>
        /// The mail settings methods take the scope from the caller, so the same setting can exist
        /// separately for each scope.
        /// </summary>
        public static bool GetMailSettingsUseSmtp(ConfigEntryScope configEntryScope)
        {
            return GetValue<bool>(mailSettingsUseSmtpGuid.ToString(), configEntryScope);
        }

        public static void SetMailSettingsUseSmtp(ConfigEntryScope configEntryScope, bool useSmtp)
        {
            SetValue<bool>(mailSettingsUseSmtpGuid.ToString(), configEntryScope, useSmtp);
        }

        /// <summary>
        /// Rebuilds an SmtpClient from the string dictionary written by SetMailSettingsSmtpClient,
        /// or returns null when no entry exists. Each key is optional; a missing key leaves that
        /// property as a new SmtpClient has it.
        /// </summary>
        public static SmtpClient? GetMailSettingsSmtpClient(ConfigEntryScope configEntryScope, out string? dataEntryUserId)
        {
            dataEntryUserId = null;
            SmtpClient? smtpClient = null;
            try
            {
                Dictionary<string, string>? smtpClientSettings = GetValue<Dictionary<string, string>>(mailSettingsSmtpClientGuid.ToString(), configEntryScope);
                if (smtpClientSettings != null)
                {
                    smtpClient = new SmtpClient();
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpClient.UseDefaultCredentials = false;
                    string? host;
                    if (smtpClientSettings.TryGetValue("Host", out host))
                    {
                        smtpClient.Host = host;
                    }
                    string? userName;
                    if (smtpClientSettings.TryGetValue("Credentials.UserName", out userName))
                    {
                        smtpClient.Credentials = new System.Net.NetworkCredential(userName, "");
                    }
                    string? port;
                    if (smtpClientSettings.TryGetValue("Port", out port))
                    {
                        // Port and Timeout are parsed as integers and EnableSsl as a bool; for
                        // example, "587" becomes 587 and "True" becomes true. Text that doesn't
                        // parse raises an exception, which the catch below rewraps.
                        smtpClient.Port = int.Parse(port);
                    }
                    string? enableSsl;
                    if (smtpClientSettings.TryGetValue("EnableSsl", out enableSsl))
                    {
                        smtpClient.EnableSsl = bool.Parse(enableSsl);
                    }
                    string? timeout;
                    if (smtpClientSettings.TryGetValue("Timeout", out timeout))
                    {
                        smtpClient.Timeout = int.Parse(timeout);
                    }
                    // Only fills the out parameter; TryGetValue sets it back to null when the key
                    // is missing.
                    if (smtpClientSettings.TryGetValue("DataEntryUserId", out dataEntryUserId))
                    {
                    }
                    string? password;
                    // When a stored password exists, it replaces the credential set from the user
                    // name, pairing the same user name with the unprotected password.
                    if (smtpClientSettings.TryGetValue("Credentials.Password", out password))
                    {
                        smtpClient.Credentials = new System.Net.NetworkCredential(userName, ProtectedDataHelper.Unprotect(password));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a parse error, is rethrown as one exception whose message
                // carries the original message and the message of its inner exception.
                throw new Exception(string.Format("Błędna konfiguracja SMTP \n{0} \n{1}", ex.Message, ex.InnerException?.Message));
            }
            return smtpClient;
        }

        /// <summary>
        /// Writes every client setting as text. The password is protected before storage, and the
        /// bool is written as "True" or "False", which the reader parses back. A null client writes
        /// nothing and leaves any existing entry unchanged.
        /// </summary>
        public static void SetMailSettingsSmtpClient(ConfigEntryScope configEntryScope, SmtpClient? smtpClient, string? dataEntryUserId)
        {
            Dictionary<string, string> smtpClientSettings = new Dictionary<string, string>();
            if (smtpClient != null)
            {
                smtpClientSettings.Add("Host", smtpClient.Host);
                smtpClientSettings.Add("Credentials.UserName", (smtpClient.Credentials as System.Net.NetworkCredential).UserName);
                smtpClientSettings.Add("Credentials.Password", ProtectedDataHelper.Protect((smtpClient.Credentials as System.Net.NetworkCredential).Password));
                smtpClientSettings.Add("Port", smtpClient.Port.ToString());
                smtpClientSettings.Add("EnableSsl", smtpClient.EnableSsl.ToString());
                smtpClientSettings.Add("Timeout", smtpClient.Timeout.ToString());
                smtpClientSettings.Add("DataEntryUserId", dataEntryUserId);
                SetValue<Dictionary<string, string>>(mailSettingsSmtpClientGuid.ToString(), configEntryScope, smtpClientSettings);
            }
        }

        /// <summary>
        /// Returns null when no entry exists. Otherwise it returns a new MailMessage with only the
        /// sender, CC, Bcc and delivery notification options taken from the settings.
        /// </summary>
        public static MailMessage? GetMailSettingsSmtpMailMessage(ConfigEntryScope configEntryScope)
        {
            MailMessage? mailMessage = null;
            try
            {
                Dictionary<string, string>? smtpMailMessageSettings = GetValue<Dictionary<string, string>>(mailSettingsSmtpMailMessageGuid.ToString(), configEntryScope);
                if (smtpMailMessageSettings != null)
                {
                    mailMessage = new MailMessage();
                    string? fromAddress;
                    string? bcc;
                    string? cc;
                    string? deliveryNotificationOptions;
                    if (smtpMailMessageSettings.TryGetValue("From.Address", out fromAddress))
                    {
                        string? fromDisplayName;
                        // A stored display name is attached with UTF-8 encoding; without one, the
                        // sender has the address alone.
                        if (smtpMailMessageSettings.TryGetValue("From.DisplayName", out fromDisplayName))
                        {
                            mailMessage.From = new MailAddress(fromAddress, fromDisplayName, System.Text.Encoding.UTF8);
                        }
                        else
                        {
                            mailMessage.From = new MailAddress(fromAddress);
                        }
                    }
                    if (smtpMailMessageSettings.TryGetValue("Bcc", out bcc))
                    {
                        if (!string.IsNullOrWhiteSpace(bcc))
                        {
                            // MailAddressCollection.Add accepts a comma-separated list of
                            // addresses, so one stored string can add several recipients.
                            mailMessage.Bcc.Add(bcc);
                        }
                    }
                    if (smtpMailMessageSettings.TryGetValue("CC", out cc))
                    {
                        if (!string.IsNullOrWhiteSpace(cc))
                        {
                            mailMessage.CC.Add(cc);
                        }
                    }
                    if (smtpMailMessageSettings.TryGetValue("DeliveryNotificationOptions", out deliveryNotificationOptions))
                    {
                        // Parsed from the enum name. A combined value such as "OnSuccess,
                        // OnFailure" also parses, because Enum.Parse accepts comma-separated flag
                        // names.
                        mailMessage.DeliveryNotificationOptions = (DeliveryNotificationOptions)Enum.Parse(typeof(DeliveryNotificationOptions), deliveryNotificationOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Błędna konfiguracja SMTP \n{0} \n{1}", ex.Message, ex.InnerException?.Message));
            }
            return mailMessage;
        }

        /// <summary>
        /// Unlike the SMTP client setter, a null message still writes an empty dictionary, which
        /// clears the stored sender, CC, Bcc and notification options.
        /// </summary>
        public static void SetMailSettingsSmtpMailMessage(ConfigEntryScope configEntryScope, MailMessage? mailMessage)
        {
            Dictionary<string, string> smtpMailMessageSettings = new Dictionary<string, string>();
            if (mailMessage != null)
            {
                smtpMailMessageSettings.Add("From.Address", mailMessage.From?.Address);
                smtpMailMessageSettings.Add("From.DisplayName", mailMessage.From?.DisplayName);
                smtpMailMessageSettings.Add("CC", mailMessage.CC?.ToString());
                smtpMailMessageSettings.Add("Bcc", mailMessage.Bcc?.ToString());
                smtpMailMessageSettings.Add("DeliveryNotificationOptions", mailMessage.DeliveryNotificationOptions.ToString());
            }
            SetValue<Dictionary<string, string>>(mailSettingsSmtpMailMessageGuid.ToString(), configEntryScope, smtpMailMessageSettings);
        }

        /// <summary>
        /// Template and attachment dictionaries are stored and returned unchanged, and read as null
        /// when never written.
        /// </summary>
        public static Dictionary<string, string>? GetMailSettingsSubjectTemplates(ConfigEntryScope configEntryScope)
        {
            return GetValue<Dictionary<string, string>>(mailSettingsSubjectTemplatesGuid.ToString(), configEntryScope);
        }

        public static void SetMailSettingsSubjectTemplates(ConfigEntryScope configEntryScope, Dictionary<string, string> subjectTemplates)
        {
            SetValue<Dictionary<string, string>>(mailSettingsSubjectTemplatesGuid.ToString(), configEntryScope, subjectTemplates);
        }

        public static Dictionary<string, string>? GetMailSettingsBodyTemplates(ConfigEntryScope configEntryScope)
        {
            return GetValue<Dictionary<string, string>>(mailSettingsBodyTemplatesGuid.ToString(), configEntryScope);
        }

        public static void SetMailSettingsBodyTemplates(ConfigEntryScope configEntryScope, Dictionary<string, string> bodyTemplates)
        {
            SetValue<Dictionary<string, string>>(mailSettingsBodyTemplatesGuid.ToString(), configEntryScope, bodyTemplates);
        }

        public static Dictionary<string, string>? GetMailSettingsAttachmentsSettings(ConfigEntryScope configEntryScope)
        {
            return GetValue<Dictionary<string, string>>(mailSettingsAttachmentsSettingsGuid.ToString(), configEntryScope);
        }

        public static void SetMailSettingsAttachmentsSettings(ConfigEntryScope configEntryScope, Dictionary<string, string> attachmentsSettings)
        {
            SetValue<Dictionary<string, string>>(mailSettingsAttachmentsSettingsGuid.ToString(), configEntryScope, attachmentsSettings);
        }

        /// <summary>
        /// Reads one attachment parameter, giving null when either the dictionary or the key is
        /// missing.
        /// </summary>
        public static string? GetMailSettingsAttachmentsSettings(ConfigEntryScope configEntryScope, string parameterName)
        {
            string? parameterValue = null;
            Dictionary<string, string>? attachmentsSettings = GetMailSettingsAttachmentsSettings(configEntryScope);
            attachmentsSettings?.TryGetValue(parameterName, out parameterValue);
            return parameterValue;
        }

        /// <summary>
        /// Reads, modifies and rewrites the whole dictionary: it loads the current map or starts an
        /// empty one, inserts or overwrites the parameter, and saves the full map back.
        /// </summary>
        public static void SetMailSettingsAttachmentsSettings(ConfigEntryScope configEntryScope, string parameterName, string parameterValue)
        {
            Dictionary<string, string> attachmentsSettings = GetMailSettingsAttachmentsSettings(configEntryScope) ?? new Dictionary<string, string>();
            if (attachmentsSettings.ContainsKey(parameterName))
            {
                attachmentsSettings[parameterName] = parameterValue;
            }
            else
            {
                attachmentsSettings.Add(parameterName, parameterValue);
            }
            SetMailSettingsAttachmentsSettings(configEntryScope, attachmentsSettings);
        }

        /// <summary>
        /// Returns the default Guid value when the entry was never written.
        /// </summary>
        public static Guid CompanyGuid
        {
            get
            {
                return GetValue<Guid>(companyGuid.ToString(), ConfigEntryScope.Company);
            }
            set
            {
                SetValue<Guid>(companyGuid.ToString(), ConfigEntryScope.Company, value);
            }
        }

        /// <summary>
        /// Stores one blob under the key in the shared cache entry, in the scope chosen by
        /// MailSettingsConfigEntryScope. A null or empty blob deletes the key instead. Otherwise
        /// the bytes are Base64-encoded, protected and saved, overwriting any previous value for
        /// that key.
        /// </summary>
        public static void SetMsalBlob(string key, byte[]? blob)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Klucz cache nie może być pusty.", nameof(key));

            // pobierz mapê z konfiguracji (jeœli nie istnieje — utwórz)
            Dictionary<string, string> cache = GetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope) ?? new Dictionary<string, string>();

            if (blob == null || blob.Length == 0)
            {
                // usuñ wpis (je¿eli istnieje) i uaktualnij config
                if (cache.ContainsKey(key))
                {
                    cache.Remove(key);
                    // Once the last key is gone, the whole entry is set to null rather than left
                    // as an empty dictionary.
                    if (cache.Count == 0)
                        SetValue<object>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope, null);
                    else
                        SetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope, cache);
                }
                return;
            }

            // koduj i zapisz
            var b64 = Convert.ToBase64String(blob);
            // Protect is applied to the Base64 text, not to the raw bytes; GetMsalBlob reverses
            // both steps in the opposite order.
            var protectedValue = ProtectedDataHelper.Protect(b64);
            cache[key] = protectedValue;

            SetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope, cache);
        }

        /// <summary>
        /// Pobierze blob z konfiguracji dla danego klucza i wykona odszyfrowanie.
        /// Zwraca null, gdy brak buforu.
        /// </summary>
        public static byte[]? GetMsalBlob(string key)
        {
            // Any empty or undecodable stored value yields null. Because the read uses
            // MailSettingsConfigEntryScope, blobs written before that setting changed are not
            // found.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Klucz cache nie może być pusty.", nameof(key));

            Dictionary<string, string>? cache = GetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope);
            if (cache == null)
                return null;

            if (!cache.TryGetValue(key, out string? protectedValue) || string.IsNullOrEmpty(protectedValue))
                return null;

            try
            {
                string? b64 = ProtectedDataHelper.Unprotect(protectedValue);
                if (string.IsNullOrEmpty(b64))
                    return null;

                // A failure in Unprotect or in Base64 decoding lands in the catch, so a read can
                // also write the configuration.
                return Convert.FromBase64String(b64);
            }
            catch
            {
                // jeœli odszyfrowanie nie powiod³o siê — uznaj wpis za nieprawid³owy, usuñ go
                RemoveMsalBlob(key);
                return null;
            }
        }

        /// <summary>
        /// Usuwa wpis cache dla klucza z konfiguracji.
        /// </summary>
        public static void RemoveMsalBlob(string key)
        {
            // Does nothing when the key is absent. Removing the last key sets the whole entry to
            // null, the same rule SetMsalBlob follows.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Klucz cache nie może być pusty.", nameof(key));

            var cache = GetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope);
            if (cache == null || !cache.ContainsKey(key))
                return;

            cache.Remove(key);

            if (cache.Count == 0)
                SetValue<object>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope, null);
            else
                SetValue<Dictionary<string, string>>(msalCacheGuid.ToString(), MailSettingsConfigEntryScope, cache);
        }
    }
}
