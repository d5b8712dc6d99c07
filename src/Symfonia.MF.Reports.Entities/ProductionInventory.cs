using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A line of a stock document of a production order (issue, receipt, their corrections), as the ERP keeps it.</summary>
    [Table("ProductionInventory", Schema = "MF")]
    public class ProductionInventory
    {
        [Column("ID")]
        public int Id { get; set; }

        [Column("ParentDocID")]
        public int? ParentDocId { get; set; }

        public int? OrderID { get; set; }

        public string OrderNumber { get; set; }

        [Column("DocNumber")]
        public string DocumentNumber { get; set; }

        /// <summary>The document's status (0 awaiting, 10 issued ...).</summary>
        [Column("DocStatus")]
        public int? Status { get; set; }

        [Column("DocExtType")]
        public string ExternalType { get; set; }

        [Column("StockDocID")]
        public int StockDocumentID { get; set; }

        public bool IsCorrection { get; set; }

        /// <summary>The kind of the document (the values of StockDocKind).</summary>
        public int StockDocKind { get; set; }

        public string InternalDocID { get; set; }

        public string CorrectionToNr { get; set; }

        [Column("CorrectionToID")]
        public int CorrectionToId { get; set; }

        public int CorrectionType { get; set; }

        [Column("DocDate")]
        public DateTime? DocumentDate { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreatedBy { get; set; }

        public int? BOMLineID { get; set; }

        /// <summary>The scrap line of the order that the document takes in.</summary>
        public int? TrashLine { get; set; }

        [Column("DocLP")]
        public int DocumentLP { get; set; }

        public int? ItemID { get; set; }

        public decimal ItemPrice { get; set; }

        public decimal DocLineValue { get; set; }

        public decimal? QTY { get; set; }

        /// <summary>The warehouse.</summary>
        [Column("SiteID")]
        public int? InventoryID { get; set; }

        public int StockDocLineID { get; set; }

        [Column("CorrectionToLP")]
        public int CorrectionToLp { get; set; }

        public int CorrectionToLineID { get; set; }

        public bool IsTrash { get; set; }

        public int? DeliveryID { get; set; }

        [Column("InfoMSG")]
        public string InfoMessage { get; set; }

        public string Attribute1 { get; set; }

        public string Attribute2 { get; set; }

        public string UoM { get; set; }

        /// <summary>The row version XPO keeps on the line (set to 1 on a new line).</summary>
        public int? OptimisticLockField { get; set; }

        /// <summary>How the received product's deliveries are numbered (<see cref="Common.CommonConstants.SerialNumbersTypeInventroy"/>).</summary>
        public short TypeSerialNumbers { get; set; }
    }
}
