/*
 * Defines the production receipt business object: a routing card persisted through DevExpress XPO,
 * with header fields, aggregated child collections for BOM lines, costs, operations, trash and
 * additional fields, and cost and time figures simulated for a batch size held in QTYToMake.
 * Validate is the central rule set, and OnSaving runs it on every save of a receipt that is
 * neither deleted nor canceled unless OverrideValidation is set, so Approve, ChangeStatusToWorking
 * and any other commit can throw ValidationError. When schedule licensing is registered, Validate
 * turns operations and relations into a GNode graph, numbers it with DoTopologicalSorting and uses
 * SearchCycle to describe any cycle it finds. Status changes, BOM and trash additions and order
 * generation notify the optional Script, and OnSaved publishes an ObjectSavedEvent.
 * DeferredDeletion(false) makes deletes remove rows outright rather than marking them.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.EventHandle.EventArgument;
using PrilaDex.Manufacturing.Core.Business.Reporting;
using PrilaDex.Manufacturing.Core.Services;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB.Selects;
using System.ComponentModel;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Business.HelperClasses;
using System.Windows.Forms;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.EventBroker;
using DevExpress.XtraEditors;
using DisplayNameAttribute = DevExpress.Xpo.DisplayNameAttribute;

namespace PrilaDex.Manufacturing.Core.Business
{
  [DeferredDeletion(false)]
  public partial class ProductionReceipt : XPBaseObject
  {
    #region class Gnode

    /// <summary>
    /// Node of the operation graph used only inside Validate, keyed by OperationSequence in a
    /// dictionary; edges are stored as sequence numbers rather than object references.
    /// </summary>
    class GNode
    {
      /// <summary>
      /// Identifies the operation and is the node's key in the dictionary that Validate builds.
      /// </summary>
      public int OperationSequence = 0;
      /// <summary>
      /// Sequences of operations that must come before this one, filled from each relation's
      /// Predecesor.
      /// </summary>
      public List<int> Predecessors = new List<int>();
      /// <summary>
      /// Sequences of operations that follow this one; SearchCycle walks these forward edges.
      /// </summary>
      public List<int> Nexts = new List<int>();

      /// <summary>
      /// Set when some relation names this node as a predecessor; nodes left false are end
      /// operations and are where DoTopologicalSorting starts.
      /// </summary>
      public bool IsPredecesor = false;
      /// <summary>
      /// After sorting, zero means the node was never reached from any end operation, which
      /// Validate treats as proof of a cycle.
      /// </summary>
      public int Value = 0; // to sortowanie GNode'ów, jesli value = 0 to dodac na stos, po przetworzeniu przypisac wartosc z brzegu do value.

      public GNode( int OperationSequence )
      {
        this.OperationSequence = OperationSequence;
      }
    }

    #endregion class Gnode

    #region Pola prywatne

    /// <summary>
    /// Backing fields for the persistent properties; each one is written only through
    /// SetPropertyValue so that XPO tracks the change and raises notifications.
    /// </summary>
    private int fID;
    private string fReceiptCode;
    private int fReceiptType;
    private string fReceiptName;
    private ProductionInventoryItem fItem;
    private decimal fQty;
    private string fUoM;
    private decimal fWorkhours;
    private string fWorkUnit;
    private decimal fUnitPrice;
    private ProductionSites fDestSite;
    private ProductionDepartment fDepartment;
    private ProductionWorker fWorker;
    private ReceiptGroup fReceiptGroup;
    private ReceiptStatus fStatus;
    private PriceCalculateType fPriceCalculateType;
    private MaterialFlushMethod fMaterialFlushMethod;
    private bool fIsExternal;
    private string fComments;
    private int fRevision;
    private QuantityPrecision fQTYPrecision;
    private decimal fSalePriceFactor;
    private decimal fCharge;
    private decimal fLotSize;
    private string fCreatedBy;
    private DateTime fCreateDate;
    private string fModifiedBy;
    private DateTime fModifiedDate;
    /// <summary>
    /// Batch size for the simulation statistics; it is not stored, so it must be set again after
    /// each load before the Summary and Simulated values mean anything.
    /// </summary>
    private decimal fQTYToMake;
    private decimal fParentReceiptDelay;
    private OperationRelationType fParentReceiptDelayType;
    private bool fIsDirty;
    private int fUoMSelected;
    private bool fArchive;
    private string fOrginalCode;

    #endregion Pola prywatne

    #region Pola statyczne i właściwości

    /// <summary>
    /// Static hook shared by all receipts; Validate raises it last among the general rules, and a
    /// subscriber can veto the save by setting Cancel.
    /// </summary>
    public static event CustomEvents.OnCustomDocValidateEventHandler OnCustomDocValidate = null;

    #endregion Pola statyczne i właściwości

    #region Pola niepodlegające utrwalaniu

    /// <summary>
    /// Reset at the start of Validate and filled by every failing rule, including those in Approve,
    /// CheckPositions and ValidatePositions; callers read it after a false result.
    /// </summary>
    [NonPersistent]
    public string ValidationMessage = "";

    /// <summary>
    /// When true, OnSaving skips Validate entirely and the object is saved without any checks.
    /// </summary>
    [NonPersistent]
    public bool OverrideValidation = false;

    #endregion Pola niepodlegające utrwalaniu

    /// <summary>
    /// Buffer for BOM lines created by the batched AddMaterial overload; lines stay here until a
    /// flush moves them into ProductionReceiptBOMs, and OnSaved empties it.
    /// </summary>
    private List<ProductionReceiptBOM> listBomItem = new List<ProductionReceiptBOM>();

    #region Konstruktor + przeciązona logika

    public ProductionReceipt( Session session ) : base( session ) { }

    /// <summary>
    /// Fills defaults for a newly created receipt from system parameters; XPO does not call this
    /// when loading an existing object.
    /// </summary>
    public override void AfterConstruction()
    {
      base.AfterConstruction();

      CreateDate = DateTime.Now;
      // Stamps the creating user from the global session, so a logged-in user context must exist
      // whenever a receipt is created.
      CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;

      int iDestSite = 0;
      // The destination site is set only when the parameter parses as an integer; a missing or
      // non-numeric value leaves DestSite null, which Validate later rejects.
      if( int.TryParse( Globals.GetSystemParameters( Module.Defs.ParametersDefaultDestSiteID )?.ToString(), out iDestSite ) )
        DestSite = ( ProductionSites )Session.GetObjectByKey( typeof( ProductionSites ), iDestSite, true );

      // These direct casts require the parameters to already hold values of the target types, or
      // the cast throws.
      ReceiptGroup = ( ReceiptGroup ) Globals.GetSystemParameters( Module.Defs.ParametersDefaultReceipGroup );
      PriceCalculateType = ( PriceCalculateType ) Globals.GetSystemParameters( Module.Defs.ParametersDefaultPriceCalculateMethod );
      WorkUnit = ( string ) Globals.GetSystemParameters( Module.Defs.ParametersDefaultWorkUoM );
      Status = ReceiptStatus.Working;
      // Converted through Convert.ToInt32, so any numeric parameter type works, and a null
      // parameter becomes 0.
      MaterialFlushMethod = ( MaterialFlushMethod ) Convert.ToInt32( Globals.GetSystemParameters( Module.Defs.ReceiptDefaultMaterialFlushMethod ) );
    }
    #endregion Konstruktor + przeciązona logika

    #region Właściwości zwykłe trwałe
    /// <summary>
    /// Key(true) lets the database generate the ID, so it stays 0 until the first commit; the
    /// uniqueness query in Validate compares against it.
    /// </summary>
    [Key( true )]
    public int ID
    {
      get { return fID; }
      set { SetPropertyValue<int>( "ID", ref fID, value ); }
    }
    /// <summary>
    /// The unique index enforces at database level what Validate checks first, and the size of 50
    /// matches Validate's length rule.
    /// </summary>
    [Indexed( Unique = true, Name = "iReceiptCode_ProductionReceipt" )]
    [Size( 50 )]
    public string ReceiptCode
    {
      get { return fReceiptCode; }
      set { SetPropertyValue<string>( "ReceiptCode", ref fReceiptCode, value ); }
    }

    /// <summary>
    /// Validate requires an Item only when this value is 0.
    /// </summary>
    public int ReceiptType
    {
      get { return fReceiptType; }
      set { SetPropertyValue<int>( "ReceiptType", ref fReceiptType, value ); }
    }
    [Size( 200 )]
    public string ReceiptName
    {
      get { return fReceiptName; }
      set { SetPropertyValue<string>( "ReceiptName", ref fReceiptName, value ); }
    }
    [Persistent( "ItemID" )]
    [Association( "ProductionReceiptReferencesProductionInventoryItem" )]
    [ExplicitLoading( 1 )]
    public ProductionInventoryItem Item
    {
      get { return fItem; }
      set { SetPropertyValue( "Item", ref fItem, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal Qty
    {
      get { return fQty; }
      set { SetPropertyValue<decimal>( "Qty", ref fQty, value ); }
    }
    [Size( 20 )]
    public string UoM
    {
      get { return fUoM; }
      set { SetPropertyValue<string>( "UoM", ref fUoM, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal Workhours
    {
      get { return fWorkhours; }
      set { SetPropertyValue<decimal>( "Workhours", ref fWorkhours, value ); }
    }
    [Size( 20 )]
    public string WorkUnit
    {
      get { return fWorkUnit; }
      set { SetPropertyValue<string>( "WorkUnit", ref fWorkUnit, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal UnitPrice
    {
      get { return fUnitPrice; }
      set { SetPropertyValue<decimal>( "UnitPrice", ref fUnitPrice, value ); }
    }
    [Persistent( "DestSiteID" )]
    [Association( "ProductionReceiptReferencesProductionSites" )]
    [Size( 20 )]
    public ProductionSites DestSite
    {
      get { return fDestSite; }
      set { SetPropertyValue<ProductionSites>( "DestSite", ref fDestSite, value ); }
    }
    [Persistent( "DepartmentID" )]
    public ProductionDepartment Department
    {
      get { return fDepartment; }
      set { SetPropertyValue<ProductionDepartment>( "Department", ref fDepartment, value ); }
    }
    [Persistent( "WorkerID" )]
    public ProductionWorker Worker
    {
      get { return fWorker; }
      set { SetPropertyValue<ProductionWorker>( "Worker", ref fWorker, value ); }
    }

    public ReceiptGroup ReceiptGroup
    {
      get { return fReceiptGroup; }
      set { SetPropertyValue<ReceiptGroup>( "ReceiptGroup", ref fReceiptGroup, value ); }
    }    
    public ReceiptStatus Status
    {
      get { return fStatus; }
      set { SetPropertyValue<ReceiptStatus>( "Status", ref fStatus, value ); }
    }
    public PriceCalculateType PriceCalculateType
    {
      get { return fPriceCalculateType; }
      set { SetPropertyValue<PriceCalculateType>( "PriceCalculateType", ref fPriceCalculateType, value ); }
    }
    public MaterialFlushMethod MaterialFlushMethod
    {
      get { return fMaterialFlushMethod; }
      set { SetPropertyValue<MaterialFlushMethod>( "MaterialFlushMethod", ref fMaterialFlushMethod, value ); }
    }
    public bool IsExternal
    {
      get { return fIsExternal; }
      set { SetPropertyValue<bool>( "IsExternal", ref fIsExternal, value ); }
    }
    [Size( SizeAttribute.Unlimited )]
    public string Comments
    {
      get { return fComments; }
      set { SetPropertyValue<string>( "Comments", ref fComments, value ); }
    }
    /// <summary>
    /// Delayed loading means the image is fetched only when the property is first read, and it is
    /// stored through ImageValueConverter.
    /// </summary>
    [Delayed( true )]
    [Size( SizeAttribute.Unlimited )]
    [ValueConverter( typeof( ImageValueConverter ) )]
    [MemberDesignTimeVisibility( true )]
    public System.Drawing.Image Picture
    {
      get { return GetDelayedPropertyValue<System.Drawing.Image>( "Picture" ); }
      set { SetDelayedPropertyValue<System.Drawing.Image>( "Picture", value ); }
    }
    public int Revision
    {
      get { return fRevision; }
      set { SetPropertyValue<int>( "Revision", ref fRevision, value ); }
    }
    public QuantityPrecision QTYPrecision
    {
      get { return fQTYPrecision; }
      set { SetPropertyValue<QuantityPrecision>( "QTYPrecision", ref fQTYPrecision, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal SalePriceFactor
    {
      get { return fSalePriceFactor; }
      set { SetPropertyValue<decimal>( "SalePriceFactor", ref fSalePriceFactor, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal Charge
    {
      get { return fCharge; }
      set { SetPropertyValue<decimal>( "Charge", ref fCharge, value ); }
    }
    [DbType( "decimal(28,5)" )]
    public decimal LotSize
    {
      get { return fLotSize; }
      set { SetPropertyValue<decimal>( "LotSize", ref fLotSize, value ); }
    }
    [Size( 128 )]
    public string CreatedBy
    {
      get { return fCreatedBy; }
      set { SetPropertyValue<string>( "CreatedBy", ref fCreatedBy, value ); }
    }
    public DateTime CreateDate
    {
      get { return fCreateDate; }
      set { SetPropertyValue<DateTime>( "CreateDate", ref fCreateDate, value ); }
    }
    [Size( 128 )]
    public string ModifiedBy
    {
      get { return fModifiedBy; }
      set { SetPropertyValue<string>( "ModifiedBy", ref fModifiedBy, value ); }
    }
    public DateTime ModifiedDate
    {
      get { return fModifiedDate; }
      set { SetPropertyValue<DateTime>( "ModifiedDate", ref fModifiedDate, value ); }
    }
    [NonPersistent]
    [DbType( "decimal(28,5)" )]
    public decimal QTYToMake
    {
      get { return fQTYToMake; }
      set { SetPropertyValue<decimal>( "QTYToMake", ref fQTYToMake, value ); }
    }
    /// <summary>
    /// Used together with ParentReceiptDelayType to describe a delay relative to a parent receipt;
    /// nothing in this class reads it.
    /// </summary>
    [DbType( "decimal(28,5)" )]
    public decimal ParentReceiptDelay
    {
      get { return fParentReceiptDelay; }
      set { SetPropertyValue<decimal>( "ParentReceiptDelay", ref fParentReceiptDelay, value ); }
    }
    public OperationRelationType ParentReceiptDelayType
    {
      get { return fParentReceiptDelayType; }
      set { SetPropertyValue<OperationRelationType>( "ParentReceiptDelayType", ref fParentReceiptDelayType, value ); }
    }

    /// <summary>
    /// Read-only alias evaluated from the related Item, so it is null when Item is null.
    /// </summary>
    [PersistentAlias( "[Item.ItemCode]" )]
    public string ItemCode
    {
      get { return ( string ) EvaluateAlias( "ItemCode" ); }
    }
    [PersistentAlias( "[Item.ItemName]" )]
    public string ItemName
    {
      get { return ( string ) EvaluateAlias( "ItemName" ); }
    }

    /// <summary>
    /// Cleared by Validate only when every rule passes.
    /// </summary>
    public bool IsDirty
    {
      get { return fIsDirty; }
      set { SetPropertyValue<bool>( "IsDirty", ref fIsDirty, value ); }
    }

    [DisplayName( "Wybrana JM" )]
    public int UoMSelected
    {
      get { return fUoMSelected; }
      set { SetPropertyValue<int>( "UoMSelected", ref fUoMSelected, value ); }
    }
    public bool Archive
    {
      get { return fArchive; }
      set { SetPropertyValue<bool>( "Archive", ref fArchive, value ); }
    }
    
    public string OrginalCode
    {
      get { return fOrginalCode; }
      set { SetPropertyValue<string>( "OrginalCode", ref fOrginalCode, value ); }
    }

    #endregion Właściwości zwykłe trwałe

    #region Kolekcje

    /// <summary>
    /// Relations link two operations of this receipt, Predecesor before OperationLine, and form the
    /// routing graph that Validate checks for cycles.
    /// </summary>
    [Association( "ProductionReceiptRelationReferencesProductionReceipt" )]
    public XPCollection<ProductionReceiptRelation> ProductionReceiptRelations
    {
      get { return GetCollection<ProductionReceiptRelation>( "ProductionReceiptRelations" ); }
    }
    [Association( "ProductionPlanDetailReferencesProductionReceipt" )]
    public XPCollection<ProductionPlanDetail> ProductionPlanDetails
    {
      get { return GetCollection<ProductionPlanDetail>( "ProductionPlanDetails" ); }
    }
    [Association( "ProductionPlanDemandReferencesProductionReceipt" )]
    public XPCollection<ProductionPlanDemand> ProductionPlanDemands
    {
      get { return GetCollection<ProductionPlanDemand>( "ProductionPlanDemands" ); }
    }
    [Association( "ProductionOrderReferencesProductionReceipt" )]
    public XPCollection<ProductionOrder> ProductionOrders
    {
      get { return GetCollection<ProductionOrder>( "ProductionOrders" ); }
    }    
    [Association( "ProductionReceiptAttachmentsReferencesProductionReceipt" )]
    public XPCollection<ProductionReceiptAttachments> ProductionReceiptAttachmentsCollection
    {
      get { return GetCollection<ProductionReceiptAttachments>( "ProductionReceiptAttachmentsCollection" ); }
    }    
    [Association( "ProductionReceiptAdditionalFieldsReferencesProductionReceipt" )]
    [Aggregated]
    public XPCollection<ProductionReceiptAdditionalFields> ProductionReceiptAdditionalFieldsCollection
    {
      get { return GetCollection<ProductionReceiptAdditionalFields>( "ProductionReceiptAdditionalFieldsCollection" ); }
    }
    /// <summary>
    /// The Aggregated collections are owned by the receipt, so the child rows are removed along
    /// with it.
    /// </summary>
    [Association( "ProductionReceiptBOMReferencesProductionReceipt" )]
    [Aggregated]
    public XPCollection<ProductionReceiptBOM> ProductionReceiptBOMs
    {
      get { return GetCollection<ProductionReceiptBOM>( "ProductionReceiptBOMs" ); }
    }
    [Association( "ProductionReceiptCostReferencesProductionReceipt" )]
    [Aggregated]
    public XPCollection<ProductionReceiptCost> ProductionReceiptCosts
    {
      get { return GetCollection<ProductionReceiptCost>( "ProductionReceiptCosts" ); }
    }
    [Association( "ProductionReceiptOperationReferencesProductionReceipt" )]
    [Aggregated]
    public XPCollection<ProductionReceiptOperation> ProductionReceiptOperations
    {
      get { return GetCollection<ProductionReceiptOperation>( "ProductionReceiptOperations" ); }
    }
    [Association( "ProductionReceiptTrashReferencesProductionReceipt" )]
    [Aggregated]
    public XPCollection<ProductionReceiptTrash> ProductionReceiptTrashes
    {
      get { return GetCollection<ProductionReceiptTrash>( "ProductionReceiptTrashes" ); }
    }

    #endregion Kolekcje

    #region Logika

    /// <summary>
    /// Optional extension hooks; every call site null-checks it, so a receipt works without a
    /// script.
    /// </summary>
    public IReceiptScript Script { get; set; }

    /// <summary>
    /// Operations that no relation names as a predecessor, that is, the last steps of the routing;
    /// with no relations every operation is returned.
    /// </summary>
    public IEnumerable<ProductionReceiptOperation> EndingSequenceOperations
    {
      get
      {
        // The query is deferred and scans all relations for each operation every time it is
        // enumerated.
        var leavesOperations = from operation in ProductionReceiptOperations
                               where !ProductionReceiptRelations.Any( p => p.Predecesor == operation )
                               select operation;
        return leavesOperations;
      }
    }
    /// <summary>
    /// Operations that never appear as a relation's OperationLine, that is, those with no
    /// predecessor, which begin the routing.
    /// </summary>
    public IEnumerable<ProductionReceiptOperation> StartingSequenceOperations
    {
      get
      {
        var leavesOperations = from operation in ProductionReceiptOperations
                               where !ProductionReceiptRelations.Any( p => p.OperationLine == operation )
                               select operation;
        return leavesOperations;
      }
    }

    #endregion Logika

    #region Statystyki symulowanej produkcji

    /// <summary>
    /// Material value for the simulated batch; each BOM line's ItemValue is multiplied by
    /// QTYToMake, so 3 lines worth 2, 4 and 6 with QTYToMake 10 give 120.
    /// </summary>
    [DisplayName( "Suma wartości materiałów dla zadanej wielkosci partii" )]
    [PersistentAlias( "ProductionReceiptBOMs.Sum(ItemValue * Receipt.QTYToMake)" )]
    public decimal SummaryStock
    {
      get
      {
        // Any evaluation failure returns decimal.MaxValue as a sentinel rather than throwing;
        // SummaryTotal and the unit figures then inherit it.
        try { return Convert.ToDecimal( EvaluateAlias( "SummaryStock" ) ); }
        catch( Exception ) { return decimal.MaxValue; }
      }
    }
    /// <summary>
    /// Variable costs (FixedPrice 0) scale with QTYToMake, while SummaryCostsConst below adds fixed
    /// costs once, whatever the batch size.
    /// </summary>
    [DisplayName( "Suma wartości kosztów zmiennych dla zadanej wielkosci partii" )]
    public decimal SummaryCostsFlex
    {
      get
      {
        return Convert.ToDecimal( Evaluate( "ProductionReceiptCosts[FixedPrice=0].Sum(ItemValue * Receipt.QTYToMake)" ) );
      }
    }
    [DisplayName( "Suma wartości kosztów stałych dla zadanej wielkosci partii" )]
    public decimal SummaryCostsConst
    {
      get
      {
        return Convert.ToDecimal( Evaluate( "ProductionReceiptCosts[FixedPrice=1].Sum(ItemValue)" ) );
      }
    }
    [DisplayName( "Suma wartości operacji zmiennych dla zadanej wielkosci partii" )]
    public decimal SummaryOperationFlex
    {
      get
      {
        // Each variable operation adds run cost plus setup cost; with QTYToMake 10, UnitPrice 5,
        // UnitTime 0.2 and SetupTime 1 that gives 10*5*0.2 + 5*1 = 15.
        return Convert.ToDecimal( Evaluate( "ProductionReceiptOperations[FixedTime=0].Sum((Receipt.QTYToMake * UnitPrice * UnitTime) + UnitPrice * SetupTime)" ) );
      }
    }
    [DisplayName( "Suma wartości operacji stałych dla zadanej wielkosci partii" )]
    public decimal SummaryOperationConst
    {
      get
      {
        return Convert.ToDecimal( Evaluate( "ProductionReceiptOperations[FixedTime=1].Sum(ItemValue)" ) );
      }
    }
    [DisplayName( "Suma wartości operacji dla zadanej wielkosci partii" )]
    public decimal SummaryOperation
    {
      get
      {
        // The criteria string refers to the two properties above by name, so renaming either one
        // silently breaks this evaluation.
        return Convert.ToDecimal( Evaluate( "SummaryOperationFlex + SummaryOperationConst" ) );
      }
    }
    [DisplayName( "Suma kosztów produkcji dla zadanej wielkosci partii" )]
    public decimal SummaryTotal
    {
      get
      {
        // An overflow, for example from adding to a MaxValue sentinel, is caught here and also
        // reported as decimal.MaxValue.
        try { return SummaryStock + SummaryCostsFlex + SummaryCostsConst + SummaryOperation; }
        catch( Exception ) { return decimal.MaxValue; }
      }
    }
    [DisplayName( "Suma czasu w rbg dla zadanej wielkosci partii" )]
    public decimal OperationsTimeTotalHRS
    {
      get
      {
        // Setup hours are counted once per batch; with UnitTimeHRS 0.5, SetupTimeHRS 2 and
        // QTYToMake 10 one operation contributes 7 hours.
        return Convert.ToDecimal( Evaluate( "ProductionReceiptOperations.Sum(UnitTimeHRS * Receipt.QTYToMake + SetupTimeHRS)" ) );
      }
    }

    [DisplayName( "Czas jednostkowy dla zadanej wielkości partii" )]
    public decimal SimulatedUnitTimeHRS
    {
      get
      {
        // With QTYToMake of zero or less the figure is 0 instead of a division by zero; otherwise,
        // continuing the example above, 7 / 10 gives 0.7 hours per unit.
        if( QTYToMake > 0 )
          return Math.Round( OperationsTimeTotalHRS / QTYToMake, 5 );
        else
          return 0;
      }
    }
    [DisplayName( "Koszt jednostkowy dla zadanej wielkości partii" )]
    public decimal SimulatedUnitCost
    {
      get
      {
        // A total of 150 for QTYToMake 10 gives 15.00000 per unit.
        if( QTYToMake > 0 )
          return Math.Round( SummaryTotal / QTYToMake, 5 );
        else
          return 0;
      }
    }
    [DisplayName( "Symulowana cena sprzedaży" )]
    public decimal SimulatedSalePrice
    {
      get
      {
        // Both factors must be positive; SalePriceFactor 1.2 on a unit cost of 15 gives 18.00,
        // rounded to two decimals as a price.
        if( QTYToMake > 0 && SalePriceFactor > 0 )
          return Math.Round( SalePriceFactor * SimulatedUnitCost, 2 );
        else
          return 0;
      }
    }

    #endregion Statystyki symulowanej produkcji

    #region Metody

    /// <summary>
    /// Checks rules in a fixed order and stops at the first failure, leaving its Polish message in
    /// ValidationMessage; called from OnSaving, so a false result here aborts a commit with
    /// ValidationError.
    /// </summary>
    public bool Validate()
    {
      ValidationMessage = "";

      // The header rules that follow are an else-if chain, so only the first missing or invalid
      // header field is reported.
      if( String.IsNullOrEmpty( ReceiptCode ) )
      {
        ValidationMessage = "Brak kodu karty technologicznej!";
        return false;
      }
      else if( Session.Query<ProductionReceipt>().Any( x => x.ReceiptCode == this.ReceiptCode && x.ID != this.ID ) )
      {
        // The query excludes this receipt's own ID, so re-saving an existing receipt does not
        // clash with itself; a new receipt still has ID 0 here.
        ValidationMessage = "Wpisany 'Kod karty' już istnieje!";
        return false;
      }
      else if( ReceiptCode.Length > 50 )
      {
        // By this point ReceiptCode is known to be non-empty, so reading its Length cannot fail on
        // null.
        ValidationMessage = "Długość kodu karty nie może przekroczyć 50 znaków!";
        return false;
      }
      else if( String.IsNullOrEmpty( ReceiptName ) )
      {
        ValidationMessage = "Brak nazwy karty technologicznej!";
        return false;
      }
      else if( String.IsNullOrEmpty( UoM ) )
      {
        ValidationMessage = "Brak jednostki miary!";
        return false;
      }
      else if( DestSite == null )
      {
        ValidationMessage = "Brak magazynu docelowego!";
        return false;
      }
      else if( Item == null && ReceiptType == 0 )
      {
        // An item is mandatory only for ReceiptType 0; other types may have no product.
        ValidationMessage = "Brak pozycji towarowej!";
        return false;
      }
      else if( String.IsNullOrEmpty( WorkUnit ) )
      {
        ValidationMessage = "Brak jednostki miary czasochłonności!";
        return false;
      }
      else if( MaterialFlushMethod == MaterialFlushMethod.Auto && ProductionReceiptBOMs.Count > 99 )
      {
        // The limit of 99 BOM lines applies only to automatic material flushing; manual flushing
        // allows more.
        ValidationMessage = "Ilość pozycji magazynowych w trybie automatycznym nie może być większa niż 99!";
        return false;
      }

      // The BOM checks run only when lines exist; the duplicate test groups by ItemCode, and the
      // message lists each group through the anonymous type's ToString, for example "{ Kod = A1,
      // Ilosc = 2 }".
      if( ProductionReceiptBOMs.Count > 0 )
      {
        //Wyłapanie powtarzających się elementów w BOM
        var daty = ( from c in ProductionReceiptBOMs
                     group c by c.Item.ItemCode into g
                     where g.Count() > 1
                     select new { Kod = g.Key, Ilosc = g.Count() } ).ToList();

        if( daty.Count > 0 )
        {
          ValidationMessage = String.Format( "Powielone kody pozycji BOM:{0}{1}", Environment.NewLine, String.Join( Environment.NewLine, daty ) );
          return false;
        }

        // Wyłapanie sytuacji kiedy w elemencie BOM znajduje się Kod wyrobu.
        var ida = ( from c in ProductionReceiptBOMs
                    where c.Item == Item
                    group c by c.Item into g
                    select new { Kod = g.Key } ).ToList();

        // A BOM line whose Item is the receipt's own product would make the product a component of
        // itself, so it is rejected.
        if( ida.Count > 0 )
        {
          ValidationMessage = String.Format( "Kod produktu nie może być taki sam, jak kod w BOM:{0}", ida[0].Kod.ItemCode );
          return false;
        }

        // Sprawdź, czy każda pozycja BOM istnieje w bazie i jest aktywna.
        foreach( ProductionReceiptBOM bomline in ProductionReceiptBOMs )
        {
          // For each line the query finds lines with the same Item whose Item is Active; an empty
          // result therefore means the item is inactive, and the first such line is reported.
          var idb = ( from c in ProductionReceiptBOMs
                      where c.Item == bomline.Item && c.Item.Active
                      group c by c.Item into g
                      select new { Kod = g.Key } ).ToList();

          if( idb.Count <= 0 )
          {
            ValidationMessage = string.Format( "Niezgodność kodu pozycji BOM z kartoteką w module Handel: {0}\nProdukt nie istnieje w bazie lub jest nieaktywny.", bomline.Item.ItemCode );
            return false;
          }
        }
      }

      // Duplicate OperationSequence values are rejected here, before the graph is built, because
      // the dictionary below uses them as keys and Add would throw on a repeat.
      if( ProductionReceiptOperations.Count > 0 )
      {
        //Wyłapanie powtarzających się elementów w marszrucie
        var daty = ( from c in this.ProductionReceiptOperations
                     group c by c.OperationSequence into g
                     where g.Count() > 1
                     select new { Kod = g.Key, Ilosc = g.Count() } ).ToList();

        if( daty.Count > 0 )
        {
          ValidationMessage = String.Format( "Powielone numery pozycji marszruty:{0}{1}", Environment.NewLine, String.Join( Environment.NewLine, daty ) );
          return false;
        }
      }

      // Relation checks and cycle detection run only when schedule licensing is registered;
      // without it, relations are not examined at all.
      bool scheduleRegistered = Licence.IsScheduleRegistered;

      if( scheduleRegistered )
      {
        // Sprawdzenie relacji między operacjami
        foreach( ProductionReceiptRelation rr in this.ProductionReceiptRelations )
        {
          // The first relation that fails its own Validate supplies the message.
          if( !rr.Validate() )
          {
            ValidationMessage = rr.ValidationMessage;
            return false;
          }
        }

        // One GNode per operation, keyed by its sequence number.
        Dictionary<int, GNode> operationsDict = new Dictionary<int, GNode>();
        foreach( ProductionReceiptOperation operation in ProductionReceiptOperations )
        {
          operationsDict.Add( operation.OperationSequence, new GNode( operation.OperationSequence ) );
        }

        foreach( ProductionReceiptRelation relation in ProductionReceiptRelations )
        {
          // Relations whose operations are missing from the dictionary are skipped, so they add no
          // edges.
          if( operationsDict.ContainsKey( relation.OperationLine.OperationSequence ) &&
              operationsDict.ContainsKey( relation.Predecesor.OperationSequence ) )
          {
            // Each relation adds the edge in both directions: backwards for the sort and forwards
            // for the cycle search.
            operationsDict[relation.OperationLine.OperationSequence].Predecessors.Add( relation.Predecesor.OperationSequence );
            operationsDict[relation.Predecesor.OperationSequence].Nexts.Add( relation.OperationLine.OperationSequence );
            operationsDict[relation.Predecesor.OperationSequence].IsPredecesor = true;
          }
        }

        // Afterwards every node reached backwards from an end operation has a nonzero Value, with
        // predecessors numbered below their successors.
        this.DoTopologicalSorting( ref operationsDict );

        // A node still valued 0 was never reached from any end operation; following its Nexts must
        // then run into a cycle, since otherwise it would end at a node with no successor.
        GNode cycleGNode = operationsDict.Values.Where( n => n.Value == 0 ).FirstOrDefault();
        if( cycleGNode != null )
        {
          List<int> sPath = new List<int>();
          var nextsDictionary = new Dictionary<int, List<int>>();

          foreach( int keyGNode in operationsDict.Keys )
          {
            // SearchCycle removes entries from these lists as it works, so it receives copies and
            // the GNode edges stay unchanged.
            nextsDictionary.Add( keyGNode, new List<int>( operationsDict[keyGNode].Nexts ) );
          }

          // The search starts from the unreached node and follows successors until a node repeats.
          sPath.Add( cycleGNode.OperationSequence );
          ValidationMessage = string.Format( "Wykryto cykliczne powiązanie operacji: {0}.", SearchCycle( sPath, nextsDictionary ) );

          return false;
        }

        // A cycle reachable from an end operation does get numbered, but one of its relations then
        // has a predecessor numbered above its successor; that relation is the starting point for
        // the description.
        foreach( ProductionReceiptRelation relation in ProductionReceiptRelations )
        {
          if( operationsDict[relation.Predecesor.OperationSequence].Value > operationsDict[relation.OperationLine.OperationSequence].Value )
          {
            List<int> sPath = new List<int>();
            var nextsDictionary = new Dictionary<int, List<int>>();

            foreach( int keyGNode in operationsDict.Keys )
            {
              nextsDictionary.Add( keyGNode, new List<int>( operationsDict[keyGNode].Nexts ) );
            }

            // The predecessor and successor are pushed in edge order so that the search continues
            // forward from the successor.
            sPath.Add( relation.Predecesor.OperationSequence );
            sPath.Add( relation.OperationLine.OperationSequence );
            ValidationMessage = string.Format( "Wykryto cykliczne powiązanie operacji: {0}.", SearchCycle( sPath, nextsDictionary ) );

            return false;
          }
        }
      }

      /////////////////////Walidacja odpadów
      if( ProductionReceiptTrashes.Count > 0 )
      {

        //Wyłapanie powtarzających się elementów w odpadach
        var daty = ( from c in this.ProductionReceiptTrashes
                     group c by c.Item into g
                     where g.Count() > 1
                     select new { Kod = g.Key, Ilosc = g.Count() } ).ToList();

        // The trash checks mirror the BOM checks, but duplicates are grouped by the Item object
        // instead of by ItemCode.
        if( daty.Count > 0 )
        {
          ValidationMessage = String.Format( "Powielone kody pozycji odpadu:{0}{1}", Environment.NewLine, String.Join( Environment.NewLine, daty ) );
          return false;
        }

        // Wyłapanie sytuacji kiedy w elemencie ODPADU znajduje się Kod produkcyjny.
        var ida = ( from c in ProductionReceiptTrashes
                    where c.Item == Item
                    group c by c.Item into g
                    select new { Kod = g.Key } ).ToList();

        if( ida.Count > 0 )
        {
          ValidationMessage = String.Format( "Kod produktu nie może być taki sam, jak kod w odpadach:{0}", ida[0].Kod.ItemCode );
          return false;
        }

        // Sprawdź, czy każda pozycja ODPADU istnieje w bazie.
        foreach( ProductionReceiptTrash trashline in ProductionReceiptTrashes )
        {
          // Unlike the BOM check, each trash item is looked up again by its code through
          // Inventory; no match is reported as a mismatch with the inventory records.
          if( Inventory.GetItemByCode( Session, trashline.Item.ItemCode ) == null )
          {
            ValidationMessage = string.Format( "Niezgodność kodu odpadu z kartoteką w module Handel: {0}", trashline.Item.ItemCode );
            return false;
          }
        }
      }

      // On cancel the method returns false without writing ValidationMessage, so it stays empty
      // unless the handler set it through the sender.
      if( OnCustomDocValidate != null )
      {
        CancelEventArgs customEvents = new CancelEventArgs();
        OnCustomDocValidate( this, customEvents );

        if( customEvents.Cancel )
          return false;
      }

      // Items that reserve delivery numbers for orders and use lot numbers require a positive
      // LotSize.
      if( this.Item != null && this.Item.ReservationOfOrderDeliveryNumber && this.Item.EnableLotNumbers && this.LotSize <= 0 )
      {
        ValidationMessage = "Korzystasz z rezerwacji numerów dostaw pod zlecenie dla wybranego produktu." + Environment.NewLine +"Wielkość partii powinna zostać uzupełniona.";
        return false;
      }

      // Reached only after every rule passes; this is the only place IsDirty is cleared.
      IsDirty = false;
      return true;
    }

    /// <summary>
    /// Depth-first walk that starts at the end operations and moves backwards through predecessors,
    /// giving each node a post-order number in Value, so that every predecessor is numbered before
    /// the operation it precedes.
    /// </summary>
    private void DoTopologicalSorting( ref Dictionary<int, GNode> operationsDict )
    {
      // End operations are the nodes no relation names as a predecessor; in a graph where every
      // node lies on a cycle this list is empty and nothing is numbered.
      List<GNode> leafs = operationsDict.Values.Where( n => !n.IsPredecesor ).ToList();
      int bigValue = 1;
      Stack<int> path = new Stack<int>();

      foreach( GNode gnode in leafs )
      {
        path.Push( gnode.OperationSequence );
        // The start value 1 only marks a leaf as visited; its final number is set when it is
        // popped.
        gnode.Value = 1;
      }

      while( path.Count > 0 )
      {
        GNode gnode = operationsDict[path.Peek()];
        bool flag = true;

        // Only the first unvisited predecessor is descended into; the node stays on the stack and
        // is examined again after that branch finishes.
        foreach( int operSequence in gnode.Predecessors )
        {
          if( operationsDict[operSequence].Value == 0 )
          {
            // A temporary nonzero mark stops the node from being pushed twice, which also means a
            // predecessor already on the stack is treated as finished and ends up numbered above
            // its successor.
            operationsDict[operSequence].Value = bigValue;
            path.Push( operSequence );
            flag = false;
            break;
          }
        }

        // All predecessors are numbered, so this node gets the next number; for A before B with B
        // an end operation, A gets 1 and B gets 2.
        if( flag )
        {
          gnode.Value = bigValue;
          bigValue++;
          path.Pop();
        }
      }
    }
    /// <summary>
    /// Depth-first search along successor lists from the given start path until a node already on
    /// the stack appears again, then returns the cycle as comma-separated sequence numbers; the
    /// start must lead into a cycle, because the final Pop expects the loop to have stopped on a
    /// repeated node.
    /// </summary>
    private string SearchCycle( List<int> startPath, Dictionary<int, List<int>> dictNexts )
    {
      Stack<int> pathCollection = new Stack<int>();
      // Records every node ever visited, including the start path, so that finished branches are
      // not entered again.
      List<int> sPathCollection = new List<int>( startPath );

      foreach( int _GNodes in sPathCollection )
      {
        pathCollection.Push( _GNodes );
      }

      while( pathCollection.Count > 0 )
      {
        int _GNode = pathCollection.Peek();
        List<int> list = dictNexts[_GNode];

        // Drops successors that were fully explored and are no longer on the stack; a successor
        // still on the stack is kept because it closes the cycle.
        while( list.Count > 0 && !pathCollection.Contains( list[0] ) && sPathCollection.Contains( list[0] ) )
        {
          list.RemoveAt( 0 );
        }

        // No usable successors remain, so this node is a dead end and is backtracked.
        if( list.Count == 0 )
        {
          pathCollection.Pop();
        }
        else
        {
          if( pathCollection.Contains( list[0] ) )
          {
            // The repeated node is pushed once more, so the top of the stack and its earlier copy
            // bound the cycle.
            pathCollection.Push( list[0] );
            break;
          }
          else
          {
            // The successor stays in the current node's list until the node is revisited, where
            // the filter above removes it as visited.
            pathCollection.Push( list[0] );
            sPathCollection.Add( list[0] );
          }
        }
      }

      // For relations 1 before 2, 2 before 3 and 3 before 1, the stack ends as 1,2,3,1 and the
      // text is built from the top down as "1,3,2,1", that is, against the direction of the
      // relations.
      int tPath = pathCollection.Pop();
      System.Text.StringBuilder strCycle = new System.Text.StringBuilder();

      strCycle.Append( tPath );
      do
      {
        strCycle.Append( string.Format( ",{0}", pathCollection.Peek() ) );
      }
      while( pathCollection.Pop() != tPath );

      return strCycle.ToString();
    }

    /// <summary>
    /// Cancels the receipt and commits at once; OnSaving skips Validate for canceled receipts, so
    /// voiding succeeds even for a receipt that would fail validation.
    /// </summary>
    public bool DoVoid()
    {
      Status = ReceiptStatus.Canceled;

      // If the product points to this receipt as its default, that link is cleared so a canceled
      // receipt is no longer offered as the default.
      if( this.Item.DefaultReceipt == this.ID )
      {
        this.Item.DefaultReceipt = null;
      }

      this.Session.CommitChanges();

      // The script is told of the status change only after the commit has succeeded.
      IReceiptScript script = Script;
      if( script != null )
        script.StatusChanged( ReceiptStatus.Canceled );

      return true;
    }

    /// <summary>
    /// Checks that the card has content; forceOperCheck demands operations regardless of licensing,
    /// and otherwise the rule depends on whether scheduling is both licensed and enabled.
    /// </summary>
    public bool CheckPositions( bool forceOperCheck = false )
    {
      if( forceOperCheck && ProductionReceiptOperations.Count == 0 )
      {
        ValidationMessage = "Karta nie zawiera pozycji marszruty!";
        return false;
      }

      // With scheduling active, operations are mandatory; without it, either BOM lines or
      // operations are enough.
      if( Licence.IsScheduleRegistered && Globals.BISession.Parameters.ScheduleSettings.EnableSchedule )
      {
        if( ProductionReceiptOperations.Count == 0 )
        {
          ValidationMessage = "Karta nie zawiera pozycji marszruty!";
          return false;
        }
      }
      else
      {
        if( ProductionReceiptBOMs.Count == 0 && ProductionReceiptOperations.Count == 0 )
        {
          ValidationMessage = "Karta nie zawiera pozycji marszruty oraz BOM!";
          return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Approval runs the status, content and line checks first; the commit then triggers OnSaving,
    /// so the full Validate can still throw ValidationError after Status has already been set in
    /// memory.
    /// </summary>
    public bool Approve()
    {
      // The else-if chain means CheckPositions runs without forcing the operations check, and
      // ValidatePositions runs only if CheckPositions passes.
      if( Status == ReceiptStatus.Canceled )
      {
        ValidationMessage = "Nie można zatwierdzić anulowanej karty!";
        return false;
      }
      else if( !this.CheckPositions() )
        return false;

      else if( !ValidatePositions() )
        return false;

      else
      {
        Status = ReceiptStatus.Aproved;
        this.Session.CommitChanges();

        Script?.StatusChanged( ReceiptStatus.Aproved );

        return true;
      }
    }
    /// <summary>
    /// Returns an approved receipt to Working; the commit again runs Validate through OnSaving and
    /// can throw.
    /// </summary>
    public bool ChangeStatusToWorking()
    {
      if( Status == ReceiptStatus.Canceled )
      {
        ValidationMessage = "Nie można zmienić statusu anulowanej karty!";
        return false;
      }
      else
      {
        Status = ReceiptStatus.Working;
        this.Session.CommitChanges();

        Script?.StatusChanged( ReceiptStatus.Working );

        return true;
      }
    }

    /// <summary>
    /// Runs each BOM line's and then each operation's own Validate and copies the first failing
    /// child's message.
    /// </summary>
    public bool ValidatePositions()
    {
      foreach( ProductionReceiptBOM bom in ProductionReceiptBOMs )
      {
        if( !bom.Validate() )
        {
          this.ValidationMessage = bom.ValidationMessage;
          return false;
        }
      }
      foreach( ProductionReceiptOperation oper in ProductionReceiptOperations )
      {
        if( !oper.Validate() )
        {
          this.ValidationMessage = oper.ValidationMessage;
          return false;
        }
      }

      return true;
    }
    /// <summary>
    /// Overwrites BOM prices with the delivery price read through Inventory by the item's HMID; a
    /// price of zero or less leaves the existing ItemPrice unchanged.
    /// </summary>
    public void RefreshStockPrices()
    {
      foreach( ProductionReceiptBOM _bom in ProductionReceiptBOMs )
      {
        decimal _price = Inventory.GetDeliveryPrice( this.Session, _bom.Item.HMID );
        if( _price > 0 )
        {
          _bom.ItemPrice = _price;
        }
      }

      // The script receives a snapshot list, not the live collection.
      Script?.RefreshPrices( ProductionReceiptBOMs.ToList<ProductionReceiptBOM>() );

    }

    /// <summary>
    /// Links the additional-field definition with the given key to a new row in this receipt's
    /// aggregated collection and returns that row; the new row is not committed here.
    /// </summary>
    public ProductionReceiptAdditionalFields AddAdditionalField( int idAdditionalField )
    {
      ProductionAdditionalFields pfAdditional = ( ProductionAdditionalFields )this.Session.GetObjectByKey( typeof( ProductionAdditionalFields ), idAdditionalField );
      ProductionReceiptAdditionalFields pfAdditionalFields = new ProductionReceiptAdditionalFields( this.Session ) { AdditionalFieldsID = pfAdditional };
      this.ProductionReceiptAdditionalFieldsCollection.Add( pfAdditionalFields );

      return pfAdditionalFields;
    }

    /// <summary>
    /// On update, stamps the modifying user and date and increments Revision once per save; a new
    /// object keeps Revision at its initial value.
    /// </summary>
    protected override void OnSaving()
    {
      base.OnSaving();

      if( !this.Session.IsNewObject( this ) )
      {
        ModifiedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;
        ModifiedDate = DateTime.Now;
        Revision = Revision + 1;
      }

      // Deleted and canceled receipts skip validation, which lets DoVoid and deletes commit
      // invalid data.
      if( !IsDeleted && Status != ReceiptStatus.Canceled )
      {
        if( !OverrideValidation && !Validate() )
        {
          // Throwing here aborts the save; the reason stays in ValidationMessage.
          throw new ValidationError( ValidationMessage );
        }
      }
    }

    /// <summary>
    /// Publishes the saved object to event subscribers, then drops any buffered BOM lines that were
    /// never flushed into the collection.
    /// </summary>
    protected override void OnSaved()
    {
      base.OnSaved();

      EventAgregator.GetEvent<ObjectSavedEvent<ProductionReceipt>>().Publish( new ObjectSavedEvent<ProductionReceipt>() { SavedObject = this } );

      listBomItem.Clear();
    }

    /// <summary>
    /// Batched form for bulk imports: lines collect in listBomItem and are moved into
    /// ProductionReceiptBOMs in chunks, so the collection is not modified on every single call.
    /// </summary>
    public void AddMaterial( ProductionInventoryItem item, decimal qty, int idx, int idxCount )
    {
      ProductionReceiptBOM newBOM = new ProductionReceiptBOM( Session );

      newBOM.Item = item;
      newBOM.ItemUoM = item.UoM;
      newBOM.ItemPrice = item.Price;
      newBOM.ItemQTY = qty;
      // LP counts both the lines already in the collection and those still buffered, so numbering
      // stays continuous across flushes.
      newBOM.LP = this.ProductionReceiptBOMs.Count() + this.listBomItem.Count() + 1;

      this.listBomItem.Add( newBOM );

      Script?.BomItemAdded( newBOM );

      // The flush happens at each multiple of 100 and at the last call; with idxCount 250 and idx
      // running from 1 to 250, flushes occur at 100, 200 and 250. The caller must pass idx equal
      // to idxCount on the last call, or the tail stays buffered.
      if( idx % 100 == 0 || idx == idxCount )
      {
        this.ProductionReceiptBOMs.AddRange( this.listBomItem );
        this.listBomItem.Clear();
      }
    }
    /// <summary>
    /// Interactive form: an inactive item only produces a warning dialog and adds nothing, so this
    /// overload needs a UI thread.
    /// </summary>
    public void AddMaterial( ProductionInventoryItem item, decimal qty )
    {
      if( !item.Active )
      {
        XtraMessageBox.Show( "Towar nieaktywny!", "Uwaga", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        return;
      }

      ProductionReceiptBOM newBOM = new ProductionReceiptBOM( Session );

      newBOM.Item = item;
      newBOM.ItemUoM = item.UoM;
      newBOM.ItemPrice = item.Price;
      newBOM.ItemQTY = qty;
      // LP is the next number after the current count; with 3 lines the new one gets 4.
      newBOM.LP = ProductionReceiptBOMs.Count + 1;

      ProductionReceiptBOMs.Add( newBOM );

      Script?.BomItemAdded( newBOM );
    }
    /// <summary>
    /// Adds one unit of the item through the interactive overload, including its check that the
    /// item is active.
    /// </summary>
    public void AddMaterial( ProductionInventoryItem item )
    {
      this.AddMaterial( item, 1 );
    }

    /// <summary>
    /// Unlike AddMaterial, an inactive item throws ValidationError instead of showing a dialog.
    /// </summary>
    public void AddTrash( ProductionInventoryItem item )
    {
      if( !item.Active )
        throw new ValidationError( "Towar nieaktywny!" );

      ProductionReceiptTrash pfTrash = new ProductionReceiptTrash( Session );

      pfTrash.Item = item;
      pfTrash.ItemUoM = item.UoM;
      pfTrash.ItemPrice = item.Price;
      pfTrash.ItemQTY = 1;
      pfTrash.LP = ProductionReceiptTrashes.Count + 1;

      ProductionReceiptTrashes.Add( pfTrash );

      Script?.TrashAdded( pfTrash );
    }

    
    /// <summary>
    /// Creates a production order for the given quantity through Receipt.MakeFromReceipt using this
    /// receipt's ID; it returns null when no order results, and the script is notified only when
    /// one does.
    /// </summary>
    public ProductionOrder GenerateOrder( decimal qty )
    {
      ProductionOrder po = null;

      // Zero or negative quantities throw a plain Exception before any order is attempted.
      if( qty <= 0 )
        throw new Exception( "Ilość do wyprodukowania musi być większa od zera!" );

      po = Receipt.MakeFromReceipt( this.ID, qty );

      if( po != null )
      {
        Script?.OrderCreated( po );
        return po;
      }

      return null;
    }
    

    #endregion Metody


  }
}
