/*
 * Holds the fixed Polish texts of the administration module as static read-only properties, each
 * returning a literal, so callers read them by name without a resource file or culture lookup. The
 * texts are grouped by screen: the wizard's start options with their descriptions, backup progress
 * and its dialogs, cancel questions, validation messages, server and database errors, and the
 * disconnect prompts.
 */
namespace PrilaDex.Administration.ApplicationLayer.Properties
{
    /// <summary>
    /// Texts of the administration module's pages and messages (the add-company wizard, log-in,
    /// backup, disconnecting a company).
    /// </summary>
    public static class Resources
    {
        public static string Admin => "Admin";

        /// <summary>
        /// The add-company wizard's start texts come in pairs, a title and a Description entry for
        /// each of the four ways in: create a new company, connect an existing one, restore from a
        /// backup, or create the demo company.
        /// </summary>
        public static string AddCompanyPageInfo => "Wskaż serwer SQL, na którym znajdują się bazy danych firmy.";

        public static string AddCompanyTooltip => "Serwer SQL z istniejącymi bazami danych firmy.";

        public static string AddCompanyStartNewCompanyCreate => "Utwórz nową firmę";

        public static string AddCompanyStartNewCompanyCreateDescription => "Zakłada nowe bazy danych firmy na wskazanym serwerze SQL.";

        public static string AddCompanyStartCompanyConnect => "Przyłącz istniejącą firmę";

        public static string AddCompanyStartCompanyConnectDescription => "Dołącza do listy firm bazę danych, która już jest na serwerze SQL.";

        public static string AddCompanyStartNewCompanyFromBackup => "Utwórz firmę z kopii bezpieczeństwa";

        public static string AddCompanyStartNewCompanyFromBackupDescription => "Odtwarza bazę danych z pliku kopii i dołącza ją jako nową firmę.";

        public static string AddCompanyStartDemoCompany => "Utwórz firmę demonstracyjną";

        public static string AddCompanyStartDemoCompanyDescription => "Zakłada firmę z przykładowymi danymi do zapoznania się z programem.";

        public static string BackupCopy => "Kopia bezpieczeństwa";

        public static string BackupCopyingFileInProgress => "Kopiowanie pliku kopii bezpieczeństwa";

        /// <summary>
        /// BackupStart and BackupFinish end with a colon and a space, so whatever is appended to
        /// them reads directly as the value.
        /// </summary>
        public static string BackupFinish => "Zakończenie wykonywania kopii: ";

        public static string BackupInProgress => "Trwa wykonywanie kopii bezpieczeństwa...";

        public static string BackupOK => "Kopia bezpieczeństwa została wykonana.";

        /// <summary>
        /// Uses the file-dialog filter form of description|pattern pairs; the pattern of the first
        /// pair matches BackupSaveDialogExtension, so the default extension and the first filter
        /// agree.
        /// </summary>
        public static string BackupOpenSaveDialogFilter => "Kopia bezpieczeństwa (*.bak)|*.bak|Wszystkie pliki (*.*)|*.*";

        public static string BackupSaveDialogExtension => ".bak";

        public static string BackupStart => "Rozpoczęcie wykonywania kopii: ";

        /// <summary>
        /// There is one cancel question for each wizard path, asking whether to stop that path;
        /// ConfirmCloseText adds that the data entered will not be saved.
        /// </summary>
        public static string CancelAddNewQuestion => "Czy przerwać przyłączanie firmy?";

        public static string CancelCreateNewQuestion => "Czy przerwać tworzenie nowej firmy?";

        public static string CancelDemoQuestion => "Czy przerwać tworzenie firmy demonstracyjnej?";

        public static string CancelRestoreQuestion => "Czy przerwać tworzenie firmy z kopii bezpieczeństwa?";

        public static string CompanyAdd => "Przyłączenie firmy";

        public static string CompanyCreateMessage => "Tworzenie firmy...";

        public static string CompanyNameEmpty => "Nazwa firmy nie może być pusta.";

        public static string CompanyNameTooShort => "Nazwa firmy jest za krótka.";

        public static string ConfirmCloseText => "Wprowadzone dane nie zostaną zapisane.";

        public static string CopyNameEmpty => "Wskaż plik kopii bezpieczeństwa.";

        public static string CreateFromBackupData => "Odtwarzanie bazy danych z kopii bezpieczeństwa...";

        public static string Database => "Baza danych";

