using System;

namespace PrilaDex.Handel.Interfaces.DTO.AccountingDecree
{
    /// <summary>
    /// One line of an accounting entry; the amounts are double, not decimal, so values in the
    /// document currency and in PLN may show floating-point rounding.
    /// </summary>
    public class AccountingEntryDTO
    {
        /// <summary>
        /// Stronna kontowania
        /// </summary>
        public bool Ma { get; set; }
        /// <summary>
        /// Kwota w walucie dokumentu
        /// </summary>
        public double Kwota { get; set; }
        /// <summary>
        /// Kwota w PLN
        /// </summary>
        public double KwotaPLN { get; set; }
        /// <summary>
        /// Konto
        /// </summary>
        public string Konto { get; set; }
        /// <summary>
        /// Symbole dokumentów
        /// </summary>
        public string NumerDokDlaRK { get; set; }
        /// <summary>
        /// unikalny identyfikator zapisu
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// Identyfikator dla rozrachunków
        /// </summary>
        public int IdDlaRozliczen { get; set; }
        /// <summary>
        /// Opis pozycji w dekrecie
        /// </summary>
        public string Opis { get; set; }
        /// <summary>
        /// Czy pozycja jest równoległa (nie bierze udziału w bilansie)
        /// </summary>
        public bool Rownolegly { get; set; }

        /// <summary>
        /// Liczba porządkowa pozycji
        /// </summary>
        public short Lp { get; set; }

        /// <summary>
        /// Rodzaj kontrahenta: 1 – kontrahent, 2 – niezdefiniowany
        /// </summary>
        public short TypKh { get; set; }

        /// <summary>
        /// Czy jest to konto kontrahenta (KH_DZS,KH_DZS_UE,KH_DZS_INNE,KA_INWESTYCJI)
        /// </summary>
        public bool KontoKh { get; set; }

        /// <summary>
        /// czy pozycja dotyczy magazynu (1 - tak,0 - nie)
        /// </summary>
        public bool CzyMag { get; set; }

        /// <summary>
        /// kurs
        /// </summary>
        public double Kurs { get; set; }
        /// <summary>
        /// Symbol waluty
        /// </summary>
        public string Waluta { get; set; }
        /// <summary>
        /// Data dokumentu KP, KW lub null
        /// </summary>
        public DateTime? DataKPKW { get; set; }
        /// <summary>
        /// Status wektora
        /// </summary>
        public short EpStatus { get; set; }

        /// <summary>
        /// Liczba Porządkowa w Wektorze
        /// </summary>
        public short LpWektor { get; set; }

        /// <summary>
        /// Numer rachunku
        /// </summary>
        public string Rachunek { get; set; }
        /// <summary>
        /// This field has no description; it is nullable, so it may stay empty.
        /// </summary>
        public DateTime? Termin { get; set; }
    }
}
