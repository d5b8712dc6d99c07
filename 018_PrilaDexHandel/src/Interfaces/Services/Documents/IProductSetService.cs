using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Adds, removes and validates product sets on a document, and builds the positions for sets
    /// being added or pasted.
    /// </summary>
    public interface IProductSetService
    {
        /// <summary>
        /// Adds the set header, whose product is given, to the document.
        /// </summary>
        OperationResult AddSet(BaseDocument doc, BasePosition position, Product product, ExecuteOperationArgs operationArgs);
        OperationResult AddSetPosition(ExecuteOperationArgs operationArgs);
        OperationResult UpdateNewPositionOfSet(BaseDocument doc, BasePosition position, Product product, ExecuteOperationArgs operationArgs);
        /// <summary>
        /// Returns a bool reporting whether the set was removed.
        /// </summary>
        bool RemoveSet(BaseDocument doc, BasePosition position);
        PopupServiceResult SetWithoutPriceConfigurationDialog(ProductCount productCount, bool isSet = false);

        /// <summary>
        /// Adds the created position to the given newPositions list; a null index leaves the
        /// insertion index unset.
        /// </summary>
        void AddNewPosition(List<INewPosition> newPositions, BaseDocument doc, Product product, decimal quantity, decimal unitQuantity = 0,
            DocumentPositionType type = DocumentPositionType.Default, int? index = null);
        /// <summary>
        /// Returns the position without adding it to any list.
        /// </summary>
        INewPosition CreateNewPosition(BaseDocument doc, Product product, decimal quantity, decimal unitQuantity = 0,
            DocumentPositionType type = DocumentPositionType.Default, int? index = null);
        OperationResult OnInvalidProductSet(ExecuteOperationArgs operationArgs, BaseDocument doc, BasePosition position);
        /// <summary>
        /// Checks whether the set product has any elements.
        /// </summary>
        bool IsSetEmpty(Product product);
        /// <summary>
        /// Tworzy listę wszystkich pozycji do walidacji przed wklejeniem zestawu produkcyjnego
        /// </summary>
        /// <param name="productIdList">Lista przechowująca identyfikatory produktów</param>
        /// <param name="doc">Dokument</param>
        /// <param name="amount">Wklejona ilość</param>
        /// <param name="useElement">Czy można użyć domyślnego szablonu dla pozycji</param>
        /// <param name="multilink">Czy pozycje będą miały singar pionowamoduł</param>
        /// <param name="operationArgs">Argumenty operacji przekazywane pomiędzy poszczególnymi operacjami</param>
        /// <param name="startupProgress">Ustawia rozmiar paska</param>
        /// <param name="setProgress">Zwieksza pasek o 1 przy każdej iteracji</param>
        List<INewPosition> AddNewPositions(IEnumerable<int> productIdList, BaseDocument doc, decimal amount, bool useElement, bool multilink, ExecuteOperationArgs operationArgs, System.Action<int> startupProgress, System.Action setProgress);
        /// <summary>
        /// Tworzy listę wszystkich pozycji do walidacji przed wklejeniem zestawu produkcyjnego przy wklejaniu z clipboardu
        /// </summary>
        /// <param name="productIdList">Lista przechowująca komórki produktów</param>
        /// <param name="doc">Dokument</param>
        /// <param name="useElement">Czy można użyć domyślnego szablonu dla pozycji</param>
        /// <param name="multilink">Czy pozycje będą miały singar pionowamoduł</param>
        /// <param name="operationArgs">Argumenty operacji przekazywane pomiędzy poszczególnymi operacjami</param>
        /// <param name="setProgress">Zwieksza pasek o 1 przy każdej iteracji</param>
        List<INewPositionClipboard> AddNewPositions(IEnumerable<IClipboardPositionDTO> productIdList, BaseDocument doc, bool useElement, bool multilink, ExecuteOperationArgs operationArgs, System.Action setProgress, IEnumerable<IClipboardPositionDTO> productOfSetToAddWithQuantityList);
        /// <summary>
        /// Pobiera wszystkie produkty ze zestawu produkcyjnego
        /// </summary>
        /// <param name="productSetId">identyfikator zestawu produkcyjnego</param>
        /// <returns>Lista produktów z zestawu produkcyjnego i danymi o ilości domyślnej wynikającej z receptury</returns>
        IList<(Product product, double prodCount)> GetProductsFromSet(int productSetId);
        /// <summary>
        /// Weryfikuje, czy produkt (pozycja) skopowany z clipboardu jest elementem zestawu i
        /// czy jego zestaw produkcyjny ma swoją pozycję na dokumencie.
        /// </summary>
        /// <param name="doc">dokument na który wklejany jest element zestawu</param>
        /// <param name="productItem">Produk pozycja skopowana z clipboardu</param>
        bool IsPastedFromClipboardElementOfSetHaveParentOnDocument(BaseDocument doc, IClipboardPositionDTO productItem);

        /// <summary>
        /// Decides whether sets with the given database ids can be pasted from the card index in
        /// the given paste mode.
        /// </summary>
        bool CanPasteSetFromCardIndex(BaseDocument doc, IList<int> setFromDbId, ArticleReselected pasteType);
    }
}
