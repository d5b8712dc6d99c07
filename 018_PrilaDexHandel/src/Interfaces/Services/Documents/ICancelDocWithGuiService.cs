using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
  /// <summary>
  /// Adds to the base cancel service the checks that drive the cancel menu entry and its tooltip.
  /// </summary>
  public interface ICancelDocWithGuiService : ICancelDocService
  {
    /// <summary>
    /// Zwraca informację czy dokument może zostać anulowany na podstawie
    /// paramtrów będących metadanymi encji SaleDocuments i określa zachowanie pozycji głównego menu
    /// ( link przycisku ANULUJ DOKUMENT dodany do MainMenu -> grupa operacje na dokumencie)
    /// </summary>
    bool CanCancel( bool isInEditMode, bool isIssued, bool isCanceled, bool fkExported, short baseType
                  , bool hmImported );

    /// <summary>
    /// Metoda wywoływana w momencie wyświetlania formatki karty indeksowej
    /// </summary>
    void SetCanCancelToolbarMenuToolTip( SaleDocument doc );
  }
}
