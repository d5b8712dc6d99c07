/*
 * Builds issue-correction, income-correction and MM inventory documents by packing the caller's
 * inputs into a CreateDocumentParam tagged with the matching InventoryDocumentType. Each method
 * then hands that param to the shared CreateDocument method of this partial class, together with
 * the connection string, the module and the inventory document's own DocumentType. The two
 * correction methods differ in their type tag and in whether isTrash is forwarded. The MM method
 * carries no order data but adds a destination site code and a related-document callback.
 */
using System;
using System.Data.SqlClient;
using PrilaDex.Manufacturing.Integration.Daos.Interfaces;
using PrilaDex.Manufacturing.Integration.HelperServices;
using PrilaDex.Manufacturing.Integration.HelperServices.Interface;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Data;
using PrilaDex.Manufacturing.Integration.Utils.Exceptions;
using PrilaDex.Manufacturing.Integration.Utils.Interfaces;
using PrilaDex.Manufacturing.Integration.Utils.Logger;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using PrilaDex.Manufacturing.Integration.Validators.Interface;
using PrilaDex.Manufacturing.Integration.Xml;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public partial class IntegrationService : IIntegrationService
    {
        /// <summary>
        /// Issue corrections leave out the isTrash argument of CreateDocument, so description has
        /// to be passed by name.
        /// </summary>
        public IResult CreateIssueCorrectionDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string module, string orderNumber, int correctionToId, bool bufor = false, string description = "")
        {
            // Only Id and OrderNumber are set on the order built here. The fourth argument is
            // null, and the correction info pairs correctionToId with -1.
            var param = new CreateDocumentParam(InventoryDocumentType.IssueCorrection, inventoryDocument,
                new IntegrationOrder() { Id = orderId, OrderNumber = orderNumber }, null, bufor,
                new IntegrationCorrectionInfo(correctionToId, -1));

            return CreateDocument(connectionString, param, orderId, module, inventoryDocument.DocumentType, description: description);
        }

        public IResult CreateIncomeCorrectionDocument(string connectionString, InventoryDocument inventoryDocument, int orderId, string module, string orderNumber, int correctionToId, bool bufor = false, int isTrash = 0, string description = "")
        {
            // Built the same way as the issue correction, apart from the IncomeCorrection type.
            var param = new CreateDocumentParam(InventoryDocumentType.IncomeCorrection, inventoryDocument,
                new IntegrationOrder() { Id = orderId, OrderNumber = orderNumber }, null, bufor,
                new IntegrationCorrectionInfo(correctionToId, -1));

            // Here isTrash and description are passed by position, right after the document type.
            return CreateDocument(connectionString, param, orderId, module, inventoryDocument.DocumentType, isTrash, description);
        }

        public IResult CreateMMDocument(string connectionString, InventoryDocument inventoryDocument, string module, string destinationSiteCode, Func<int, int> getRelatedMM, bool bufor = false)
        {
            // A new IntegrationOrder with no Id or OrderNumber is used. getRelatedMM is passed
            // through unchanged inside the param.
            var createInventoryDocumentParam = new CreateDocumentParam(InventoryDocumentType.MM, inventoryDocument,
                                                                        new IntegrationOrder(), bufor: bufor, destinationSiteCode: destinationSiteCode, getRelatedMm: getRelatedMM);

            // No orderId is given, so named arguments skip that parameter of CreateDocument.
            return CreateDocument(connectionString, createInventoryDocumentParam, module: module, documentType: inventoryDocument.DocumentType);
        }
    }
}
