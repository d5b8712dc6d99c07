using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Gets currency rates from the legacy core. Methods whose names say WithoutFactor return the
    /// rate without dividing it by the currency's conversion factor.
    /// </summary>
    public interface IHmfCurrencyManager
    {
        // kurs z kursówki
        /// <summary>
        /// Pobiera bieżący kurs waluty
        /// </summary>
        /// <param name="pstrKod">Kod waluty, dla której ma zostać pobrany kurs</param>
        /// <param name="bSave">
        /// Czy pytać o potwierdzenie wyboru kursu (także odpowiedzi na pytanie powinna być domyślnie TAK) 
        /// </param>
        /// <returns>Wartość kursu waluty dla bieżącej daty wystawienia lub pobrane z archiwum historii kursów.</returns>
        double GetCurrencyRate(string pstrKod, bool bSave);

        /// <summary>
        /// Pobiera bieżący lub archiwalny kurs dla podanej daty i waluty
        /// </summary>
        /// <param name="pstrKod">Kod waluty, dla której ma zostać pobrany kurs</param>
        /// <param name="dtDate">Data, na którą poszukiwany jest kurs waluty</param>
        /// <param name="bSave">
        /// Czy pytać o potwierdzenie wyboru kursu (także odpowiedzi na pytanie powinna być domyślnie TAK) ?
        /// </param>
        /// <param name="bNowy">
        /// Tryb nowy / edycja dokumentu 
        /// </param>
        /// <returns>Wartość kursu waluty dla poszukiwanej daty lub pobrane z archiwum historii kursów.</returns>
        double GetCurrencyRateForDate(string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true);

        /// <summary>
        /// Works like GetCurrencyRateForDate but without the factor. bShowMsg controls whether
        /// messages are shown.
        /// </summary>
        double GetCurrencyRateWithoutFactorForDate(
            string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true, bool bShowMsg = true);

        /// <summary>
        /// Like the method above, but always shows the rate selection dialog.
        /// </summary>
        double GetCurrencyRateWithoutFactorForDateForceDialog(
            string pstrKod, bool bNowy = true, DateTime? dtDate = null, bool bSave = true, bool bShowMsg = true);

        double GetCurrencyRateWithoutFactor(string pstrKod, bool bSave = true);

        /// <summary>
        /// Pobiera bieżący lub archiwalny kurs dla podanej daty i waluty (wersja bez podziału przez przelicznik) - LMO.ICurrencyProxy
        /// </summary>
        /// <param name="pstrKod">Kod waluty, dla której ma zostać pobrany kurs</param>
        /// <param name="dtDate">Data, na którą poszukiwany jest kurs waluty</param>
        /// <returns>Wartość kursu waluty dla poszukiwanej daty lub pobrane z archiwum historii kursów.</returns>
        double GetExchangeRateWithoutFactor(string pstrKod, DateTime? dtDate = null);

        /// <summary>
        /// Pobiera bieżący lub archiwalny kurs dla podanej daty i waluty (wersja bez podziału przez przelicznik) - LMO.ICurrencyProxy
        /// </summary>
        /// <param name="pstrKod">Kod waluty, dla której ma zostać pobrany kurs</param>
        /// <param name="dtDate">Data, na którą poszukiwany jest kurs waluty</param>
        /// <returns>Wartość kursu waluty dla poszukiwanej daty lub pobrane z archiwum historii kursów.</returns>
        double GetExchangeRate(string pstrKod, DateTime? dtDate = null);

        /// <summary>
        /// Odczytuje kursy z kursówki i zapisuje w tabeli CURRENCY_RATES w bazie danych algo.
        /// </summary>
        /// <param name="lpcszWaluta">Kod waluty. Jeśli podano pusty kod - pobierane są kursy wszyskich walut</param>
        /// <returns>
        /// Status operacji:
        /// true - kursy zostały pobrane
        /// false - wystąpił błąd podczas odczytu kursów
        /// </returns>
        bool GetRateHistory(string lpcszWaluta);

        // jeszcze inne metody dostępu do kursówki - kryptonim 'G'
        /// <summary>
        /// Ustala kurs waluty na podstawie kursu walutowego z NBP.
        /// </summary>
        /// <param name="lpcszWaluta">Kod waluty</param>
        /// <param name="dtDate">Data dla której kurs zostanie ustalony</param>
        /// <param name="dKurs"><b>[wynik]</b> Ustalony kurs waluty</param>
        /// <returns>
        /// Status operacji:
        /// -1000 - brak podzwołań AdoRest();
        /// -1001 - błąd pobierania listy dostępnych walut
        /// -1002 - błąd pobierania kursu waluty
        /// -1010 - brak informacji o kursach waluty dla poszukiwanej daty lub wybrania opcji 'Zaniechaj' z okna dialogu
        /// </returns>
        int SetCurrencyRate(long dwTyp, string lpcszWaluta, DateTime dtDate, double dKurs);

        // kurs na podstawie posiadanych parametrów
        /// <summary>
        /// Ustala kurs zgodnie z regułami dla typu dokumentu
        /// </summary>
        /// <param name="currency">Kod waluty, dla której ma zostać pobrany kurs</param>
        /// <param name="operationDate">Data operacji (z nagłówka dokumentu)</param>
        /// <param name="issueDate">Data wystawienia (z nagłówka dokumentu)</param>
        /// <param name="documentType">Oznaczenie dokumentu (z nagłówka dokumentu)</param>
        /// <param name="baseType">Baza tabeli, do której wpisujemy kurs, np. RE - 157, WB - 19</param>
        double GetExchangeRate(string currency, DateTime? operationDate, DateTime? issueDate, string documentType,
            short baseType);

        /// <summary>
        /// Odczytuje kurs zgodnie z przyjętymi zasadami dla bieżącego dokumentu. - IEXA.IActiveTradeCemo
        /// </summary>
        /// <param name="currency">Kod waluty</param>
        double ChooseCurrencyRate(string currency);
    }
}
