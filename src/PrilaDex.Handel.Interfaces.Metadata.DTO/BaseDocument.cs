// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of BaseDocumentLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Header of a trade or stock document in its metadata (wrapper) form; BaseDocumentLight is its plain-row form.</summary>
    public partial class BaseDocument : ComplexTypeWrapper
    {
        /// <summary>Path segments of the lines and of the payments below a document root.</summary>
        public const string DocumentPositionsXPathSegment = "DocumentPositions";

        public const string PaymentsXPathSegment = "Payments";

        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid => GetProp(nameof(Guid), () => new SimpleTypeWrapper<Guid>());

        [XmlElement("DocumentNumber")]
        public virtual ISimpleTypeWrapper<string> DocumentNumber => GetProp(nameof(DocumentNumber), () => new SimpleTypeWrapper<string>());

        [XmlElement("SeriesNo")]
        public virtual ISimpleTypeWrapper<int> SeriesNo => GetProp(nameof(SeriesNo), () => new SimpleTypeWrapper<int>());

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(nameof(Name), () => new SimpleTypeWrapper<string>());

        [XmlElement("CorrectedDocumentId")]
        public virtual ISimpleTypeWrapper<int?> CorrectedDocumentId => GetProp(nameof(CorrectedDocumentId), () => new SimpleTypeWrapper<int?>());

        [XmlElement("IssueDate")]
        public virtual ISimpleTypeWrapper<DateTime?> IssueDate => GetProp(nameof(IssueDate), () => new SimpleTypeWrapper<DateTime?>());

        [XmlElement("OperationDate")]
        public virtual ISimpleTypeWrapper<DateTime?> OperationDate => GetProp(nameof(OperationDate), () => new SimpleTypeWrapper<DateTime?>());

        [XmlElement("IsCorrection")]
        public virtual ISimpleTypeWrapper<bool> IsCorrection => GetProp(nameof(IsCorrection), () => new SimpleTypeWrapper<bool>());

        [XmlElement("Description")]
        public virtual ISimpleTypeWrapper<string> Description => GetProp(nameof(Description), () => new SimpleTypeWrapper<string>());

        [XmlElement("RecipientPerson")]
        public virtual ISimpleTypeWrapper<string> RecipientPerson => GetProp(nameof(RecipientPerson), () => new SimpleTypeWrapper<string>());

        [XmlElement("BaseType")]
        public virtual ISimpleTypeWrapper<short> BaseType => GetProp(nameof(BaseType), () => new SimpleTypeWrapper<short>());

        [XmlElement("DocumentTypeShortcut")]
        public virtual IDictionaryTypeWrapper<string> DocumentTypeShortcut => GetProp(nameof(DocumentTypeShortcut), () => new DictionaryTypeWrapper<string>());

        [XmlElement("DocumentNumerationShortcut")]
        public virtual ISimpleTypeWrapper<string> DocumentNumerationShortcut => GetProp(nameof(DocumentNumerationShortcut), () => new SimpleTypeWrapper<string>());

        [XmlElement("KindId")]
        public virtual IDictionaryTypeWrapper<int> KindId => GetProp(nameof(KindId), () => new DictionaryTypeWrapper<int>());

        [XmlElement("CatalogId")]
        public virtual IDictionaryTypeWrapper<int> CatalogId => GetProp(nameof(CatalogId), () => new DictionaryTypeWrapper<int>());

        [XmlElement("Marker")]
        public virtual IDictionaryTypeWrapper<string> Marker => GetProp(nameof(Marker), () => new DictionaryTypeWrapper<string>());

        [XmlElement("IsIssued")]
        public virtual ISimpleTypeWrapper<bool> IsIssued => GetProp(nameof(IsIssued), () => new SimpleTypeWrapper<bool>());

        [XmlElement("Value")]
        public virtual ISimpleTypeWrapper<decimal> Value => GetProp(nameof(Value), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("DocumentStatus")]
        public virtual ISimpleTypeWrapper<short> DocumentStatus => GetProp(nameof(DocumentStatus), () => new SimpleTypeWrapper<short>());

        [XmlElement("DocumentStatusDescription")]
        public virtual ISimpleTypeWrapper<string> DocumentStatusDescription => GetProp(nameof(DocumentStatusDescription), () => new SimpleTypeWrapper<string>());

        [XmlElement("HmImported")]
        public virtual ISimpleTypeWrapper<bool> HmImported => GetProp(nameof(HmImported), () => new SimpleTypeWrapper<bool>());

        [XmlElement("Archived")]
        public virtual ISimpleTypeWrapper<bool> Archived => GetProp(nameof(Archived), () => new SimpleTypeWrapper<bool>());

        [XmlElement("FkExported")]
        public virtual ISimpleTypeWrapper<bool> FkExported => GetProp(nameof(FkExported), () => new SimpleTypeWrapper<bool>());

        /// <summary>The name a change-history entry gives the document: its number.</summary>
        [XmlIgnore]
        public virtual string HistoryEntryDocumentName => DocumentNumber.Value;

        /// <summary>The form's cancel command; its DescriptionValue attribute is the command's tooltip.</summary>
        [XmlElement("CancelDoc")]
        public virtual ISimpleTypeWrapper<string> CancelDoc => GetProp(nameof(CancelDoc), () => new SimpleTypeWrapper<string>());

        [XmlElement("IsCreatedFromForeignOrder")]
        public virtual ISimpleTypeWrapper<bool> IsCreatedFromForeignOrder => GetProp(nameof(IsCreatedFromForeignOrder), () => new SimpleTypeWrapper<bool>());

        [XmlElement("Corrected")]
        public virtual ISimpleTypeWrapper<bool> Corrected => GetProp(nameof(Corrected), () => new SimpleTypeWrapper<bool>());

        [XmlElement("Canceled")]
        public virtual ISimpleTypeWrapper<bool> Canceled => GetProp(nameof(Canceled), () => new SimpleTypeWrapper<bool>());

        [XmlElement("IsActive")]
        public virtual ISimpleTypeWrapper<bool> IsActive => GetProp(nameof(IsActive), () => new SimpleTypeWrapper<bool>());

        [XmlElement("MigrationStatus")]
        public virtual ISimpleTypeWrapper<short> MigrationStatus => GetProp(nameof(MigrationStatus), () => new SimpleTypeWrapper<short>());

        [XmlElement("ContractorId")]
        public virtual ISimpleTypeWrapper<int?> ContractorId => GetProp(nameof(ContractorId), () => new SimpleTypeWrapper<int?>());

        [XmlElement("ContractorData")]
        public virtual DocumentContractorData ContractorData => GetProp(nameof(ContractorData), () => new DocumentContractorData());

        [XmlElement("DepartmentId")]
        public virtual ISimpleTypeWrapper<int> DepartmentId => GetProp(nameof(DepartmentId), () => new SimpleTypeWrapper<int>());

        [XmlElement("AccountingPattern")]
        public virtual IDictionaryTypeWrapper<string> AccountingPattern => GetProp(nameof(AccountingPattern), () => new DictionaryTypeWrapper<string>());

        [XmlElement("IssuerId")]
        public virtual ISimpleTypeWrapper<int> IssuerId => GetProp(nameof(IssuerId), () => new SimpleTypeWrapper<int>());

        [XmlElement("IssuerLogin")]
        public virtual ISimpleTypeWrapper<string> IssuerLogin => GetProp(nameof(IssuerLogin), () => new SimpleTypeWrapper<string>());

        [XmlElement("DepartmentInSeries")]
        public virtual ISimpleTypeWrapper<int> DepartmentInSeries => GetProp(nameof(DepartmentInSeries), () => new SimpleTypeWrapper<int>());

        [XmlElement("Period")]
        public virtual ISimpleTypeWrapper<short> Period => GetProp(nameof(Period), () => new SimpleTypeWrapper<short>());

        [XmlElement("ManualSettlementStatus")]
        public virtual ISimpleTypeWrapper<short> ManualSettlementStatus => GetProp(nameof(ManualSettlementStatus), () => new SimpleTypeWrapper<short>());

        [XmlElement("ReservationType")]
        public virtual IDictionaryTypeWrapper<int> ReservationType => GetProp(nameof(ReservationType), () => new DictionaryTypeWrapper<int>());

        [XmlElement("DocumentPositions")]
        [XmlArrayItem("BasePosition", typeof(BasePosition))]
        public virtual ICollectionTypeWrapper DocumentPositions => GetProp(nameof(DocumentPositions), nameof(BasePosition), typeof(BasePosition), () => new CollectionTypeWrapper());

        [XmlElement("Attachments")]
        [XmlArrayItem("Attachment", typeof(Attachment))]
        public virtual ICollectionTypeWrapper Attachments => GetProp(nameof(Attachments), nameof(Attachment), typeof(Attachment), () => new CollectionTypeWrapper());

        [XmlElement("RelatedDocuments")]
        [XmlArrayItem("RelatedDocument", typeof(RelatedDocument))]
        public virtual ICollectionTypeWrapper RelatedDocuments => GetProp(nameof(RelatedDocuments), nameof(RelatedDocument), typeof(RelatedDocument), () => new CollectionTypeWrapper());

        [XmlElement("RelatedElements")]
        [XmlArrayItem("RelatedElement", typeof(RelatedElement))]
        public virtual ICollectionTypeWrapper RelatedElements => GetProp(nameof(RelatedElements), nameof(RelatedElement), typeof(RelatedElement), () => new CollectionTypeWrapper());

        [XmlElement("BarCode")]
        public virtual ISimpleTypeWrapper<string> BarCode => GetProp(nameof(BarCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("CreatedFromReceipt")]
        public virtual ISimpleTypeWrapper<bool> CreatedFromReceipt => GetProp(nameof(CreatedFromReceipt), () => new SimpleTypeWrapper<bool>());

        /// <summary>Name of the AMBasic procedure set shown for this kind of document.</summary>
        public virtual string AmBasicReportName => null;

        /// <summary>Name of the document kind as the trade views show it.</summary>
        public virtual string TradeViewName => null;

        /// <summary>Adjective used in messages about the operation date.</summary>
        public virtual string OperationDateAdjective => null;

        public virtual bool HasTaxCategoryId => false;

        public virtual DocumentBaseTypeEnum GetDocumentBaseTypeEnum() => DocumentBaseTypeEnum.InventoryDocument;

        /// <summary>Header table of the document (a stock document unless a subclass says otherwise).</summary>
        public virtual Tables GetDocumentTable() => Tables.MG;

        /// <summary>Table of the document lines (stock lines unless a subclass says otherwise).</summary>
        public virtual Tables GetDocumentPositionsTable() => Tables.MZ;

        /// <summary>The contractor can be changed until the document is corrected or is a correction.</summary>
        public virtual bool CanChangeContractor() => !Corrected.Value && !IsCorrection.Value;

        public virtual bool CanAddSetPosition() => true;

        public virtual bool ShoudAddSetWithoutHeader() => false;

        public virtual bool MustHaveReservationWithDeliveriesIndication() => false;

        /// <summary>Delivery addresses are those of the document contractor; 0 when none is set.</summary>
        public virtual int GetDeliveryAddressesContractorId() => ContractorId.Value ?? 0;

        /// <summary>True when the base type of the document is one of the given document types.</summary>
        public bool IsOfDocumentType(params DocumentTypeEnum[] documentTypes)
        {
            return documentTypes.Any(t => BaseType.Value == (int)t);
        }

        /// <summary>An advance invoice (its lines always have quantity 1 and no tax category).</summary>
        public bool IsAdvanceInvoice() => IsOfDocumentType(DocumentTypeEnum.AdvanceInvoice);

        /// <summary>Runs the New operation of the form, which fills this DTO with a new document.</summary>
        public virtual OperationResult New(Dictionary<string, object> operationParams = null)
        {
            return ExecuteOperation(CRUDOperations.New, new ExecuteOperationArgs(XPath, CRUDOperations.New, null, operationParams));
        }

        /// <summary>The line at the given index of the document's positions.</summary>
        public T GetPosition<T>(int index) where T : class, IComplexTypeWrapper, new()
        {
            return DocumentPositions.Get<T>(index);
        }

        /// <summary>The last line of the document, or null when it has none.</summary>
        public T GetLastPosition<T>() where T : class, IComplexTypeWrapper, new()
        {
            var count = DocumentPositions.Count;
            return count > 0 ? DocumentPositions.Get<T>(count - 1) : null;
        }

        /// <summary>
        /// Adds a line as the grid does (the AddItemToList operation of the lines, with the given
        /// parameters), then sets its product and quantity through their value-changed operations.
        /// Null when the line could not be added.
        /// </summary>
        public BasePosition AddNewPosition(ExecuteOperationArgs operationArgs, int? productId = null, decimal quantity = 0,
            Dictionary<string, object> parameters = null, Dictionary<string, object> additionalArgs = null)
        {
            var args = operationArgs?.Clone() ?? new ExecuteOperationArgs();
            if (parameters != null)
                foreach (var parameter in parameters)
                    args.AddParam(parameter.Key, parameter.Value);
            var (result, itemXPath) = DocumentPositions.AddItemToList(args);
            if (result == null || result.HasErrors)
                return null;
            var position = GetFieldByPath(itemXPath) as BasePosition;
            if (position == null)
                return null;
            var valueChangedParams = additionalArgs ?? parameters;
            if (productId.HasValue)
                position.ProductId.SetValueWithValueChanged(productId.Value, args, valueChangedParams);
            if (quantity != 0)
                position.Quantity.SetValueWithValueChanged(quantity, args, valueChangedParams);
            return position;
        }

        /// <summary>Empties the contractor, its name and NIP in the contractor data block of the document.</summary>
        public virtual void ClearContractor(int? oldContractorId = null)
        {
            ContractorId.Value = null;
            ContractorData.Name.Value = null;
            ContractorData.NIP.Value = null;
        }
    }
}
