using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    /// <summary>
    /// Towary w kategorii Nazwa_DL to nazwa towaru w innym języku. W przypadku towarów wielojęzycznych należy stosować kategorię XML: Nazwa_DL. 
    /// Za pomocą tej kategorii można zmienić nazwę wybranego towaru w polu {opis}.
    /// </summary>
    public class NazwaDl
    {
        /// <summary>
        /// {opis} atrybut nazwy towaru. To główny opis, jego barak oznacza brak nazwy towaru.
        /// </summary>
        [XmlElement("opis")]
        public string Opis { get; set; }
    }
}
