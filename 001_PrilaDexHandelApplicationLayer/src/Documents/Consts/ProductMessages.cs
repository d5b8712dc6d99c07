using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Product and packaging message texts.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ProductMessages
    {
        public const string UoMChangeNotPossible = "Towar w tej jednostce został już użyty na dokumentach. Zmiana jednostki lub przelicznika jest niemożliwa.";
        public const string AddingPackagesInProgress = "Trwa dodawanie opakowań ...";
        public const string AddingPackagesFinished = "Zakończono dodawanie opakowań ...";
        public const string SetIsIncludedOnInactiveProduct = "Dołączane opakowanie jest nieaktywne.";
        public const string ConfirmDeactivation = "Deaktywacja spowoduje wyłączenie zapisu historii cen dla tego towaru.\nCzy kontynuować?";
        
        /// <summary>
        /// Komunikat o licznie towarów niebędących opakowaniem gdy na zakładce 'Zaznaczone towary' podczas dodawania opakowań
        /// lista zawiera rekordy niebędące opakowaniem.
        /// </summary>
        public static string AddingProductsThatAreNotPackaging(int count)
        {
            // The count is inserted without plural agreement, so the noun form stays the same for
            // every count.
            return $"{count} towarów niebędących opakowaniem";
        }
            

        /// <summary>
        /// Komunikat o ilości towarów nieaktywnych gdy na zakładce 'Zaznaczone towary' podczas dodawania opakowań lista zawiera rekordy.
        /// </summary>
        public static string AddingProductsThatAreInactive(int count)
        {
            return $"{count} nieaktywnych towarów";
        }

        public static string AddingDuplicatedProducts(int count)
        {
            return $"{count} zduplikowanych towarów";
        }
        
        /// <summary>
        /// Komunikat o licznie elementów z złożonego komunikatu np.: '2 towarów niebędących opakowaniem, 1 nieaktywny towar i 1 zduplikowany towar'
        /// </summary>
        public static string MergedAddingProductPackaging(string message)
        {
            // message is the list of counts built by the methods above and joined by the caller.
            // Its wording is inserted unchanged.
            return $"Wykryto {message}. Zostaną one pominięte.";
        }
    }
}
