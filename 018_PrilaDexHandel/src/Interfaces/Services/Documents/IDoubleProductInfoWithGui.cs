namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System;
    using System.Collections.Generic;
    using PrilaDex.Handel.Interfaces.DTO.Positions;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
    using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

    /// <summary>
    /// Checks for duplicate products on a document. The ref flags in GetDoubledProductsToRemove
    /// carry the user's "apply to all" choice across calls, so a batch shows the question once. The
    /// Tuple returned by AskIfShouldAddDoubledProduct holds the add decision and the apply-to-all
    /// choice. For example, when the list holds product ids 5 and 7 and only 5 is already on the
    /// document, quantity is added to the position with 5 and the list returned holds just 7.
    /// </summary>
    public interface IDoubleProductInfoWithGui
    {
        /// <summary>
        /// Metoda do sprawdzania czy we wskazanym (lub ostatnim powyżej) dokumencie FZ/FS został już dodany pobierany produkt.
        /// Do szukania zduplikowanego towaru używany jest kod towaru (productCode)
        /// lub dla produktów obcych numer katalogowy (catalogueNumber) + producent (manufacturer)
        /// w przypadku zakupów dodatkowo kod towaru na fakturze (productCodeOnInvoice).
        /// </summary>
        /// <param name="product">Poszukiwany produkt</param>
        /// <param name="doc">Dokument, do którego dodany jest produkt</param>
        /// <param name="selectedIndex">Numer pozycji, na której stoi kursor</param>
        /// <param name="isSet">Produkt dodawany jako zestaw</param>
        bool CancelDoubleProductIfCheckDoubleProductParameterIsSet(Product product, BaseDocument doc, int? selectedIndex, bool isSet = false);

        /// <summary>
        /// This overload asks separately for each product.
        /// </summary>
        IList<int> GetDoubledProductsToRemove(BaseDocument doc, IList<int> productIds);

        /// <summary>
        /// applyToAll and remove are read and written, so the same variables must be passed through
        /// the whole loop.
        /// </summary>
        IList<int> GetDoubledProductsToRemove(BaseDocument doc, IList<int> productIds, ref bool applyToAll, ref bool remove, bool visibleApplyToAll);

        /// <summary>
        /// Method used to sum quantities of the same products on the document.
        /// Only products with matching quantity limit and fieldpath for quantity.
        /// </summary>
        /// <param name="doc">document on which positions exist</param>
        /// <param name="productIdList">List of product ids. In this list are ids that do not exist in the document. Other are to remove from this collection and add quantity to existing product positions.</param>
        /// <param name="quantity">value of quantity to add to existing products positions.</param>
        /// <param name="fieldPath">path to position field which must match for each product.</param>
        /// <returns>Collection of product ids that remains after procedure to add to the document.</returns>
        IList<int> SumQuantitiesExistingPositions(BaseDocument doc, IList<int> productIdList, decimal quantity, string fieldPath);

        /// <summary>
        /// Method used to sum quantities of the same products on the document.
        /// Only products with matching quantity limit and fieldpath for quantity.
        /// </summary>
        /// <param name="doc">document on which positions exist</param>
        /// <param name="productIdList">List of product ids. In this list are ids that do not exist in the document. Other are to remove from this collection and add quantity to existing product positions.</param>
        /// <param name="fieldPath">path to position field which must match for each product.</param>
        /// <returns>Collection of product ids that remains after procedure to add to the document.</returns>
        IList<int> SumQuantitiesExistingPositions(BaseDocument doc, IList<IClipboardPositionDTO> productIdList, string fieldPath, PrilaDex.Common.Metadata.API.DTO.ExecuteOperationArgs operationArgs, Action setProgress);

        /// <summary>
        /// Metoda do wyświetlania formatki proponującej dodatkowe zdefiniowanie produktu, jeusli został już on raz użyty na fakturnze.
        /// Nie wyświetla się, gdy element zestawu dodawany jest do zestawu
        /// </summary>
        /// <param name="positions">Kolekcja pozycji dokumentu</param>
        /// <param name="unitOfMeasurement">Jednostka miary</param>
        /// <param name="isSet">Czy dodawany ma być zestaw wsadem, skanera/plikiem DBF lub operacją z Kreatora (nie pojedyńcze elementy zestawu)</param>
        /// <param name="isElementOfSet">Czy dodawany ma być element zestawu</param>
        /// <remarks>
        /// UWAGA - Jeśli podczas dodawania pozycji ma być wyświetlone okienko, na którym user ma wskazać czy dodać produkt ponownie, to
        /// zmiana określenia miary dodawanego produktu (config.Quantity.Field) w extender'ze (typ. BeforePositionChanged) nie spowoduje, że okienko miary nie wyskoczy.
        ///
        /// Showing item is controller by the Faktury.Towary.Okienka.SprawdzajCzyJuzDodany_IloscPozycji
        /// </remarks>
        Tuple<bool, bool> AskIfShouldAddDoubledProduct(IList<BasePositionLight> positions, string productDescription, string unitOfMeasurement, bool isSet, bool isElementOfSet, int productId, bool visibleApplyToAll);
    }
}
