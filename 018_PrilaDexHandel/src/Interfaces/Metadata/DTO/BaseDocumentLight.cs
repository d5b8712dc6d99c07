/*
 * Holds one document as plain settable properties: header fields, flags, status codes, contractor
 * link, issuer and department data, plus nested lists of positions, attachments, related documents
 * and related elements. LocalProps names the scalar properties as strings, and Props hands that
 * list out so other code can address these columns by name. The nested ContractorData object and
 * the four lists are left out of that list.
 */
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class BaseDocumentLight : LightDataRow
	{
		public int Id { get; set; }

		public Guid Guid { get; set; }

		public string DocumentNumber { get; set; }

		public int SeriesNo { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Null when no corrected document is linked. IsCorrection and Corrected are stored
		/// separately and are not derived from this value.
		/// </summary>
		public int? CorrectedDocumentId { get; set; }

		public DateTime? IssueDate { get; set; }

		public DateTime? OperationDate { get; set; }

		public bool IsCorrection { get; set; }

		public string Description { get; set; }

		public string RecipientPerson { get; set; }

		public short BaseType { get; set; }

		public string DocumentTypeShortcut { get; set; }

		public string DocumentNumerationShortcut { get; set; }

		public int KindId { get; set; }

		public int CatalogId { get; set; }

		public string Marker { get; set; }

		public bool IsIssued { get; set; }

		public decimal Value { get; set; }

		public short DocumentStatus { get; set; }

		public string DocumentStatusDescription { get; set; }

		public bool HmImported { get; set; }

		public bool Archived { get; set; }

		public bool FkExported { get; set; }

		public bool IsCreatedFromForeignOrder { get; set; }

		public bool Corrected { get; set; }

		public bool Canceled { get; set; }

		public bool IsActive { get; set; }

		public short MigrationStatus { get; set; }

		/// <summary>
		/// Nullable, and set independently of ContractorData, which is a separate object not named
		/// in LocalProps.
		/// </summary>
		public int? ContractorId { get; set; }

		public DocumentContractorDataLight ContractorData { get; set; }

		public int DepartmentId { get; set; }

		public string AccountingPattern { get; set; }

		public int IssuerId { get; set; }

		public string IssuerLogin { get; set; }

		public int DepartmentInSeries { get; set; }

		public short Period { get; set; }

		public short ManualSettlementStatus { get; set; }

		public int ReservationType { get; set; }

		public List<BasePositionLight> DocumentPositions { get; set; }

		public List<AttachmentLight> Attachments { get; set; }

		public List<RelatedDocumentLight> RelatedDocuments { get; set; }

		public List<RelatedElementLight> RelatedElements { get; set; }

		public string BarCode { get; set; }

		public bool CreatedFromReceipt { get; set; }

		/// <summary>
		/// Each entry is a plain string that must spell a property of this class exactly, because
		/// the compiler will not catch a rename. The order follows the declarations, from Id to
		/// CreatedFromReceipt.
		/// </summary>
		protected static readonly string[] LocalProps = new string[]
		{
			"Id",
			"Guid",
			"DocumentNumber",
			"SeriesNo",
			"Name",
			"CorrectedDocumentId",
			"IssueDate",
			"OperationDate",
			"IsCorrection",
			"Description",
			"RecipientPerson",
			"BaseType",
			"DocumentTypeShortcut",
			"DocumentNumerationShortcut",
			"KindId",
			"CatalogId",
			"Marker",
			"IsIssued",
			"Value",
			"DocumentStatus",
			"DocumentStatusDescription",
			"HmImported",
			"Archived",
			"FkExported",
			"IsCreatedFromForeignOrder",
			"Corrected",
			"Canceled",
			"IsActive",
			"MigrationStatus",
			"ContractorId",
			"DepartmentId",
			"AccountingPattern",
			"IssuerId",
			"IssuerLogin",
			"DepartmentInSeries",
			"Period",
			"ManualSettlementStatus",
			"ReservationType",
			"BarCode",
			"CreatedFromReceipt"
		};

		/// <summary>
		/// Returns the same static array on every call rather than a copy.
		/// </summary>
		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
	}
}
