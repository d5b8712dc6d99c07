/*
 * InventoryDocument is a warehouse document built on BaseDocument. Each of its data members is an
 * XML-serialized wrapper fetched by GetProp, and overrides fix its table (MG), base type (Rw),
 * lock values and report names. New fills in the inventory parameter from the HMF context when the
 * caller leaves it out, then hands off to the base class. The public SetAddress picks a contractor
 * address by name and copies it and its KSeF department into ContractorData. If no department
 * value results, it falls back to the contractor's IDWew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.CommonBusinessLayer.ExtensionMethodHelpers;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class InventoryDocument : BaseDocument
    {
        /// <summary>Element names of the document's properties (each the name of its property).</summary>
        public static class Props
        {
            public const string OperationDate = nameof(InventoryDocument.OperationDate);
            public const string AddressName = nameof(InventoryDocument.AddressName);
            public const string InventoryId = nameof(InventoryDocument.InventoryId);
            public const string ContractorId = nameof(InventoryDocument.ContractorId);
            public const string ReservationType = nameof(InventoryDocument.ReservationType);
            public const string Deadline = nameof(InventoryDocument.Deadline);
            public const string DocumentPositions = nameof(InventoryDocument.DocumentPositions);
        }

        public const string InventoryIdParam="InventoryId";


        /// <summary>
        /// BaseType values for which IsInternalDocumentType is true; only membership matters, so
        /// the order of entries has no effect.
        /// </summary>
        static readonly int[] _internalDocumentTypes = new int[] { 74, 75, 76, 77, 82, 83, 84, 85, 90, 91, 129, 130, 131, 132 };
       

        public override string NotificationDataName => "MG";


        public override int? LockOwner => 1;

        public override int? LockType => 33;

        [XmlElement("BaseType")]
        public override ISimpleTypeWrapper<short> BaseType => GetProp<SimpleTypeWrapper<short>>();

        [XmlElement("DocumentTypeShortcut")]
        public override IDictionaryTypeWrapper<string> DocumentTypeShortcut => GetProp<DictionaryTypeWrapper<string>>() ;


        [XmlElement("KindId")]
        public override IDictionaryTypeWrapper<int> KindId => GetProp<DictionaryTypeWrapper<int>>() ;

        [XmlElement("CatalogId")]
        public override IDictionaryTypeWrapper<int> CatalogId => GetProp<DictionaryTypeWrapper<int>>();


        [XmlElement("Marker")]
        public override IDictionaryTypeWrapper<string> Marker => GetProp<DictionaryTypeWrapper<string>>();

        [XmlElement("DocumentPositions")]
        [XmlArrayItem("InventoryPosition", typeof(InventoryPosition))]
        public override ICollectionTypeWrapper DocumentPositions => GetProp<CollectionTypeWrapper>();

        /// <summary>
        /// Unlike the other properties this one is read with the explicit InventoryIdParam key, the
        /// same string New uses for its operation parameter.
        /// </summary>
        [XmlElement("InventoryId")]
        public virtual IDictionaryTypeWrapper<int> InventoryId => GetProp<DictionaryTypeWrapper<int>>(InventoryIdParam);

        [XmlElement("Deadline")]
        public virtual ISimpleTypeWrapper<DateTime> Deadline => GetProp<SimpleTypeWrapper<DateTime>>();

        [XmlElement("ReservationType")]
        public override IDictionaryTypeWrapper<int> ReservationType => GetProp<DictionaryTypeWrapper<int>>();
        

        [XmlElement("InventoryRegister")]
        public virtual IDictionaryTypeWrapper<int> InventoryRegister => GetProp<DictionaryTypeWrapper<int>>();

        [XmlElement("AccountingPattern")]
        public override IDictionaryTypeWrapper<string> AccountingPattern => GetProp<DictionaryTypeWrapper<string>>();

        [XmlElement("Description")]
        public virtual IDictionaryTypeWrapper<string> Description => GetProp<DictionaryTypeWrapper<string>>();

        [XmlElement("AddressName")]
        public virtual IDictionaryTypeWrapper<string> AddressName => GetProp<DictionaryTypeWrapper<string>>();

        [XmlElement("IsRelease")]
        public virtual ISimpleTypeWrapper<bool> IsRelease => GetProp<SimpleTypeWrapper<bool>>();

        [XmlElement("RelatedToForeignOrder")]
        public virtual ISimpleTypeWrapper<bool> RelatedToForeignOrder => GetProp<SimpleTypeWrapper<bool>>();

        [XmlElement("HasInternalInvoice")]
        public virtual ISimpleTypeWrapper<bool> HasInternalInvoice => GetProp<SimpleTypeWrapper<bool>>();

        [XmlElement("HasRelatedTradeDocuments")]
        public virtual ISimpleTypeWrapper<bool> HasRelatedTradeDocuments => GetProp<SimpleTypeWrapper<bool>>();

        [XmlElement("SettlementMarker")]
        public virtual ISimpleTypeWrapper<short> SettlementMarker => GetProp<SimpleTypeWrapper<short>>();

        [XmlElement("CustomSettlement")]
        public virtual ISimpleTypeWrapper<short> CustomSettlement => GetProp<SimpleTypeWrapper<short>>();

        [XmlElement("TypeExternal")]
        public virtual ISimpleTypeWrapper<int> TypeExternal => GetProp<SimpleTypeWrapper<int>>();

        [XmlElement("IdExternal")]
        public virtual ISimpleTypeWrapper<int?> IdExternal => GetProp<SimpleTypeWrapper<int?>>();

        [XmlElement("Id2External")]
        public virtual ISimpleTypeWrapper<string> Id2External => GetProp<SimpleTypeWrapper<string>>();

        public override string AmBasicReportName => "Procedury dokumentu magazynowego";

        public override string TradeViewName => "Dokument magazynowy";

        /// <summary>
        /// Base validation runs first, and the result is decided by IsDataValidationError alone
        /// rather than by the value base.Validate returns.
        /// </summary>
        public override bool Validate()
        {
            base.Validate();

            return !this.IsDataValidationError();
        }

        public override Tables GetDocumentTable() => Tables.MG;

        public override DocumentBaseTypeEnum GetDocumentBaseTypeEnum() => DocumentBaseTypeEnum.Rw;

        /// <summary>
        /// A null address returns at once and leaves ContractorData unchanged. Otherwise the
        /// address fields, its name and the department are copied, and the department may be null
        /// when no repository was resolved.
        /// </summary>
        private void SetAddress(Address address, KsefDepartmentDTO ksefDepartment)
        {
            if (address == null)
            {
                return;
            }

            ContractorData.Address.CopyFrom(address);
            AddressName.Value = address.Name;
            ContractorData.CopyFromKSefDepartment(ksefDepartment);
        }

        /// <summary>
        /// A null contractor leaves the document unchanged. When no address name matches, only the
        /// IDWew fallback below can apply.
        /// </summary>
        public void SetAddress(Contractor contractor, string contractorAddressName)
        {
            if (contractor == null)
            {
                return;
            }

            // Takes the first address whose Name equals the requested name, so duplicate names
            // resolve to the earliest in the list.
            var address = contractor.Addresses.FirstOrDefault(a => a.Name.Equals(contractorAddressName));

            if (address != null)
            {
                var ksefDepartmentsRepository = this.ServiceFactory.Resolve<IKSefDepartmentsRepository>();
                // The null-conditional call passes a null department when the repository cannot be
                // resolved, rather than skipping the address copy.
                this.SetAddress(address, ksefDepartmentsRepository?.GetKsefDepartment(address.Id));
            }

            // Runs whether or not an address matched. For example, with no match and an empty
            // department value, KsefDepartmentValue becomes contractor.IDWew, while a value
            // already set is kept.
            if (string.IsNullOrEmpty(this.ContractorData.KsefDepartmentValue.Value))
            {
                ContractorData.KsefDepartmentValue.Value = contractor.IDWew;
            }
        }

        /// <summary>
        /// True only when OperationDate and Deadline hold equal values by ==; any difference
        /// between the two gives false.
        /// </summary>
        public bool ShouldProductValueBeApproved()
        {
            return this.OperationDate.Value == Deadline.Value;
        }

        /// <summary>
        /// True when the document is any one of the four listed types, and false for every other
        /// type.
        /// </summary>
        public override bool ShoudAddSetWithoutHeader() =>
            IsOfDocumentType
                ( DocumentTypeEnum.TransferToPoolsOutput
                , DocumentTypeEnum.TransferToPoolsInput
                , DocumentTypeEnum.MagazineInput
                , DocumentTypeEnum.MagazineOutput);

        /// <summary>
        /// A contractor change needs the base permission and both flags false; either a
        /// foreign-order link or related trade documents blocks it.
        /// </summary>
        public override bool CanChangeContractor() => base.CanChangeContractor() && !RelatedToForeignOrder.Value && !HasRelatedTradeDocuments.Value;

        /// <summary>
        /// The short BaseType is widened to int for the lookup; for example, base type 74 gives
        /// true and 78 gives false.
        /// </summary>
        public bool IsInternalDocumentType => _internalDocumentTypes.Contains(BaseType.Value);

        /// <summary>
        /// Note that a caller-supplied dictionary is modified in place when the inventory key is
        /// added.
        /// </summary>
        public override OperationResult New(Dictionary<string, object> operationParams = null)
        {
            if (operationParams == null)
            {
                // A null argument is replaced so that the key check and Add below always have a
                // dictionary to work on.
                operationParams = new Dictionary<string, object>();
            }

            // An explicit caller entry under InventoryIdParam, even one holding null, is kept, and
            // the HMF context is consulted only when the key is absent.
            if (!operationParams.ContainsKey(InventoryIdParam))
            {
                var hmfContextManager = this.ServiceFactory.Resolve<IHmfContextManager>();
                operationParams.Add(InventoryIdParam, hmfContextManager.GetSelectedInventory());
            }

            // The dictionary passed on now always contains the InventoryIdParam key.
            return base.New(operationParams);
        }
    }
}
