using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// rozrachunek (Rozrachunek) Kategoria opisuje w jaki sposób dokument będzie rozliczany. Jest ona ustawiana podczas tworzenia dokumentu na podstawie terminu odroczenia ustawionego na objekcie Kontraktor i w zakresie dopuszczanym przez twórcę dokumentu może być zmieniona.
    /// </summary>
    public class Rozrachunek
    {
        /// <summary>
        /// Numer dokumentu w formie {seria/numer} np. FZ/0002.
        /// </summary>
        [XmlElement("numer")]
        public string Numer { get; set; }
        /// <summary>
        /// Termin płatności dokumentu, wyrażony w dniach od daty wystawienia
        /// </summary>
        [XmlElement("Termin")]
        public string Termin { get; set; }
        /// <summary>
        /// Kiedy ma pojawić się do zapłaty (data wyrażona w formie yyyymmdd)
        /// </summary>
        [XmlElement("data_platnosci")]
        public string DataPlatnosci { get; set; }
        /// <summary>
        /// Identyfikator KH
        /// </summary>
        [XmlElement("khid")]
        public int Khid { get; set; }
        /// <summary>
        /// Nieobligatoryjne pole, które przyjmuje jedną z następujących wartości:
        /// 
        /// 0 = pole nieustawione
        /// 1 = zapłacony częściowo/rozliczony częściowo
        /// 2 = zapłacony w całości/rozliczony w całości
        /// Jeśli jest pole jest nieustawione, wystarczy pominąć tę kategorię podczas tworzenia dokumentu.
        /// </summary>
        [XmlElement("rozliczona")]
        public int Rozliczona { get; set; }
        /// <summary>
        /// Kwota do zapłaty (lub rozliczenia)
        /// </summary>
        [XmlElement("kwota")]
        public decimal Kwota { get; set; }
        /// <summary>
        /// Obecna wartość rozliczona
        /// </summary>
        [XmlElement("wartoscRozl")]
        public decimal WartoscRozl { get; set; }
        /// <summary>
        /// Obecna wartość jako wynik algorytmu: kwota pozostała do zapłaty.
        /// </summary>
        [XmlElement("wartoscDoRozl")]
        public decimal WartoscDoRozl { get; set; }
    }
}
