using PrilaDex.Manufacturing.Core.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Business
{
	/// <summary>
	/// Defines the interface for a production inventory document.
	/// </summary>
	public interface IProductionInventoryDoc
	{
		/// <summary>
		/// Gets or sets the unique identifier for the inventory document.
		/// </summary>
		int ID { get; set; }

		/// <summary>
		/// Gets or sets the parent inventory document associated with this document.
		/// </summary>
		IProductionInventoryDoc ParentDoc { get; set; }

		/// <summary>
		/// Gets or sets the production order associated with this inventory document.
		/// </summary>
		IProductionOrder Order { get; set; }

		/// <summary>
		/// Gets or sets the document number.
		/// </summary>
		string DocNumber { get; set; }

		/// <summary>
		/// Gets or sets the order number.
		/// </summary>
		string OrderNumber { get; set; }

		/// <summary>
		/// Gets or sets the status of the stock document.
		/// </summary>
		StockDocStatus DocStatus { get; set; }

		/// <summary>
		/// Gets or sets the extended type of the document.
		/// </summary>
		string DocExtType { get; set; }

		/// <summary>
		/// Gets or sets the kind of stock document.
		/// </summary>
		StockDocKind StockDocKind { get; set; }

		/// <summary>
		/// Gets or sets the ID of the stock document.
		/// </summary>
		int StockDocID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this inventory document is a correction.
		/// </summary>
		bool IsCorrection { get; set; }

		/// <summary>
		/// Gets or sets the internal document ID.
		/// </summary>
		string InternalDocID { get; set; }

		/// <summary>
		/// Gets or sets the document number that this document is corrected to.
		/// </summary>
		string CorrectionToNr { get; set; }

		/// <summary>
		/// Gets or sets the ID of the document that this document is corrected to.
		/// </summary>
		int CorrectionToID { get; set; }

		/// <summary>
		/// Gets or sets the type of correction for this document.
		/// </summary>
		StockDocCorrectionType CorrectionType { get; set; }

		/// <summary>
		/// Gets or sets the date of the document.
		/// </summary>
		DateTime DocDate { get; set; }

		/// <summary>
		/// Gets or sets the creation date of the document.
		/// </summary>
		DateTime CreateDate { get; set; }

		/// <summary>
		/// Gets or sets the name of the user who created the document.
		/// </summary>
		string CreatedBy { get; set; }

		/// <summary>
		/// Gets or sets the BOM (Bill of Materials) line associated with this document.
		/// </summary>
		IProductionOrderBOM BOMLine { get; set; }

		/// <summary>
		/// Gets or sets the trash line associated with this document.
		/// </summary>
		IProductionOrderTrash TrashLine { get; set; }

		/// <summary>
		/// Gets or sets the line number of the document.
		/// </summary>
		int DocLP { get; set; }

		/// <summary>
		/// Gets or sets the inventory item associated with this document.
		/// </summary>
		IProductionInventoryItem Item { get; set; }

		/// <summary>
		/// Gets or sets the price of the item in the document.
		/// </summary>
		decimal ItemPrice { get; set; }

		/// <summary>
		/// Gets or sets the line value of the document.
		/// </summary>
		decimal DocLineValue { get; set; }

		/// <summary>
		/// Gets or sets the quantity of the item in the document.
		/// </summary>
		decimal QTY { get; set; }


		/// <summary>
		/// Gets or sets the site associated with this document.
		/// </summary>
		IProductionSites Site { get; set; }

		/// <summary>
		/// Gets or sets the destination site of this document.
		/// </summary>
		IProductionSites DestSite { get; set; }

		/// <summary>
		/// Gets or sets the ID of the stock document line.
		/// </summary>
		int StockDocLineID { get; set; }

		/// <summary>
		/// Gets or sets the line number that the document is corrected to.
		/// </summary>
		int CorrectionToLP { get; set; }

		/// <summary>
		/// Gets or sets the ID of the document line that the document is corrected to.
		/// </summary>
		int CorrectionToLineID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this document is a trash document.
		/// </summary>
		bool IsTrash { get; set; }

		/// <summary>
		/// Gets or sets the ID of the delivery associated with this document.
		/// </summary>
		int? DeliveryID { get; set; }

		/// <summary>
		/// Gets or sets the informational message for the document.
		/// </summary>
		string InfoMSG { get; set; }

		/// <summary>
		/// Gets or sets the first attribute of the document.
		/// </summary>
		string Attribute1 { get; set; }

		/// <summary>
		/// Gets or sets the second attribute of the document.
		/// </summary>
		string Attribute2 { get; set; }

		/// <summary>
		/// Gets the quantity of the item in the document after correction.
		/// </summary>
		decimal? QTYAfterCorrection { get; }

		/// <summary>
		/// Gets or sets the unit of measure for the item in the document.
		/// </summary>
		string UoM { get; set; }

		/// <summary>
		/// Gets the collection of inventory documents associated with this document.
		/// </summary>
		IList<IProductionInventoryDoc> ProductionInventoryDocCollection { get; }
		/// <summary>
		/// Called after an instance is built, before it is used; the interface shows no more of
		/// what it sets up.
		/// </summary>
		void AfterConstruction();
	}
}
