/*
 * Opens the price-history popup window, either for one product or for one price list. Each public
 * method delegates to a private Show method, which builds two argument objects and hands them to
 * IPopupUIService.Show. The first is a PopupServiceArgs holding data and UI metadata loaded under
 * the operation code "PriceHistory", a data-operations service built by the service factory, a
 * fixed ObjectId of 1 and a dictionary of values. The second is a PopupServicePresentationArgs
 * shared by both cases. The two cases differ only in the dictionary keys they fill, and every call
 * loads the metadata and builds the service anew.
 */
using System;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Metadata;
using PrilaDex.Common.Metadata.API.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Implementacja serwisu obsługującego historię cen
    /// </summary>
    public class PriceHistoryService : IPriceHistoryService
    {
        #region Constructors
        /// <summary>
        /// Inicjuje serwis PriceHistoryService
        /// </summary>
        public PriceHistoryService(IDataMetadataService dataMetadataService, IPopupUIService popupUIService, IUIMetadataRepository uIMetadataRepository, IServiceFactory serviceFactory)
        {
            // The four dependencies are stored as given; none is checked for null here.
            _dataMetadataService = dataMetadataService;
            _popupUIService = popupUIService;
            _uIMetadataRepository = uIMetadataRepository;
            _serviceFactory = serviceFactory;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Pokazuje historię cen cennika
        /// </summary>
        public void ShowPriceListPriceHistoryWindow(int priceListId, string priceListName, string priceListDescription)
        {
            // The name and description are only forwarded as popup values, not looked up or
            // checked.
            ShowPriceListPriceHistory(priceListId, priceListName, priceListDescription);
        }

        /// <summary>
        /// Pokazuje historię cen produktu
        /// </summary>
        public void ShowProductPriceHistoryWindow(int productId)
        {
            // A productId of 0 opens the window with no productId value at all.
            ShowProductPriceHistory(productId);
        }

        /// <summary>
        /// Pokazuje historię cen cennika
        /// </summary>
        private void ShowPriceListPriceHistory(int priceListId, string priceListName, string priceListDescription)
        {
            PopupServiceArgs popupServicePresentationArgs = GetPriceListPopupServiceArgs(priceListId, priceListName, priceListDescription);
            PopupServicePresentationArgs args = GetPopupServicePresentationArgs();
            _popupUIService.Show(popupServicePresentationArgs, args);
        }

        /// <summary>
        /// Pokazuje historię cen produktu
        /// </summary>
        private void ShowProductPriceHistory(int productId)
        {
            PopupServiceArgs popupServicePresentationArgs = GetProductPopupServiceArgs(productId);
            PopupServicePresentationArgs args = GetPopupServicePresentationArgs();
            _popupUIService.Show(popupServicePresentationArgs, args);
        }

        /// <summary>
        /// Pobiera obiekt <see cref="PopupServiceArgs"/>
        /// </summary>
        private PopupServiceArgs GetProductPopupServiceArgs(int productId)
        {
            Dictionary<string, object> valuesDict = new Dictionary<string, object>();

            // The same code is used to load both the data metadata XML and the UI metadata.
            string operationCode = "PriceHistory";
            string dataMetaData = _dataMetadataService.GetDataMetadataXml(operationCode);
            // The explicit cast throws InvalidCastException if the factory returns an object of
            // another type.
            PriceHistoryDataOperationServiceWithGui priceHistoryDataOperationServiceWithGui = (PriceHistoryDataOperationServiceWithGui)_serviceFactory.ConstructService(typeof(PriceHistoryDataOperationServiceWithGui));

            // A value of 0 counts as no product: the key is left out rather than added with 0.
            if (productId != 0)
            {
                valuesDict.Add("productId", productId);
            }
            // This flag is always added and marks the product case; the price-list builder adds
            // PriceListPriceHistory instead.
            valuesDict.Add("ProductPriceHistory", true);

            // ObjectId is 1 on every call; the product id reaches the popup only through
            // ValuesDict.
            PopupServiceArgs popupServicePresentationArgs = new PopupServiceArgs()
            {
                DataMetadata = dataMetaData,
                UiMetadata = _uIMetadataRepository.GetUIMetadata(operationCode),
                DataOperationsService = priceHistoryDataOperationServiceWithGui,
                ObjectId = 1,
                ValuesDict = valuesDict,
            };
            return popupServicePresentationArgs;
        }

        /// <summary>
        /// Pobiera obiekt <see cref="PopupServiceArgs"/>
        /// </summary>
        private PopupServiceArgs GetPriceListPopupServiceArgs(int priceListId, string priceListName, string priceListDescription)
        {
            Dictionary<string, object> valuesDict = new Dictionary<string, object>();

            string operationCode = "PriceHistory";
            string dataMetaData = _dataMetadataService.GetDataMetadataXml(operationCode);
            PriceHistoryDataOperationServiceWithGui priceHistoryDataOperationServiceWithGui = (PriceHistoryDataOperationServiceWithGui)_serviceFactory.ConstructService(typeof(PriceHistoryDataOperationServiceWithGui));

            // Each value is added only when set; e.g. id 5, name "A" and an empty description give
            // the keys priceListId, priceListName and PriceListPriceHistory.
            if (priceListId != 0)
            {
                valuesDict.Add("priceListId", priceListId);
            }
            if (!String.IsNullOrEmpty(priceListName))
            {
                valuesDict.Add("priceListName", priceListName);
            }
            if (!String.IsNullOrEmpty(priceListDescription))
            {
                valuesDict.Add("priceListDescription", priceListDescription);
            }

            valuesDict.Add("PriceListPriceHistory", true);

            PopupServiceArgs popupServicePresentationArgs = new PopupServiceArgs()
            {
                DataMetadata = dataMetaData,
                UiMetadata = _uIMetadataRepository.GetUIMetadata(operationCode),
                DataOperationsService = priceHistoryDataOperationServiceWithGui,
                ObjectId = 1,
                ValuesDict = valuesDict,
            };
            return popupServicePresentationArgs;
        }

        /// <summary>
        /// Pobiera obiekt <see cref="PopupServicePresentationArgs"/>
        /// </summary>
        private PopupServicePresentationArgs GetPopupServicePresentationArgs()
        {
            // Both popups use the same window: this title, the application window type and a 980
            // by 580 size.
            return new PopupServicePresentationArgs()
            {
                Title = "Historia cen",
                WindowType = WindowType.AppWindow,
                Width = 980,
                Height = 580
            };
        }

        #endregion

        #region Privates properties

        /// <summary>
        /// Set once in the constructor and only read afterwards.
        /// </summary>
        private readonly IDataMetadataService _dataMetadataService;
        private readonly IPopupUIService _popupUIService;
        private readonly IUIMetadataRepository _uIMetadataRepository;
        private readonly IServiceFactory _serviceFactory;

        #endregion
    }
}
