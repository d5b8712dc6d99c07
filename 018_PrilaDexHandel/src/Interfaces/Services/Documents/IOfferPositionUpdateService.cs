using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Fills an offer position from a product; there is one overload for the full position and one
    /// for the light position.
    /// </summary>
    public interface IOfferPositionUpdateService
    {
        /// <summary>
        /// Aktualizuje pozycję produktem i jego danymi. 
        /// </summary>
        /// <param name="position">Przykład pozycji</param>
        /// <param name="document">Dokument</param>
        /// <param name="product">Towar</param>
        /// <param name="parentProduct">Towar nadrzędny</param>
        /// <returns>Zaktualizowana pozycja</returns>
        OfferPosition UpdateOfferPosition(OfferPosition position, OfferDocument document, Product product,
            Product parentProduct = null);

        /// <summary>
        /// Aktualizuje pozycję produktem i jego danymi. 
        /// </summary>
        /// <param name="position">Przykład pozycji</param>
        /// <param name="document">Dokument</param>
        /// <param name="product">Towar</param>
        /// <param name="parentProduct">Towar nadrzędny</param>
        /// <returns>Zaktualizowana pozycja</returns>
        OfferPositionLight UpdateOfferPosition(OfferPositionLight position, OfferDocument document, Product product,
            Product parentProduct = null);
    }
}