        /// <summary>
        /// States 128 characters, the maximum length of a SQL Server identifier, so this text has
        /// to change along with any check that uses a different limit.
        /// </summary>
        public static string DatabaseMaxLength => "Nazwa bazy danych jest za długa (najwyżej 128 znaków).";

        public static string DatabaseNameEmpty => "Nazwa bazy danych nie może być pusta.";

        public static string DatabaseNameExists => "Baza danych o tej nazwie już istnieje na serwerze.";

        public static string DatabaseNameWrong => "Nazwa bazy danych zawiera niedozwolone znaki.";

        /// <summary>
        /// Has the same value as the default of the SageServer application setting, the name of the
        /// program's own SQL Server instance.
        /// </summary>
        public static string DbInstanceName => "PRILADEX";

        public static string DbManagementError => "Nie udało się wykonać operacji na bazie danych.";

        public static string DemoPageInfo => "Wskaż serwer SQL, na którym zostanie utworzona firma demonstracyjna.";

        public static string DemoTitle => "Firma demonstracyjna";

        public static string DisconectAndDeleteCompanySQLAdministrationRightError => "Usunięcie bazy danych wymaga uprawnień administratora serwera SQL.";

        /// <summary>
        /// Plural and singular forms of the disconnect question, for several chosen companies or
        /// for one.
        /// </summary>
        public static string DisconnectMessageCompanies => "Czy odłączyć zaznaczone firmy?";

        public static string DisconnectMessageCompany => "Czy odłączyć firmę?";

        /// <summary>
        /// Matches the company list's Disconnect, where only a single chosen company is marked
        /// RemovingCompany and so offered deletion of its database.
        /// </summary>
        public static string DisconnectingCompanyTooltip => "Bazę danych można usunąć tylko przy odłączaniu jednej firmy.";

        public static string FilePathError => "Plik kopii bezpieczeństwa nie istnieje.";

        public static string MSSQLServer => "Serwer SQL";

        public static string NIPTooShort => "NIP jest za krótki.";

        public static string NewCompany => "Nowa firma";

        public static string NewCompanyDbInfo => "Podaj nazwę bazy danych firmy.";

        public static string NewCompanyPageTitle => "Serwer i baza danych";

        public static string NewCompanyServerInfo => "Wskaż serwer SQL, na którym zostanie utworzona baza danych firmy.";

        public static string NewCompanyTooltip => "Serwer SQL, na którym powstanie baza danych.";

        public static string PasswordCheck => "Hasła nie są zgodne.";

        public static string RestoreCompanyToExistingTooltip => "Kopia zostanie odtworzona do bazy danych wybranej firmy.";

        public static string RestoreCopyToNewCompany => "Nowa firma z kopii bezpieczeństwa";

        public static string ResultSummary => "Podsumowanie kopii bezpieczeństwa";

        public static string SaveAs => "Zapisz jako";

        public static string ServerChooseString => "Wybór serwera SQL";

        /// <summary>
        /// ServerConnectionError covers a server that could not be connected to, ServerNameError a
        /// name for which no SQL server was found, and ServerNameEmpty a blank name.
        /// </summary>
        public static string ServerConnectionError => "Nie udało się połączyć z serwerem SQL.";

        public static string ServerListLoading => "Wyszukiwanie serwerów SQL...";

        public static string ServerNameEmpty => "Nazwa serwera nie może być pusta.";

        public static string ServerNameError => "Nie znaleziono serwera SQL o tej nazwie.";

        public static string ServerPasswordPolicy => "Hasło musi spełniać zasady haseł serwera SQL.";

        public static string SetCompany => "Utwórz";

        public static string ShortCompanyNameEmpty => "Skrócona nazwa firmy nie może być pusta.";

        /// <summary>
        /// Same filter form as the backup filter but offering only PDF, with
        /// SummarySaveDialogExtension as the matching default extension.
        /// </summary>
        public static string SummaryOpenSaveDialogFilter => "Dokument PDF (*.pdf)|*.pdf";

        public static string SummarySaveDialogExtension => ".pdf";

        /// <summary>
        /// A single message covers both a wrong user name and a wrong password.
        /// </summary>
        public static string UserNameAndPasswordError => "Nieprawidłowa nazwa użytkownika lub hasło.";

        public static string UserNameEmpty => "Nazwa użytkownika nie może być pusta.";
    }
}
