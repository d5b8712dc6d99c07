using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Serwis do aktualizacji pozycji dokumentu na podstawie produktu i pozycji z szablonu
    /// </summary>
    public interface IPositionUpdaterService
    {
        /// <summary>
        /// Aktualizuje pozycję produktem i jego danymi. 
        /// </summary>
        /// <param name="position">Przykład pozycji</param>
        /// <param name="document">Dokument</param>
        /// <param name="product">Towar</param>
        /// <param name="parentProduct">Towar nadrzędny</param>
        /// <returns>Zaktualizowana pozycja</returns>
        BasePosition UpdatePosition(BasePosition position, BaseDocument document, Product product,
            Product parentProduct = null);

        /// <summary>
        /// Aktualizuje pozycję produktem i jego danymi. 
        /// </summary>
        /// <param name="position">Przykład pozycji</param>
        /// <param name="document">Dokument</param>
        /// <param name="product">Towar</param>
        /// <param name="parentProduct">Towar nadrzędny</param>
        /// <returns>Zaktualizowana pozycja</returns>
        BasePositionLight UpdatePosition(BasePositionLight position, BaseDocument document,
            Product product, Product parentProduct = null);
    }
}
