using Symfonia.Business.Cloud.Interfaces.DTO;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// Pozycjadokumentu (PozycjeDokumentu)
    /// Kategoria przechowuje informacje o pozycji dokumentu. Posiada ona identyfikator pozycji,
    /// kod towaru i inne informacje, a także określa wartość pozycji i zastosowany podatek VAT. 
    /// </summary>
    public class PozycjaDokumentu
    {
        /// <summary>
        /// id (Id) 
        /// Identyfikator elementu. Wyliczany w przypadku wstawiania danych na podstawie dokumentu.
        /// </summary>
        [XmlElement("id")]
        public int Id { get; set; }
        /// <summary>
        /// kod (Kod)
        /// Kod towaru w formie np. TY0001 - ten tag jest niewymagany i może zostać pominięty. Jeżeli wartość jest podana, zostanie zastosowany filtr na dokumencie i rekord będzie wstawiony tylko wtedy, gdy istnieje towar o podanym Kodzie.
        /// </summary>
        [XmlElement("kod")]
        public string Kod { get; set; }

        /// <summary>
        /// lp (Lp)
        /// Numer kolejnej pozycji w dokumencie
        /// </summary>
        [XmlElement("lp")]
        public int Lp { get; set; }


        /// <summary>
        /// Nazwa_DL (NazwaDl) Kategoria określa nazwę towaru, jeżeli ma być ona inna niż domyślna i ustawiona na karcie towaru. 
        /// </summary>
        [XmlElement("Nazwa_DL")]
        public NazwaDl NazwaDl { get; set; }

        /// <summary>
        /// cenaWWalucie (CenaWWalucie)
        /// Wartość ceny wyrażona w walucie dokumentu
        /// </summary>
        [XmlElement("cenaWWalucie")]
        public decimal CenaWWalucie { get; set; }

        /// <summary>
        /// cena (Cena)
        /// Wartość ceny wyrażona w walucie krajowej
        /// </summary>
        [XmlElement("cena")]
        public decimal Cena { get; set; }

        /// <summary>
        /// ilosc (Ilosc)
        /// Wartość ilości towaru
        /// </summary>
        [XmlElement("ilosc")]
        public decimal Ilosc { get; set; }

        /// <summary>
        /// iloscWp (IloscWp)
        /// Wartość ilości towaru wyrażona w jednostce optymalnej
        /// </summary>
        [XmlElement("iloscWp")]
        public decimal IloscWp { get; set; }
        /// <summary>
        /// jednostkaMiary (JednostkaMiary)
        /// Wartość jednostki miary dla pozycji dokumentu
        /// </summary>
        [XmlElement("jednostkaMiary")]
        public string JednostkaMiary { get; set; }
        /// <summary>
        /// jednostkaMiaryWp (JednostkaMiaryWp)
        /// Ta kategoria określa jednostkę miary, wyrażoną w domyślnej jednostce miary. 
        /// </summary>
        [XmlElement("jednostkaMiaryWp")]
        public string JednostkaMiaryWp { get; set; }
        /// <summary>
        /// PKWiU (Pkwiu)
        /// PKWiU
        /// </summary>
        [XmlElement("PKWiU")]
        public string Pkwiu { get; set; }
        /// <summary>
        /// kodObcy KodObcy
        /// O ile dostawca nie jest w systemie Handlowym stosowane są filtry i id towaru nie będzie pobierany jego kod na podstawie kodu obcego.
        /// </summary>
        [XmlElement("kodObcy")]
        public string KodObcy { get; set; }


        /// <summary>
        /// netto (Netto)
        /// Wartość pozycji Netto wyrażona w walucie krajowej
        /// </summary>
        [XmlElement("netto")]
        public decimal Netto { get; set; }
        /// <summary>
        /// vat (Vat)
        /// Wartość kwoty Vat dla pozycji wyrażona w walucie krajowej
        /// </summary>
        [XmlElement("vat")]
        public decimal Vat { get; set; }
        /// <summary>
        /// stVAT (StawkaVat)
        /// Ta kategoria zawiera informację na temat stawki VAT. 
        /// </summary>
        [XmlElement("stVAT")]
        public StawkaVat StawkaVat { get; set; }
        /// <summary>
        /// brutto (Brutto)
        /// Wartość pozycji Brutto wyrażona w walucie krajowej
        /// </summary>
        [XmlElement("brutto")]
        public decimal Brutto { get; set; }
        /// <summary>
        /// niePodlega(NiePodlega)
        /// Wartość tej kategorii określana jest poprzez dodanie wartości pól Brutto i AKCYZA.
        /// </summary>
        [XmlElement("niePodlega")]
        public decimal NiePodlega { get; set; }
        /// <summary>
        /// wartosc (Wartosc)
        /// Wartość tej kategorii zależna jest od tego czy towar był kupowany czy sprzedawany. Wartości zakupu wskazują na kwotę netto, sprzedaż zawierają niePodlega brutto i vat.
        /// </summary>
        [XmlElement("wartosc")]
        public decimal Wartosc { get; set; }
        /// <summary>
        /// akcyza (Akcyza)
        /// Zawiera wartość pobranej, lub należnej do tej pozycji akcyzy.
        /// </summary>
        [XmlElement("akcyza")]
        public decimal Akcyza { get; set; }
        /// <summary>
        /// clo (Clo)
        /// Wartość tej kategorii zawiera wartość pobranego, lub należnego cła
        /// </summary>
        [XmlElement("clo")]
        public decimal Clo { get; set; }
        /// <summary>
        /// wartoscWp (WartoscWp)
        /// Wartość pozycji (netto) liczona ze średniego kosztu danej pozycji z dnia dokumentu wystawienia lub z...
        /// - kosztu ostatniego zakupu lub pobierana z ostatniej ceny zakupu - do ustawienia w konfiguracji instancji Magazyn
        /// </summary>
        [XmlElement("wartoscWp")]
        public decimal WartoscWp { get; set; }
        /// <summary>
        /// cenaWp (CenaWp)
        /// Wartość pozycji (netto) liczona ze średniego kosztu danej pozycji z dnia dokumentu wystawienia lub z...
        /// - kosztu ostatniego zakupu lub pobierana z ostatniej ceny zakupu - do ustawienia w konfiguracji instancji Magazyn
        /// </summary>
        [XmlElement("cenaWp")]
        public decimal CenaWp { get; set; }
        /// <summary>
        /// kosztZakupu (KosztZakupu)
        /// Aktualna cena zakupu dla towaru
        /// </summary>
        [XmlElement("kosztZakupu")]
        public decimal KosztZakupu { get; set; }
        /// <summary>
        /// schematKsiegowania (SchematKsiegowania)
        /// Skrót schematu księgowania
        /// </summary>
        [XmlElement("schematKsiegowania")]
        public string SchematKsiegowania { get; set; }

        /// <summary>
        /// odwrotneObc (OdwrotneObc)
        /// 0 <= nie ustawione
        /// 1 <= ustawione
        /// </summary>
        [XmlElement("odwrotneObc")]
        public int OdwrotneObc { get; set; }
        /// <summary>
        /// vat50 (Vat50)
        /// 0 <= nie dotyczy
        /// 1 <= na 50%
        /// </summary>
        [XmlElement("vat50")]
        public int Vat50 { get; set; }
        /// <summary>
        /// wymiar (Wymiar)
        /// Kategoria określa podpowiadany i lokalny podział na wymiary. Pole będzie widoczne na dokumencie gdy wartość podziału nie będzie równa 0.
        /// </summary>
        [XmlElement("Wymiar")]
        public Wymiar Wymiar { get; set; }
    }
}
