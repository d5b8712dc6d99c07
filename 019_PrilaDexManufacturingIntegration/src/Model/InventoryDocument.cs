/*
 * Describes an inventory document as header fields plus its positions, and can be returned
 * wherever an IResult is expected. Issue and operation dates are yyyy-MM-dd strings that default
 * to the local date when the object is created.
 */
using PrilaDex.Manufacturing.Integration.Model.TransformationObject;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Model
{
    public class InventoryDocument : IResult
    {
        public int Id { get; set; }
        public string DocumentType { get; set; }
        public string IssueDate { get; set; } = DateTime.Now.ToString("yyyy-MM-dd");
        public string OperationDate { get; set; } = DateTime.Now.ToString("yyyy-MM-dd");
        public string Series { get; set; }
        public string InventoryCode { get; set; }
        public string Comment { get; set; }
        public string CatalogName { get; set; }
        public string DocumentKindCode { get; set; }
        public string ReceivedBy { get; set; }
        public string Marker { get; set; }
        public string ContractorCode { get; set; }
        public int CorrectionToID { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add positions without a null check and an
        /// unfilled document serializes with no positions.
        /// </summary>
        public List<InventoryDocumentPosition> DocumentPositions { get; set; } = new List<InventoryDocumentPosition>();
    }
}
