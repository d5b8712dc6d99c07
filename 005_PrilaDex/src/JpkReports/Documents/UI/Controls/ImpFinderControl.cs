namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// Interfejs filtra do wyszukiwania JPK.
    /// </summary>
    public interface IJpkFilter
    {
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla repozytorium. 
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia nazwę repozytorium</value>
        string Repository { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla modułu.
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia nazwę modułu.</value>
        string Module { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla repozytorium. 
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia filtr dla repozytorium</value>
        bool FixedRepository { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla modułu.
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia filtr dla modułu.</value>
        bool FixedModule { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla rodzaju deklaracji.  
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia typ deklaracji</value>
        string DeclarationType { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla roku raportu.
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia rok raportu.</value>
        string ReportYear { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla miesiąca raportu.
        /// </summary>
        /// <value>Właściwość zwraca lub ustawia enum <see cref="Months"/>.</value>
        Months ReportPeriod { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla płatnika.
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia nazwę płatnika.</value>
        string TaxPayerName { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla numeru NIP.
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia numer NIP.</value>
        string NIP { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla osoby podpisującej.
        /// </summary>
        /// <value><see langword="string value"/>pobiera lub ustawia imię i nazwisko osoby podpisującej.</value>
        string SignedBy { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla flagi weryfikacji.
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia flagę weryfikacji.</value>
        bool? Valid { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla flagi podpisania.
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia flagę podpisania.</value>
        bool? Signed { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla flagi wysłania.
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia flagę wysłania.</value>
        bool? Sent { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca Filtr dla flagi potwierdzenia.
        /// </summary>
        /// <value><see langword="bool value"/>pobiera lub ustawia flagę potwierdzenia.</value>
        bool? Confirmed { get; set; }
        /// <summary>
        /// Metoda sprawdzająca, czy raport JPK odpowiada filtrom wprowadzonym przez użytkownika.
        /// </summary>
        /// <param name="jpk">Sprawdzany raport JPK.</param>
        /// <returns>Metoda zwraca <see cref="bool"/>Logic true, jeżeli wszystkie zdefiniowane filtry są spełnione,
        /// zwraca logic false jeżeli raport nie spełnia zdefiniowanych warunków.</returns>
        bool Match(IJpkReportRecord jpk);
        /// <summary>
        /// Metoda ustawia domyślne wartości do wszystkich filtrów.
        /// </summary>
        void Default();
    }

    /// <summary>
    /// Interfejs obsługujący załadowanie JPK.
    /// </summary>
    public interface IJpkLoader
    {
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca filtr.
        /// </summary>
        /// <value>Właściwość pobiera i ustawia <see cref="IJpkFilter"/>.</value>
        IJpkFilter Filter { get; set; }
        /// <summary>
        /// Właściwość pobierająca załadowane elementy.
        /// </summary>
        IJpkReportRecord[] Jpks { get; }
        /// <summary>
        /// Metoda ładująca raporty JPK.
        /// </summary>
        void LoadJpks();
    }
}
