/*
 * Defines the Entity Framework 6 context for the trade data layer. It exposes entities, DTOs and
 * DBOs as DbSets and builds its model from a fixed list of fluent mapping classes. A static
 * constructor switches off EF's database initializer, so the schema must already exist. The
 * parameterless and bool constructors register a file-backed cache for EF's generated mapping
 * views. A static flag and lock make sure this happens once per process. OnModelCreating hands the
 * model to the static ConfigureMaping, and a lazily created wrapper hides the base Database
 * property.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using InteractivePreGeneratedViews;
using System.Data.Entity.Infrastructure;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Common.Tools.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Dal.Mappings;
using PrilaDex.Handel.Dal.Mappings.History;
using PrilaDex.Handel.Dal.Mappings.Inventories;
using PrilaDex.Handel.Dal.Mappings.Prices;
using PrilaDex.Handel.Dal.Mappings.Products;
using PrilaDex.Handel.Dal.Mappings.Reservations;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.DTO.Transactions;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;
using PrilaDex.Handel.Dal.Mappings.Documents;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Reports;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using InventoryDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.InventoryDocumentKind;
using OfferDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.OfferDocumentKind;
using PurchaseDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.PurchaseDocumentKind;
using SaleDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.Documents.SaleDocumentKind;

namespace PrilaDex.Handel.Dal
{
	/// <summary>
	/// Builds on UserDbContext for connection and initialization handling and adds the trade model.
	/// Entry and Dispose are implemented explicitly at the bottom, so those versions are reached
	/// only through the interface types.
	/// </summary>
	public class TradeDbContext : UserDbContext, ITradeDbContext
	{
		/// <summary>
		/// Becomes true in the first constructor call that sees a non-null ViewsCacheFilePath.
		/// After that, no later instance registers a view cache factory, even if ViewsCacheFilePath
		/// is changed to another file.
		/// </summary>
		private static bool _dbViewsCacheInitializationStarted = false;

		/// <summary>
		/// Lock shared by both caching constructors. Two contexts created at the same moment on
		/// different threads cannot both call SetViewCacheFactory.
		/// </summary>
		private static object _dbViewsCacheLock = new object();

		/// <summary>
		/// File that holds EF's generated mapping views. Assign it before the first context is
		/// built with the parameterless or bool constructor. While it is null, those constructors
		/// skip caching and leave the flag false. So if the path is set later, the next such
		/// construction still registers the cache.
		/// </summary>
		public static string ViewsCacheFilePath;

		/// <summary>
		/// Each DbSet below is configured by one of the maps added in ConfigureMaping. Callers
		/// query through the property name, so renaming a property breaks every consumer that uses
		/// it. The table or view behind a set comes from the entity type and its map, not from the
		/// property name.
		/// </summary>
		public DbSet<DocumentNumeration> DocumentNumerations { get; set; }

		public DbSet<DocumentType> DocumentTypes { get; set; }

		public DbSet<DocumentsTypesDescriptions> DocumentsTypesDescriptionss { get; set; }

		public DbSet<ContractorPostOfficeAddresses> ContractorsPostOfficeAddresses { get; set; }

		public DbSet<VatRate> VatRates { get; set; }

		public DbSet<SaleDocument> SaleDocuments { get; set; }

		public DbSet<SaleDocumentKind> SaleDocumentKinds { get; set; }

		public DbSet<PurchaseDocument> PurchaseDocuments { get; set; }

		public DbSet<PurchaseDocumentKind> PurchaseDocumentKinds { get; set; }

		public DbSet<PurchaseDocumentCatalog> PurchaseDocumentCatalogs { get; set; }

		public DbSet<InventoryDocument> InventoryDocuments { get; set; }

		public DbSet<InventoryDocumentKind> InventoryDocumentKinds { get; set; }

		public DbSet<InventoryDocumentCatalog> InventoryDocumentCatalogs { get; set; }

		public DbSet<WaybillDocument> WaybillDocuments { get; set; }

		public DbSet<Address> Addresses { get; set; }

		public DbSet<Product> Products { get; set; }

		public DbSet<Price> Prices { get; set; }

		public DbSet<OrderDocument> OrderDocuments { get; set; }

		public DbSet<FkIntegrationSetting> FkIntegrationSettings { get; set; }

		public DbSet<ForeignOrderKind> ForeignOrderKinds { get; set; }

		public DbSet<OwnDocumentOrderKind> OwnDocumentOrderKinds { get; set; }

		public DbSet<ForeignOrderCatalog> ForeignOrderCatalogs { get; set; }

		public DbSet<SaleDocumentCatalog> SaleDocumentCatalogs { get; set; }

		public DbSet<OwnOrderCatalog> OwnOrderCatalogs { get; set; }

		public DbSet<OfferCatalog> OfferCatalogs { get; set; }

		public DbSet<OrderPosition> OrderPositions { get; set; }

		public DbSet<OrderPositionProduct> OrderPositionProducts { get; set; }

		public DbSet<OrderPositionSetElement> OrderPositionSetElements { get; set; }

		public DbSet<AccountingPosition> AccountingPositions { get; set; }

		public DbSet<InventoryState> InventorySates { get; set; }

		public DbSet<Reservation> Reservations { get; set; }

		public DbSet<ReservationPosition> ReservationPositions { get; set; }

		public DbSet<InventoryStateElement> InventoryStateElements { get; set; }

		public DbSet<ProductShortInfo> ProductShortInfos { get; set; }

		public DbSet<ProductsShort> ProductsShort { get; set; }

		public DbSet<ProductCatalog> ProductCatalogs { get; set; }

		public DbSet<ProductKind> ProductKinds { get; set; }

		public DbSet<ProductElement> ProductElements { get; set; }

		public DbSet<Currency> Currencies { get; set; }

		public DbSet<Image> Images { get; set; }

		public DbSet<ProductImage> ProductImages { get; set; }

		public DbSet<CurrencyRate> CurrencyRates { get; set; }

		public DbSet<PaymentForm> PaymentForms { get; set; }

		public DbSet<CashRegistry> Registries { get; set; }

		public DbSet<Inventory> Inventories { get; set; }

		public DbSet<Department> Departments { get; set; }

		public DbSet<ContractorLiabilitiesAndReceivables> ContractorLiabilitiesAndReceivables { get; set; }

		public DbSet<ContractorDiscount> ContractorDiscounts { get; set; }

		public DbSet<ContractorCatalog> ContractorCatalogs { get; set; }

		/// <summary>
		/// The element type is ContractorsShortWithGuk, but the property is named ContractorsShort.
		/// ContractorsShortWithoutGUK just below is a separate set with its own map.
		/// </summary>
		public DbSet<ContractorsShortWithGuk> ContractorsShort { get; set; }

		public DbSet<ContractorsShortWithoutGUK> ContractorsShortWithoutGUK { get; set; }

		public DbSet<ContractorsBase> ContractorsBase { get; set; }

		public DbSet<ContractorsBaseWithoutGUK> ContractorsBaseWithoutGUK { get; set; }

		public DbSet<ProductTypeInfo> ProductTypesInfos { get; set; }

		public DbSet<Note> Notes { get; set; }

		public DbSet<DocumentNote> DocumentNotes { get; set; }

		public DbSet<SodCloudDocumentPreview> SodCloudDocumentPreview { get; set; }

		public DbSet<SodCloudEvent> SodCloudEvents { get; set; }

		public DbSet<City> Cities { get; set; }

		public DbSet<StElements> STElements { get; set; }

		public DbSet<StElementKind> STElementKinds { get; set; }

		public DbSet<AmountReservationsSummary> AmountReservationsSummarySet { get; set; }

		public DbSet<UserInfo> UserInfos { get; set; }

		public DbSet<BankAccounts> BankAccounts { get; set; }

		public DbSet<OrderStatus> OrderStatus { get; set; }

		public DbSet<OwnOrderKind> OwnOrderKinds { get; set; }

		public DbSet<DocumentAttachment> DocumentAttachments { get; set; }

		public DbSet<RtfNote> RtfNotes { get; set; }

		public DbSet<UserLoginWithName> UserLoginWithName { get; set; }

		public DbSet<UserTeleContactWithNamesView> UserTeleContactWithNamesViews { get; set; }

		public DbSet<WorkParameter> WorkParameters { get; set; }

		/// <summary>
		/// These DTO and DBO types are mapped like ordinary entities in the DTO and DBO groups of
		/// ConfigureMaping. Queries on these sets materialize the types directly, with no separate
		/// projection step in this class.
		/// </summary>
		public DbSet<SaleDocumentDTO> SaleDocumentsDto { get; set; }

		public DbSet<SalePositionDTO> SalePositionsDto { get; set; }

		public DbSet<InventoryDocumentDBO> InventoryDocumentsDBO { get; set; }

		public DbSet<InventoryPositionDBO> InventoryPosistionsDBO { get; set; }

		public DbSet<InventoryPositionSettlementDBO> InventoryPositionSettlementsDBO { get; set; }

		public DbSet<SalePositionSettlementDBO> SalePositionSettlementsDBO { get; set; }

		public DbSet<ForeignOrderPositionSettlementDBO> ForeignOrderPositionSettlementsDBO { get; set; }

		public DbSet<DocumentReservationSettlementDBO> DocumentReservationSettlementDBO { get; set; }

		public DbSet<WarehouseDeliveryDBO> WarehouseDeliveriesDBO { get; set; }

		public DbSet<TreeElementDTO> TreeElementsDTO { get; set; }

		public DbSet<RepXReportsLanguageTranslations> RepXReportsLanguageTranslations { get; set; }

		public DbSet<ReportTemplate> ReportTemplates { get; set; }

		public DbSet<RepXTemplate> RepXTemplates { get; set; }

		public DbSet<VatRegister> SaleVatRegisters { get; set; }

		public DbSet<PurchaseVatRegister> PurchaseVatRegister { get; set; }

		public DbSet<DocumentTypePermission> DocumentTypePermissions { get; set; }

		public DbSet<STGuk> STGuks { get; set; }

		public DbSet<DeliveryPosition> DeliveryPositions { get; set; }

		public DbSet<ForeignCode> ForeignCodes { get; set; }

		public DbSet<InvoiceTemplateEntity> InvoiceTemplate { get; set; }

		public DbSet<SchedulerInvoiceTemplateEntity> SchedulerInvoiceTemplate { get; set; }

		public DbSet<DepartmentKsefSetting> DepartmentKsefSettings { get; set; }

		public DbSet<FileHubSetting> FileHubSettings { get; set; }

		public DbSet<DocumentTypeKsefSetting> DocumentTypeKsefSettings { get; set; }

		public DbSet<KsefDepartment> KsefDepartments { get; set; }

		public DbSet<KsefAdditionalInfoEntity> KsefAdditionalInfos { get; set; }

		public DbSet<KsefAdditionalInfoSettlementEntity> KsefAdditionalInfoSettlements { get; set; }

		public DbSet<KsefAdditionalInfoBatchEntity> KsefAdditionalInfoBatches { get; set; }

		public DbSet<KsefAdditionalInfoContractOrderEntity> KsefAdditionalInfoContractAndOrders { get; set; }

		public DbSet<KsefAdditionalInfoTransportOrdersEntity> KsefAdditionalInfoTransportOrders { get; set; }

		public DbSet<KsefAdditionalInfoPaymentDueEntity> KsefAdditionalInfoPaymentDues { get; set; }

		public DbSet<KsefAdditionalInfoBankAccountEntity> KsefAdditionalInfoBankAccounts { get; set; }

		public DbSet<KsefDepartmentParty> KsefDepartmentParties { get; set; }

		public DbSet<KsefOtherPartyDto> KsefOtherParties { get; set; }

		public DbSet<JstSellerEntity> JstSellers { get; set; }

		public DbSet<TelemetryTask> TelemetryTasks { get; set; }

		public DbSet<PriceHistoryEntity> PriceHistories { get; set; }

		public DbSet<OfferDocumentKind> OfferDocumentKinds { get; set; }

		public DbSet<OfferDocument> OfferDocuments { get; set; }

		public DbSet<OfferDocumentStatus> OfferStatuses { get; set; }

		public DbSet<OfferDocumentStatusKind> OfferStatusKinds { get; set; }

		public DbSet<OfferDocumentStatusMapping> OfferDocumentStatusMappings { get; set; }

		public DbSet<Transaction> Transactions { get; set; }

		public DbSet<ChangeHistory> ChangeHistories { get; set; }

		public DbSet<ChangeHistoryDetail> ChangeHistoryDetails { get; set; }

		public DbSet<OrderOfIssuedDocument> OrderOfIssuedDocuments { get; set; }

		public DbSet<KsefAdditionalSetting> KsefAdditionalSettings { get; set; }

		public DbSet<KsefDocumentXmlEntity> KsefDocumentXmls { get; set; }

		public DbSet<KsefDocumentAudit> KsefDocumentAudit { get; set; }

		public DbSet<SalePositionsDeliveriesEntity> SalePositionsDeliveries { get; set; }

		/// <summary>
		/// Takes a connection from the caller and passes the ownership flag on to UserDbContext.
		/// This constructor never touches the view cache. A context built only this way gets cached
		/// views only if another constructor has already registered them.
		/// </summary>
		public TradeDbContext(DbConnection connection, bool contextOwnsConnection)
			: base(startInitialization: true, contextOwnsConnection, connection)
		{
		}

		/// <summary>
		/// Parameterless form, which leaves connection setup to UserDbContext. On its first run
		/// with a path set, it also registers the views cache for the process.
		/// </summary>
		public TradeDbContext()
			: base(startInitialization: true)
		{
			// Cheap check outside the lock. Once caching has started, later constructions skip the
			// lock entirely.
			if (ViewsCacheFilePath != null && !_dbViewsCacheInitializationStarted)
			{
				lock (_dbViewsCacheLock)
				{
					// Checked again under the lock. A thread that passed the outer check together
					// with another one, and waited here, now sees true and does nothing.
					if (!_dbViewsCacheInitializationStarted)
					{
						// The flag is raised before registration. If SetViewCacheFactory throws,
						// no later constructor retries it, and the process runs without the file
						// cache.
						_dbViewsCacheInitializationStarted = true;
						// Hands InteractivePreGeneratedViews a factory that reads and writes
						// mapping views in the file at ViewsCacheFilePath. EF can then reuse
						// stored views instead of generating them again. The current instance is
						// only used to reach the context's model, which is why one call is enough.
						InteractiveViews.SetViewCacheFactory(this, new FileViewCacheFactory(ViewsCacheFilePath));
					}
				}
			}
		}

		/// <summary>
		/// Runs the same one-time registration as the parameterless constructor, with the same flag
		/// and lock. Whichever of the two first runs with a path set does the registration, and the
		/// other skips it.
		/// </summary>
		public TradeDbContext(bool enlistConnection)
			: base(startInitialization: true)
		{
			if (ViewsCacheFilePath != null && !_dbViewsCacheInitializationStarted)
			{
				lock (_dbViewsCacheLock)
				{
					if (!_dbViewsCacheInitializationStarted)
					{
						_dbViewsCacheInitializationStarted = true;
						InteractiveViews.SetViewCacheFactory(this, new FileViewCacheFactory(ViewsCacheFilePath));
					}
				}
			}
		}

		/// <summary>
		/// Runs once per process, before the first TradeDbContext is created.
		/// NullDatabaseInitializer makes EF skip creating, checking or migrating the database for
		/// this context type. The schema must already match the maps. A mismatch shows up only when
		/// a query or SaveChanges reaches the missing column or table.
		/// </summary>
		static TradeDbContext()
		{
			System.Data.Entity.Database.SetInitializer(new NullDatabaseInitializer<TradeDbContext>());
		}

		/// <summary>
		/// Adds nothing to the base call. The returned count of written state entries, and any
		/// validation or update exceptions, come straight from UserDbContext's SaveChanges.
		/// </summary>
		public override int SaveChanges()
		{
			return base.SaveChanges();
		}

		/// <summary>
		/// Wrapper cache for this instance only. It stays null until Database is first read.
		/// </summary>
		private IDatabaseWrapper database;

		/// <summary>
		/// Hides DbContext.Database with the wrapper interface, built around base.Database on first
		/// access and reused after that. Code that holds this context as a DbContext or
		/// UserDbContext reference still gets the raw base Database, not the wrapper.
		/// </summary>
		public new IDatabaseWrapper Database => database ?? (database = new DatabaseWrapper(base.Database));

		/// <summary>
		/// EF calls this only when it first builds the model for this context type, then caches
		/// that model. So the mapping list is read once per app domain, not once per instance.
		/// </summary>
		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			ConfigureMaping(modelBuilder);
		}

		/// <summary>
		/// Public and static, so it can be called with any DbModelBuilder, not only the one EF
		/// passes to OnModelCreating. Each Add contributes one fluent mapping configuration. The
		/// order of the Add calls follows the grouping comments and does not stand for dependencies
		/// between them.
		/// </summary>
		public static void ConfigureMaping(DbModelBuilder modelBuilder)
		{
			// Payment form and Cashregister 
			modelBuilder.Configurations.Add(new PaymentFormMap());
			modelBuilder.Configurations.Add(new RegistryMap());

			// Posting
			modelBuilder.Configurations.Add(new PostingParameterMap());

			// DocumentTypes and Numeration
			modelBuilder.Configurations.Add(new DocumentNumerationMap());
			modelBuilder.Configurations.Add(new DocumentTypeMap());
			modelBuilder.Configurations.Add(new DocumentsTypesDescriptionsMap());
			modelBuilder.Configurations.Add(new ContractorPostOfficeAddressesMap());
			modelBuilder.Configurations.Add(new VatRateMap());
			modelBuilder.Configurations.Add(new AccountingDocumentMap());

			// Sale,Purchase and Inventory Documents and Catalogs
			modelBuilder.Configurations.Add(new SaleDocumentMap());
			modelBuilder.Configurations.Add(new SaleDocumentCatalogMap());
			modelBuilder.Configurations.Add(new SaleDocumentKindMap());
			modelBuilder.Configurations.Add(new PurchaseDocumentMap());
			modelBuilder.Configurations.Add(new PurchaseDocumentCatalogMap());
			modelBuilder.Configurations.Add(new PurchaseDocumentKindMap());
			modelBuilder.Configurations.Add(new InventoryDocumentMap());
			modelBuilder.Configurations.Add(new InventoryDocumentKindMap());
			modelBuilder.Configurations.Add(new InventoryDocumentCatalogMap());

			// Address
			modelBuilder.Configurations.Add(new AddressMap());

			// UoM
			modelBuilder.Configurations.Add(new PackagingMap());
			// ArticleMap, ServiceMap, MarginServiceMap and the three ProductsSet maps have no
			// DbSet named after them in this class. This list is the only place here that brings
			// them into the model.
			modelBuilder.Configurations.Add(new ProductMap());
			modelBuilder.Configurations.Add(new ArticleMap());
			modelBuilder.Configurations.Add(new ServiceMap());
			modelBuilder.Configurations.Add(new MarginServiceMap());
			modelBuilder.Configurations.Add(new ProductsSetMap());
			modelBuilder.Configurations.Add(new ProductsSetWithPriceMap());
			modelBuilder.Configurations.Add(new ProductsSetWithoutPriceMap());
			modelBuilder.Configurations.Add(new ProductKindMap());
			modelBuilder.Configurations.Add(new ProductElementMap());

			// Price
			modelBuilder.Configurations.Add(new PriceMap());
			// Likewise, no DbSet here is named after SellingPrice, PurchasePlnPrice,
			// PurchaseCurrencyPrice, BasePrice, Duty or Excise. Only Prices is exposed, so
			// removing one of these maps cannot be caught by looking at the sets above.
			modelBuilder.Configurations.Add(new SellingPriceMap());
			modelBuilder.Configurations.Add(new PurchasePlnPriceMap());
			modelBuilder.Configurations.Add(new PurchaseCurrencyPriceMap());
			modelBuilder.Configurations.Add(new BasePriceMap());
			modelBuilder.Configurations.Add(new CurrencyPriceParameterMap());
			modelBuilder.Configurations.Add(new AdditionalPriceParameterMap());
			modelBuilder.Configurations.Add(new DutyMap());
			modelBuilder.Configurations.Add(new ExciseMap());

			// Offer
			modelBuilder.Configurations.Add(new OfferCatalogMap());
			modelBuilder.Configurations.Add(new OfferDocumentMap());
			modelBuilder.Configurations.Add(new OfferDocumentStatusMap());
			modelBuilder.Configurations.Add(new OfferStatusKindMap());
			modelBuilder.Configurations.Add(new OfferDocumentStatusMappingMap());

			// Order
			modelBuilder.Configurations.Add(new OrderDocumentMap());
			modelBuilder.Configurations.Add(new OrderPositionMap());
			modelBuilder.Configurations.Add(new OrderPositionProductMap());
			modelBuilder.Configurations.Add(new OrderPositionSetMap());
			modelBuilder.Configurations.Add(new OrderPositionSetElementMap());
			// Configures the type behind the OrderOfIssuedDocuments set. It stays in the Order
			// group although it is declared with the other history and KSeF sets.
			modelBuilder.Configurations.Add(new OrderOfIssuedDocumentsMap());

			// Document
			modelBuilder.Configurations.Add(new RtfNoteMap());
			modelBuilder.Configurations.Add(new ForeignOrderCatalogMap());
			modelBuilder.Configurations.Add(new ForeignOrderKindMap());
			modelBuilder.Configurations.Add(new OwnOrderCatalogMap());
			modelBuilder.Configurations.Add(new OwnDocumentOrderKindMap());
			modelBuilder.Configurations.Add(new WaybillDocumentsMap());
			modelBuilder.Configurations.Add(new AccountingPositionMap());

			modelBuilder.Configurations.Add(new ProductShortInfoMap());
			modelBuilder.Configurations.Add(new AdditionalUoMMap());
			modelBuilder.Configurations.Add(new ProductCatalogMap());
			modelBuilder.Configurations.Add(new CurrencyMap());
			modelBuilder.Configurations.Add(new ImageMap());
			modelBuilder.Configurations.Add(new ProductImageMap());
			modelBuilder.Configurations.Add(new CurrencyRateMap());
			modelBuilder.Configurations.Add(new InventoryMap());
			modelBuilder.Configurations.Add(new DepartmentMap());
			modelBuilder.Configurations.Add(new ProductTypeInfoMap());

			// Like PostingParameterMap, AccountingDocumentMap and AdditionalFieldDefinitionMap,
			// this map has no DbSet named after it in this class.
			modelBuilder.Configurations.Add(new DocumentPositionIdentityMap());

			// Inventory State
			modelBuilder.Configurations.Add(new InventoryStateMap());
			modelBuilder.Configurations.Add(new InventoryStateElementMap());
			modelBuilder.Configurations.Add(new DeliveryMap());
			modelBuilder.Configurations.Add(new AmountReservationsSummaryMap());

			// Dictionaries
			modelBuilder.Configurations.Add(new ReservationMap());
			// Reservation, its position type and the amount and delivery-pointing variants are all
			// registered together. Only Reservations and ReservationPositions are exposed as sets
			// above.
			modelBuilder.Configurations.Add(new AmountReservationMap());
			modelBuilder.Configurations.Add(new DeliveryPointingReservationMap());
			modelBuilder.Configurations.Add(new ReservationPositionMap());
			modelBuilder.Configurations.Add(new AmountReservationPositionMap());
			modelBuilder.Configurations.Add(new DeliveryPointingReservationPositionMap());
			modelBuilder.Configurations.Add(new ContractorLiabilitiesAndReceivablesMap());
			modelBuilder.Configurations.Add(new ContractorDiscountsMap());
			modelBuilder.Configurations.Add(new ContractorCatalogMap());
			modelBuilder.Configurations.Add(new NoteMap());
			modelBuilder.Configurations.Add(new DocumentNoteMap());
			modelBuilder.Configurations.Add(new SodCloudDocumentPreviewMap());
			modelBuilder.Configurations.Add(new SodCloudEventMap());
			modelBuilder.Configurations.Add(new UserInfoMap());
			modelBuilder.Configurations.Add(new CityMap());

			// Stock trading
			modelBuilder.Configurations.Add(new ProductsShortMap());
			modelBuilder.Configurations.Add(new ContractorsShortMap());
			modelBuilder.Configurations.Add(new ContractorsShortWithoutGUKMap());
			modelBuilder.Configurations.Add(new ContractorsBaseMap());
			modelBuilder.Configurations.Add(new ContractorsBaseWithoutGUKMap());
			modelBuilder.Configurations.Add(new OwnOrderKindMap());
			modelBuilder.Configurations.Add(new DocumentAttachmentMap());
			// OrderAttachmentMap sits beside DocumentAttachmentMap, but only DocumentAttachments
			// has a DbSet in this class.
			modelBuilder.Configurations.Add(new OrderAttachmentMap());
			modelBuilder.Configurations.Add(new OrderStatusMap());
			modelBuilder.Configurations.Add(new StElementsMap());
			modelBuilder.Configurations.Add(new StElementKindMap());
			modelBuilder.Configurations.Add(new UserLoginWithNameMap());
			modelBuilder.Configurations.Add(new UserTeleContactWithNamesMap());
			modelBuilder.Configurations.Add(new BankAccountMap());
			modelBuilder.Configurations.Add(new WorkParameterMap());

			//DTO Documents
			modelBuilder.Configurations.Add(new SaleDocumentDtoMap());
			modelBuilder.Configurations.Add(new SalePositionDtoMap());
			modelBuilder.Configurations.Add(new TreeElementDtoMap());
			modelBuilder.Configurations.Add(new FkIntegrationSettingMap());

			// DBO Documents
			modelBuilder.Configurations.Add(new SaleDocumentDboMap());
			modelBuilder.Configurations.Add(new SalePositionDboMap());
			modelBuilder.Configurations.Add(new ForeignOrderDboMap());
			modelBuilder.Configurations.Add(new ForeignOrderPositionDboMap());
			modelBuilder.Configurations.Add(new InventoryDocumentDboMap());
			modelBuilder.Configurations.Add(new InventoryPositionDboMap());
			modelBuilder.Configurations.Add(new InventoryPositionSettlementDboMap());
			modelBuilder.Configurations.Add(new SalePositionSettlementDboMap());
			modelBuilder.Configurations.Add(new OrderPositionSettlementDboMap());
			modelBuilder.Configurations.Add(new DocumentReservationSettlementDboMap());
			modelBuilder.Configurations.Add(new WarehouseDeliveryDboMap());

			// ReportTemplate
			modelBuilder.Configurations.Add(new ReportTemplateMap());
			modelBuilder.Configurations.Add(new RepXTemplateMap());

			// No DbSet here is named after additional field definitions, so this map is the only
			// place in this class that adds that type to the model.
			modelBuilder.Configurations.Add(new AdditionalFieldDefinitionMap());

			// Prints Elements
			modelBuilder.Configurations.Add(new DocumentProductInfoDboMap());
			modelBuilder.Configurations.Add(new DocumentContractorAddressInfoDboMap());
			modelBuilder.Configurations.Add(new DocumentContractorInfoDboMap());

			// Vat Registers
			modelBuilder.Configurations.Add(new SaleVatRegisterMap());
			modelBuilder.Configurations.Add(new PurchaseVatRegisterMap());
			// InventoryRegisterMap has no DbSet named after it, unlike the sale and purchase VAT
			// register sets above.
			modelBuilder.Configurations.Add(new InventoryRegisterMap());

			modelBuilder.Configurations.Add(new DocumentTypePermissionMap());

			modelBuilder.Configurations.Add(new STGukMap());

			modelBuilder.Configurations.Add(new AccountingSchemeMap());

			modelBuilder.Configurations.Add(new RepXReportsLanguageTranslationsMap());

			modelBuilder.Configurations.Add(new TransactionMap());

			modelBuilder.Configurations.Add(new DeliveryPositionMap());
			modelBuilder.Configurations.Add(new ForeignCodeMap());
			modelBuilder.Configurations.Add(new InvoiceTemplateMap());
			modelBuilder.Configurations.Add(new SchedulerInvoiceTemplateMap());
			modelBuilder.Configurations.Add(new DepartmentKsefSettingMap());
			modelBuilder.Configurations.Add(new FileHubSettingMap());
			modelBuilder.Configurations.Add(new DocumentTypeKsefSettingMap());
			modelBuilder.Configurations.Add(new KsefDepartmentMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoSettlementMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoBatchMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoBankAccountMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoContractOrderMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoTransportOrdersMap());
			modelBuilder.Configurations.Add(new KsefAdditionalInfoPaymentDueMap());
			modelBuilder.Configurations.Add(new KsefDepartmentPartyMap());
			modelBuilder.Configurations.Add(new KsefOtherPartyDtoMap());
			modelBuilder.Configurations.Add(new JstSellerDtoMap());
			modelBuilder.Configurations.Add(new TelemetryTaskMap());

			modelBuilder.Configurations.Add(new PriceHistoryEntityMap());
			modelBuilder.Configurations.Add(new OfferDocumentKindMap());
			modelBuilder.Configurations.Add(new ChangeHistoryMap());
			modelBuilder.Configurations.Add(new ChangeHistoryDetailsMap());
			modelBuilder.Configurations.Add(new KsefAdditionalSettingMap());
			modelBuilder.Configurations.Add(new KsefDocumentXmlMap());
			modelBuilder.Configurations.Add(new KsefDocumentAuditMap());
			// To add a mapping to this context, append it to this list. If callers should also
			// query the type by name, add a matching DbSet above as well.
			modelBuilder.Configurations.Add(new SalePositionsDeliveriesMap());

		}

		// Wykorzystane przy mockowaniu w testach
		DbEntityEntry<TEntity> ITradeDbContext.Entry<TEntity>(TEntity entity)
		{
			// Forwards to DbContext.Entry, which returns the change-tracking entry for the entity
			// without attaching it; an untracked entity reports the Detached state. Because this
			// implementation is explicit, it is visible only through ITradeDbContext. The public
			// Entry stays available on the class itself.
			return base.Entry<TEntity>(entity);
		}

		/// <summary>
		/// A using block on this context calls Dispose through IDisposable, so it lands here, and
		/// this forwards to the base Dispose. Calling Dispose directly on a TradeDbContext
		/// reference reaches the same base method. Either way, the context must not be used
		/// afterwards.
		/// </summary>
		void IDisposable.Dispose()
		{
			base.Dispose();
		}
	}
}
