using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// wymiar (Wymiar) 
    /// Kategoria określa podpowiadany i lokalny podział na wymiary. Pole będzie widoczne na dokumencie gdy wartość podziału nie będzie równa 0.
    /// </summary>
    /// <remarks>
    /// W kategorii Wymiar wystąpi jeden z poniższych atrybutów. Jeżeli na wyciągu wystąpi żaden z poniższych atrybutów - oznacza to, że kategoria jest pusta.
    /// Dodatkowo należy wziąć pod uwagę, że na wyciągu może nie wyspać atrybut, jeżeli w tej pozycji nie był ustawiany podzia na wymiary.
    /// </remarks>
    public class Wymiar
    {
        /// <summary>
        /// kwota (Kwota)
        /// Kwota pozycji podzielona na określone w pliku XML wymiary. Przykład: Wymiar: Dział o wartości 5000. Opcja ta wystąpi kiedy wprowadzana pozycja będzie podzielona na jeden wymiar.
        /// </summary>
        [XmlElement("kwota")]
        public decimal Kwota { get; set; }


        /// <summary>
        /// podzial (Podzial)
        /// określa wartość w procentach. Jeżeli atrybut przyjmie wartość 100 - oznacza to, że cała kwota przypisana jest do jednego wymiaru. Jeżeli są dwa wymiary - dla pierwszego wystąpi wartość procent, odpowiadająca uzupełnionej kwocie w edytorze wartości procentowej. Dla drugiego wymiaru będzie brakowało atrybutu kwota, ponieważ podzielona jest ona według procentów.
        /// </summary>
        [XmlElement("podzial")]
        public int Podzial { get; set; }  // przyjmie wartość 100 - oznacza to, że cała kwota przypisana jest do jednego wymiaru

        /// <summary>
        /// procent (Procent)
        /// Określenie % wartości poszczególnego wymiaru
        /// </summary>
        [XmlElement("procent")]
        public decimal Procent { get; set; }

        /// <summary>
        /// wymiar01 (Wymiar01)
        /// Wartość przypisana do poszczególnego wymiaru
        /// </summary>
        /// <remarks>
        /// Dalsza numeracja atrybutów wynika z ilości zdefiniowanych w systemie wymiarów analitu. Mogą wystąpić wartości od {wymiar01} do {wymiar10}.
        /// </remarks>
        [XmlElement("wymiar01")]
        public string Wymiar01 { get; set; }

        /// <summary>
        /// wymiar02 to wymiar10 follow the pattern described for wymiar01. Each is a string, so a
        /// dimension left null is omitted, and only the dimensions that are set appear. Kwota,
        /// Podzial and Procent are value types, so they are always present, as 0 when unset.
        /// </summary>
        [XmlElement("wymiar02")]
        public string Wymiar02 { get; set; }

        [XmlElement("wymiar03")]
        public string Wymiar03 { get; set; }

        [XmlElement("wymiar04")]
        public string Wymiar04 { get; set; }

        [XmlElement("wymiar05")]
        public string Wymiar05 { get; set; }

        [XmlElement("wymiar06")]
        public string Wymiar06 { get; set; }

        [XmlElement("wymiar07")]
        public string Wymiar07 { get; set; }

        [XmlElement("wymiar08")]
        public string Wymiar08 { get; set; }

        [XmlElement("wymiar09")]
        public string Wymiar09 { get; set; }

        /// <summary>
        /// wymiar10 is the last mapped slot, so a value for any further dimension has no property
        /// to deserialize into.
        /// </summary>
        [XmlElement("wymiar10")]
        public string Wymiar10 { get; set; }
    }
}
