/*
 * Describes the trade database session as an Entity Framework 6 context: one DbSet for each
 * entity, DTO or DBO type the data layer works with, plus SaveChanges, a Database wrapper and the
 * generic Set and Entry accessors. Code gets an instance from ITradeDbContextFactory, reads and
 * edits through the sets, then calls SaveChanges to write what that instance tracked. An entity
 * loaded through one instance is tracked only by that instance. The interface extends IDisposable,
 * so a caller holding an instance has to dispose it.
 */
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Reports;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using PrilaDex.Handel.Interfaces.DTO.Transactions;
using Contractor = PrilaDex.Handel.BusinessLayer.Entities.ContractorBasic;
using InventoryDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.InventoryDocumentKind;
using OfferDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.OfferDocumentKind;
using PurchaseDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.PurchaseDocumentKind;
using SaleDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.SaleDocumentKind;

namespace PrilaDex.Handel.Dal
{
    public interface ITradeDbContext : IDisposable
    {
        /// <summary>
        /// Property names are what callers and the implementing context bind to, so renaming one,
        /// spelling included, changes every caller.
        /// </summary>
        DbSet<AccountingPosition> AccountingPositions { get; set; }
        DbSet<Address> Addresses { get; set; }
        DbSet<AmountReservationsSummary> AmountReservationsSummarySet { get; set; }
        DbSet<BankAccounts> BankAccounts { get; set; }
        DbSet<City> Cities { get; set; }
        DbSet<ContractorCatalog> ContractorCatalogs { get; set; }
        DbSet<ContractorDiscount> ContractorDiscounts { get; set; }
        DbSet<ContractorLiabilitiesAndReceivables> ContractorLiabilitiesAndReceivables { get; set; }
        DbSet<ContractorPostOfficeAddresses> ContractorsPostOfficeAddresses { get; set; }
        DbSet<ContractorsShortWithGuk> ContractorsShort { get; set; }
        DbSet<ContractorsShortWithoutGUK> ContractorsShortWithoutGUK { get; set; }
        DbSet<ContractorsBase> ContractorsBase { get; set; }
        DbSet<ContractorsBaseWithoutGUK> ContractorsBaseWithoutGUK { get; set; }
        DbSet<RepXReportsLanguageTranslations> RepXReportsLanguageTranslations { get; set; }
        DbSet<Currency> Currencies { get; set; }
        DbSet<CurrencyRate> CurrencyRates { get; set; }
        /// <summary>
        /// Qualified in full to pick the BusinessLayer Department type, the same type
        /// UserInfo.Departments holds.
        /// </summary>
        DbSet<Handel.BusinessLayer.Entities.Department> Departments { get; set; }
        DbSet<DocumentAttachment> DocumentAttachments { get; set; }
        DbSet<RtfNote> RtfNotes { get; set; }
        DbSet<DocumentNumeration> DocumentNumerations { get; set; }
        DbSet<DocumentReservationSettlementDBO> DocumentReservationSettlementDBO { get; set; }
        DbSet<DocumentsTypesDescriptions> DocumentsTypesDescriptionss { get; set; }
        DbSet<DocumentType> DocumentTypes { get; set; }
        DbSet<DocumentTypePermission> DocumentTypePermissions { get; set; }
        DbSet<FkIntegrationSetting> FkIntegrationSettings { get; set; }
        DbSet<ForeignOrderKind> ForeignOrderKinds { get; set; }
        DbSet<Image> Images { get; set; }
        DbSet<Inventory> Inventories { get; set; }
        DbSet<InventoryDocumentCatalog> InventoryDocumentCatalogs { get; set; }
        DbSet<InventoryDocumentKind> InventoryDocumentKinds { get; set; }
        DbSet<InventoryDocument> InventoryDocuments { get; set; }
        /// <summary>
        /// The DBO sets are separate types from entity sets with related names, such as
        /// InventoryDocumentDBO next to InventoryDocument, so objects tracked through one set are
        /// not the objects of the other.
        /// </summary>
        DbSet<InventoryDocumentDBO> InventoryDocumentsDBO { get; set; }
        DbSet<InventoryPositionDBO> InventoryPosistionsDBO { get; set; }
        DbSet<InventoryPositionSettlementDBO> InventoryPositionSettlementsDBO { get; set; }
        DbSet<WaybillDocument> WaybillDocuments { get; set; }
        DbSet<VatRegister> SaleVatRegisters { get; set; }
        DbSet<SalePositionSettlementDBO> SalePositionSettlementsDBO { get; set; }
        DbSet<ForeignOrderPositionSettlementDBO> ForeignOrderPositionSettlementsDBO { get; set; }
        DbSet<InventoryState> InventorySates { get; set; }
        DbSet<InventoryStateElement> InventoryStateElements { get; set; }

