using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do obsługi użycja Kodów VAT-UE w pozycjach dokumentów sprzedaży
    /// </summary>
    public interface IPositionVatUeService
    {
        /// <summary>
        /// Sprawdza, czy pozycje dokumentu sprzedaży powinny mieć ustawiony kod VAT-UE
        /// </summary>
        /// <param name="doc">Sprawdzany dokument</param>
        /// <param name="IsElementOfSet">W przypadku zestawów określa, czy sprawdzana pozycja jest reprezentuje identyfikator 
        /// w zestawie produkowym</param>
        bool ShouldSetVatUe(SaleBaseDocument doc, bool IsElementOfSet = false);

        /// <summary>
        /// Aktualizuje pozycje w przekazanym dokumencie
        /// </summary>
        /// <param name="doc">Dokument do aktualizacji</param>
        void UpdateVatUeInPositions(SaleDocument doc);

        /// <summary>
        /// Aktualizuje pojedynczą pozycję w przekazanym dokumencie
        /// </summary>
        /// <param name="doc">Dokument, z którego pochodzi pozycja</param>
        /// <param name="pos">Pozycja do aktualizacji</param>
        void UpdateVatUeInPosition(SaleDocument doc, SalePosition pos);
    }
}
