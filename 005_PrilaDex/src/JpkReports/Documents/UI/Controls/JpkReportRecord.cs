namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    using System;
    using PrilaDex.JPK.ApplicationLayer.Domain;

    /// <summary>
    /// Interfejs JPK Jednolity Plik Kontrolny.
    /// </summary>
    public interface IJpkReportRecord
    {
        /// <summary>
        /// Sekwencja deklaracji.
        /// </summary>
        short? Sequence { get; set; }
        /// <summary>
        /// Data wysłania.
        /// </summary>
        DateTime? SentDate { get; set; }
        /// <summary>
        /// Reprezentacja tekstowa typu kontroli.
        /// </summary>
        string ControlString { get; }
        /// <summary>
        /// Kontrolka określająca, czy deklaracja została potwierdzona, odrzucona, czy zweryfikowana.
        /// </summary>
        ControlType Control { get; set; }
        /// <summary>
        /// Data utworzenia.
        /// </summary>
        DateTime CreatedDate { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca wartość atrybutu klasy.
        /// </summary>
        /// <value>
        /// Pole tekstowe zawierające email.
        /// </value>
        string Email { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca numer identyfikacji podatnika
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia NIP podatnika</value>
        string TaxPayerNip { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca nazwę podatnika
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia nazwę podatnika</value>
        string TaxPayerName { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca nazwę repozytorium
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia nazwę repozytorium</value>
        string Repository { get; set; }
        /// <summary>
        /// Reprezentacja tekstowa celu wysłania.
        /// </summary>
        string SubmittingPurposeString { get; }
        /// <summary>
        /// Cel wysłania.
        /// </summary>
        JpkSubmittingPurpose SubmittingPurpose { get; set; }
        /// <summary>
        /// Wskazuje datę do kiedy obejmuje.
        /// </summary>
        DateTime ToDate { get; set; }
        /// <summary>
        /// Wskazuje datę od kiedy obejmuje.
        /// </summary>
        DateTime FromDate { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca nazwę modułu w którym znajduje się repozytorium
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia nazwę modułu w którym znajduje się repozytorium</value>
        string Module { get; set; }
        /// <summary>
        /// Właściwość pobiera lub ustawia typ deklaracji jaką chcemy wysłać. 
        /// </summary>
        /// <value> Właściwość zwraca np. VAT-7(16)</value>
        string FormCode { get; set; }
        /// <summary>
        /// Właściwość pobiera lub ustawia wariant deklaracji jaką chcemy wysłać. 
        /// </summary>
        short FormVariant { get; set; }
        /// <summary>
        /// Ścieżka do repozytorium JPK
        /// </summary>
        string FilePath { get; set; }
        /// <summary>
        /// Nazwa pliku.
        /// </summary>
        string FileName { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca ID repozytorium
        /// </summary>
        /// <value> <see langword="int value"/> pobiera lub ustawia ID repozytorium</value>
        int Id { get; set; }
        /// <summary>
        /// Reprezentacja tesktowa stanu wewnętrznego JPK Jednolity Plik Kontrolny.
        /// </summary>
        string InternalStateString { get; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca numer referencyjny wysyłki deklaracji.
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia numer referencyjny wysyłki deklaracji.</value>
        string ReferenceNumber { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca numer kodu statusu wysłania.
        /// </summary>
        /// <value> <see langword="short value"/> pobiera lub ustawia numer kodu statusu wysłania.</value>
        short Code { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca opis statusu wysłania.
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia opis statusu wysłania.</value>
        string Description { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca szczegóły statusu wysłania.
        /// </summary>
        /// <value> <see langword="string value"/> pobiera lub ustawia szczegóły statusu wysłania.</value>
        string Details { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca datę rozpoczęcia wysyłania.
        /// </summary>
        DateTime? StartSendingDate { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca wewnętrzny status deklaracji.
        /// </summary>
        JpkStatus InternalState { get; set; }
        /// <summary>
        /// Właściwość pobierająca lub ustawiająca kod systemu do którego (lub z którego) deklaracja została wysłna(odebrana).
        /// </summary>
        string SystemCode { get; set; }
        /// <summary>
        /// Właściwość określająca, czy plik zawiera część deklaracyjną.
        /// </summary>
        bool ContainsDeclaration { get; set; }
        /// <summary>
        /// Właściwość pobierająca czy plik jest ewidencyjny.
        /// </summary>
        bool ContainsEvidence { get; set; }
        /// <summary>
        /// Plik metadanych.
        /// </summary>
        string MetadataFilename { get; set; }
        /// <summary>
        /// Nazwa pliku metadanych.
        /// </summary>
        string SignedMetadataFilename { get; set; }
        /// <summary>
        /// Podstawa uprawnienia.
        /// </summary>
        AuthorizationType Authorization { get; set; }
        /// <summary>
        /// Czy podatnik jest osobą fizyczną.
        /// </summary>
        bool IsNaturalPerson { get; set; }
    }

    /// <summary>
    /// Wewnętrzny status deklaracji.
    /// </summary>
    public enum InternalDeclarationStatus
    {
        /// <summary>
        /// Brak statusu.
        /// </summary>
        None = 0,
        /// <summary>
        /// Deklaracja poprawna.
        /// </summary>
        Valid = 1,
        /// <summary>
        /// Deklaracja niepoprawna.
        /// </summary>
        Invalid = 2,
        /// <summary>
        /// Deklaracja podpisana.
        /// </summary>
        Signed = 3,
        /// <summary>
        /// Deklaracja wysłana.
        /// </summary>
        Sent = 4
    }
}