        DbSet<Note> Notes { get; set; }
        DbSet<DocumentNote> DocumentNotes { get; set; }
        DbSet<OfferDocumentKind> OfferDocumentKinds { get; set; }
        DbSet<OfferDocumentStatus> OfferStatuses { get; set; }
        DbSet<OfferDocumentStatusKind> OfferStatusKinds { get; set; }
        DbSet<OfferDocumentStatusMapping> OfferDocumentStatusMappings { get; set; }
        DbSet<OrderPositionProduct> OrderPositionProducts { get; set; }
        DbSet<OrderPosition> OrderPositions { get; set; }
        DbSet<OrderPositionSetElement> OrderPositionSetElements { get; set; }
        DbSet<OrderStatus> OrderStatus { get; set; }
        DbSet<OwnDocumentOrderKind> OwnDocumentOrderKinds { get; set; }
        DbSet<OwnOrderKind> OwnOrderKinds { get; set; }
        DbSet<PaymentForm> PaymentForms { get; set; }
        DbSet<Price> Prices { get; set; }
        DbSet<ProductCatalog> ProductCatalogs { get; set; }
        DbSet<ProductElement> ProductElements { get; set; }
        DbSet<ProductImage> ProductImages { get; set; }
        DbSet<ProductKind> ProductKinds { get; set; }
        DbSet<Product> Products { get; set; }
        DbSet<ProductShortInfo> ProductShortInfos { get; set; }
        DbSet<ProductsShort> ProductsShort { get; set; }
        /// <summary>
        /// ProductTypeInfo is keyed by ProductId through [Key], so Find on this set takes a product
        /// id.
        /// </summary>
        DbSet<ProductTypeInfo> ProductTypesInfos { get; set; }
        DbSet<PurchaseDocumentCatalog> PurchaseDocumentCatalogs { get; set; }
        DbSet<PurchaseDocumentKind> PurchaseDocumentKinds { get; set; }
        DbSet<PurchaseDocument> PurchaseDocuments { get; set; }
        /// <summary>
        /// This set of CashRegistry is named Registries, while UserInfo names its list
        /// CashRegistries; both hold the same type.
        /// </summary>
        DbSet<CashRegistry> Registries { get; set; }
        DbSet<ReportTemplate> ReportTemplates { get; set; }
        DbSet<RepXTemplate> RepXTemplates { get; set; }
        DbSet<ReservationPosition> ReservationPositions { get; set; }
        DbSet<Reservation> Reservations { get; set; }
        DbSet<SaleDocument> SaleDocuments { get; set; }
        /// <summary>
        /// DTO types are used here like entity sets; EF6 only accepts a DbSet whose type is part of
        /// the context's model, so each one must be mapped there.
        /// </summary>
        DbSet<SaleDocumentDTO> SaleDocumentsDto { get; set; }
        DbSet<SalePositionDTO> SalePositionsDto { get; set; }
        DbSet<OfferDocument> OfferDocuments { get; set; }
        DbSet<OrderDocument> OrderDocuments { get; set; }
        DbSet<OfferCatalog> OfferCatalogs { get; set; }
        DbSet<OwnOrderCatalog> OwnOrderCatalogs { get; set; }
        DbSet<ForeignOrderCatalog> ForeignOrderCatalogs { get; set; }
        DbSet<SaleDocumentCatalog> SaleDocumentCatalogs { get; set; }
        DbSet<SaleDocumentKind> SaleDocumentKinds { get; set; }
        DbSet<StElementKind> STElementKinds { get; set; }
        DbSet<StElements> STElements { get; set; }
        DbSet<TreeElementDTO> TreeElementsDTO { get; set; }
        /// <summary>
        /// The Departments, Inventories and CashRegistries properties on UserInfo are not virtual,
        /// so EF6 lazy loading cannot fill them; they remain the empty lists from their
        /// initializers unless a query loads them explicitly.
        /// </summary>
        DbSet<UserInfo> UserInfos { get; set; }
        DbSet<UserLoginWithName> UserLoginWithName { get; set; }
        DbSet<UserTeleContactWithNamesView> UserTeleContactWithNamesViews { get; set; }
        DbSet<VatRate> VatRates { get; set; }
        DbSet<WarehouseDeliveryDBO> WarehouseDeliveriesDBO { get; set; }
        DbSet<WorkParameter> WorkParameters { get; set; }
        DbSet<STGuk> STGuks { get; set; }
        DbSet<InvoiceTemplateEntity> InvoiceTemplate { get; set; }
        DbSet<SchedulerInvoiceTemplateEntity> SchedulerInvoiceTemplate { get; set; }
        DbSet<DepartmentKsefSetting> DepartmentKsefSettings { get; set; }
        DbSet<FileHubSetting> FileHubSettings { get; set; }
        DbSet<DocumentTypeKsefSetting> DocumentTypeKsefSettings { get; set; }
        DbSet<KsefDepartment> KsefDepartments { get; set; }
        /// <summary>
        /// The KsefAdditionalInfo sets split the details into one entity type per group:
        /// settlements, batches, contracts and orders, transport orders, payment dues and bank
        /// accounts. Each group is added and saved through its own set.
        /// </summary>
        DbSet<KsefAdditionalInfoEntity> KsefAdditionalInfos { get; set; }
        DbSet<KsefAdditionalInfoSettlementEntity> KsefAdditionalInfoSettlements { get; set; }
        DbSet<KsefAdditionalInfoBatchEntity> KsefAdditionalInfoBatches { get; set; }
        DbSet<KsefAdditionalInfoContractOrderEntity> KsefAdditionalInfoContractAndOrders { get; set; }
        DbSet<KsefAdditionalInfoTransportOrdersEntity> KsefAdditionalInfoTransportOrders { get; set; }
        DbSet<KsefAdditionalInfoPaymentDueEntity> KsefAdditionalInfoPaymentDues { get; set; }
        DbSet<KsefAdditionalInfoBankAccountEntity> KsefAdditionalInfoBankAccounts { get; set; }
        DbSet<KsefDepartmentParty> KsefDepartmentParties { get; set; }
        DbSet<KsefOtherPartyDto> KsefOtherParties { get; set; }
        DbSet<JstSellerEntity> JstSellers { get; set; }
        DbSet<TelemetryTask> TelemetryTasks { get; set; }
        DbSet<PriceHistoryEntity> PriceHistories { get; set; }
        /// <summary>
        /// Transaction here is the DTO from the Transactions namespace, the same type
        /// ITransactionRepository returns for a sale document.
        /// </summary>
        DbSet<Transaction> Transactions { get; set; }
        DbSet<ChangeHistory> ChangeHistories { get; set; }

