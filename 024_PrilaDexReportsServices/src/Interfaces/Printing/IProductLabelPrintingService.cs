namespace PrilaDex.Reports.Services.Interfaces.Printing
{
    using System.Collections.Generic;


    /// <summary>
    /// Interface for product label printing service.
    /// </summary>
    public interface IProductLabelPrintingService
    {
        /// <summary>
        /// Asks for choice of label.
        /// </summary>
        /// <returns>Task&lt;ProductionProductLabel&gt;.</returns>
        System.Threading.Tasks.Task<Symfonia.MF.Reports.Entities.ProductionProductLabel> AskForChoiceOfLabel();

        /// <summary>
        /// Converts to repx item.
        /// </summary>
        /// <param name="dataList">The data list.</param>
        /// <returns>Symfonia.MF.Reports.Models.Attachment.RepxItem.</returns>
        Symfonia.MF.Reports.Models.Attachment.RepxItem ConvertToRepxItem(object dataList, int productLabelId);

        /// <summary>
        /// Gets externa code.
        /// </summary>
        /// <param name="idtw">The idtw.</param>
        /// <param name="ContractorCode">The contractor code.</param>
        /// <returns>System.String.</returns>
        string GetExternalCode(int? idtw, string ContractorCode);

        /// <summary>
        /// Gets the contractor code.
        /// </summary>
        /// <returns>System.String.</returns>
        string GetContractorCode();

        /// <summary>
        /// Returns production order by id.
        /// </summary>
        /// <param name="OrderID">The order ID.</param>
        /// <returns>System.Object.</returns>
        object GetProductionOrderById(int OrderID);

        /// <summary>
        /// Gets the default product label.
        /// </summary>
        /// <returns>ProductionProductLabel.</returns>
        Symfonia.MF.Reports.Entities.ProductionProductLabel GetDefaultProductLabel();

        /// <summary>
        /// Gets the inventory document by stock dock id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>ProductionInventory.</returns>
        Symfonia.MF.Reports.Entities.ProductionInventory GetInventoryDocumentByStockDockId(int id);

        /// <summary>
        /// Gets the information about product.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <returns>Tuple&lt;bool, bool&gt;.</returns>
        System.Tuple<bool, bool> GetInfoAboutProduct(int orderId);

        /// <summary>
        /// Gets the label for document.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="documentDto">The document dto.</param>
        /// <param name="expression">The expression.</param>
        /// <returns>List&lt;System.Object&gt;.</returns>
        List<object> GetLabelForDocument(object order, int orderId, Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO documentDto, System.Func<Symfonia.MF.Reports.Models.Delivery.DeliveryDTO, bool> expression);

        /// <summary>
        /// Gets the product label by identifier.
        /// </summary>
        /// <param name="documentProductLabelId">The document product label identifier.</param>
        /// <returns>Symfonia.MF.Reports.Entities.ProductionProductLabel.</returns>
        Symfonia.MF.Reports.Entities.ProductionProductLabel GetProductLabelById(int documentProductLabelId);

        /// <summary>
        /// Gets the product labels.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>ICollection&lt;ProductionProductLabel&gt;.</returns>
        System.Collections.Generic.ICollection<Symfonia.MF.Reports.Entities.ProductionProductLabel> GetProductLabels(System.Func<Symfonia.MF.Reports.Entities.ProductionProductLabel, bool> filter);

        /// <summary>
        /// Loads the product labels.
        /// </summary>
        System.Threading.Tasks.Task LoadProductLabels();

        /// <summary>
        /// Loads the aan print product label repix.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="qty">The qty.</param>
        /// <param name="productLabelId">The product label identifier.</param>
        /// <param name="copiesLabel">The copies label.</param>
        void LoadAanPrintProductLabelRepix(int orderId, short qty, int productLabelId, int copiesLabel = 1);

        /// <summary>
        /// Prints the lable for document.
        /// </summary>
        /// <param name="incomeDocumentInfo">The income document information.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="typeSerialNumbers">The type serial numbers.</param>
        System.Threading.Tasks.Task PrintLableForDocument(Symfonia.MF.Reports.Entities.ProductionInventory incomeDocumentInfo, int orderId, int typeSerialNumbers);

        /// <summary>
        /// Prints the product label.
        /// </summary>
        /// <param name="productLabelData">The product label data.</param>
        /// <param name="productLabel">The product label.</param>
        /// <param name="returnFunction">The return function.</param>
        /// <returns>System.Threading.Tasks.Task&lt;System.Boolean&gt;.</returns>
        System.Threading.Tasks.Task<bool> PrintProductLabel(object productLabelData, Symfonia.MF.Reports.Entities.ProductionProductLabel productLabel, System.Func<object, Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate> returnFunction);

        /// <summary>
        /// Prints the repx.
        /// </summary>
        void PrintRepx(Symfonia.MF.Reports.Models.Utils.RepxPrinterOption printerOption);

        /// <summary>
        /// Prints the product for selected items.
        /// </summary>
        /// <param name="arg">The argument.</param>
        System.Threading.Tasks.Task PrintProductsForSelectedItems(object arg);

        /// <summary>
        /// Prints the label for serial number.
        /// </summary>
        /// <param name="arg">The argument.</param>
        System.Threading.Tasks.Task PrintLabelForSerialNumber(object arg);

        /// <summary>
        /// Prints the label for document.
        /// </summary>
        /// <param name="arg">The argument.</param>
        System.Threading.Tasks.Task PrintLabelForDocument(object arg);

        /// <summary>
        /// Prints the serial numbers label.
        /// </summary>
        /// <param name="arg">The argument.</param>
        System.Threading.Tasks.Task PrintSerialNumbersLabel(object arg);

        /// <summary>
        /// Sets the default print label.
        /// </summary>
        /// <param name="productionLabelId">The production label identifier.</param>
        /// <returns>FeedbackMessage.</returns>
        Symfonia.MF.Reports.Models.Utils.FeedbackMessage SetDefaultPrintLabel(int productionLabelId);

        /// <summary>
        /// Sets the product label data.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="dataDokumentu">The data dokumentu.</param>
        /// <param name="contractorCode">The contractor code.</param>
        /// <param name="incomeQuantity">The income quantity.</param>
        /// <param name="deliveryNumber">The delivery number.</param>
        /// <param name="documentNumber">The document number.</param>
        /// <param name="deliveryName">The delivery name.</param>
        object SetProductLabelData(object order, System.DateTime dataDokumentu, string contractorCode, string incomeQuantity = "Ilosc", string deliveryNumber = "Numer dostawy", string documentNumber = "Numer dokumentu", string deliveryName = "Nazwa dostawy", int deliveryId = 0);

        /// <summary>
        /// Shows the printing labels selection view.
        /// </summary>
        /// <param name="labels">The labels.</param>
        /// <param name="returnMethod">The return method.</param>
        /// <returns>ProductionProductLabel.</returns>
        System.Threading.Tasks.Task<Symfonia.MF.Reports.Entities.ProductionProductLabel> ShowPrintingLabelsSelectionView(System.Collections.Generic.IEnumerable<Symfonia.MF.Reports.Entities.ProductionProductLabel> labels, System.Func<object, Symfonia.MF.Reports.Common.Navigation.NavigationDataTemplate> returnMethod);

        /// <summary>
        /// Gets or sets the selected document.
        /// </summary>
        /// <value>The selected document.</value>
        Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO SelectedDocument { get; set; }

        /// <summary>
        /// Gets or sets the selected number.
        /// </summary>
        /// <value>The selected number.</value>
        Symfonia.MF.Reports.Models.Order.NumberSerial SelectedNumber { get; set; }

        /// <summary>
        /// Executor of attributes actions.
        /// </summary>
        Symfonia.MF.Reports.Common.MethodExecutor<Symfonia.MF.Reports.Common.ProductLabelPrintingServiceMethod> Executor { get; }

        /// <summary>
        /// Gets the product label data of order by order identifier.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="doc">The document.</param>
        /// <param name="delivery">The delivery.</param>
        object GetProductLabelData(object order, int orderId, Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO doc, Symfonia.MF.Reports.Models.Delivery.DeliveryDTO delivery);
    }
}
