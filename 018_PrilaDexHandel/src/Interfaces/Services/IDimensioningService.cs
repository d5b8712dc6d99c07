using PrilaDex.Dimensioning.Services;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Serwis umożliwiający uzyskanie obiektu wymiarowania dla zadanej ścieżki oraz rozwiązujący WS GetInitialValues
    /// </summary>
    public interface IDimensioningService
    {
        /// <summary>
        /// Metoda zwracająca obiekt serwisu wymiarowania dla zadanej ścieżki
        /// </summary>
        /// <param name="xPath">Podstawa wymiarowania</param>
        /// <returns>Obiekt serwisu wymiarowania(XPath)</returns>
        DimensioningHMService GetDimensioningHMService(string xPath);
        /// <summary>
        /// Metoda rozwiązująca WS GetInitialValues służący do inicjalizacji wymiarowania dla dokumentu na podstawie klasyfikacji kontrahenta i zdefiniowanych powiązań
        /// </summary>
        /// <param name="doc">Obiekt dokumentu na którym przeprowadzane jest wymiarowanie</param>
        void InitDimensionsValues(BaseDocument doc);
        
        /// <summary>
        /// Metoda kopiuje wymiarowanie z wybranego dokumentu, ze szczególnym uwzględnieniem wymiarowania 
        /// asortymentu pozycji dokumentu, w sytuacji, gdy nowy dokument jest tworzony na podstawie innego dokumentu 
        /// (np. faktura wystawiona na podstawie WZ-tki). 
        /// </summary>
        /// <param name="targetDoc"></param>
        /// <param name="sourceDocumentId">Id dokumentu na którym znajduje się wymiarowanie tworzone jest na podstawie tego dokumentu</param>
        void CopyDimensionsFromBaseDocument(BaseDocument targetDoc, int sourceDocumentId);
    }
}