        DbSet<OrderOfIssuedDocument> OrderOfIssuedDocuments { get; set; }
        DbSet<ChangeHistoryDetail> ChangeHistoryDetails { get; set; }
        DbSet<KsefAdditionalSetting> KsefAdditionalSettings { get; set; }
        DbSet<KsefDocumentXmlEntity> KsefDocumentXmls { get; set; }
        DbSet<KsefDocumentAudit> KsefDocumentAudit { get; set; }
        DbSet<SalePositionsDeliveriesEntity> SalePositionsDeliveries { get; set; }
        /// <summary>
        /// Writes every change tracked across all sets in one call and returns the number of state
        /// entries written; edits made through the sets do not reach the database before this.
        /// </summary>
        int SaveChanges();
        /// <summary>
        /// Returns IDatabaseWrapper rather than EF's own Database object, so database-level calls
        /// are limited to what that wrapper exposes.
        /// </summary>
        IDatabaseWrapper Database { get; }
        /// <summary>
        /// Gives a set by type parameter; for example, Set&lt;Price&gt;() reaches the same entity
        /// type as Prices. It serves code that knows the type only as a generic argument.
        /// </summary>
        DbSet<TEntity> Set<TEntity>() where TEntity : class;
        /// <summary>
        /// Setting State on the returned entry attaches a detached entity and decides what
        /// SaveChanges writes for it; for example, Modified leads to an update of that row.
        /// </summary>
        DbEntityEntry<TEntity> Entry<TEntity>(TEntity entity) where TEntity : class;
    }
}
