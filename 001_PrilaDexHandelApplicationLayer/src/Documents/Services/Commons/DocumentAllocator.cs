/*
 * Maps a document's data XPath to one of five document kinds (sale, inventory, foreign order,
 * purchase, offer) and performs the matching typed operation for that kind. Every public member
 * first classifies its XPath with GetDocumentType, then calls the metadata factory, a collection
 * wrapper or a position helper with the concrete document or position type. Unrecognised paths
 * give null, 0 or no action rather than an exception. Adding a kind therefore means extending the
 * enum, the root prefixes, GetDocumentType and every switch together.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
  public class DocumentAllocator : IDocumentAllocator
  {
    /// <summary>
    /// Internal classification used by every switch below; Unknown is the fallback for empty or
    /// unmatched paths.
    /// </summary>
    private enum DocumentType
    {
      Sale,
      Inventory,
      ForeignOrder,
      Purchase,
      Unknown,
      Offer
    }
    private readonly IMetadataDTOFactory metadataDTOFactory;
    /// <summary>
    /// XPath prefixes built once from the root element names; GetDocumentType tests them with
    /// StartsWith, so any path below one of these roots counts as that kind.
    /// </summary>
    private static readonly string SaleDocumentRoot = XPathExtensions.JoinWithRoot("SaleDocument");
    private static readonly string InventoryDocumentRoot = XPathExtensions.JoinWithRoot("InventoryDocument");
    private static readonly string ForeignOrderDocumentRoot = XPathExtensions.JoinWithRoot("ForeignOrderDocument");
    private static readonly string PurchaseDocumentRoot = XPathExtensions.JoinWithRoot("PurchaseDocument");
    private static readonly string OfferDocumentRoot = XPathExtensions.JoinWithRoot("OfferDocument");

    public DocumentAllocator(IMetadataDTOFactory metadataDTOFactory)
    {
      this.metadataDTOFactory = metadataDTOFactory;
    }

    /// <summary>
    /// Builds the concrete document for the kind named by DataXPath, passing true to the factory in
    /// every case. It returns null for null args or an unknown path. It also returns null when T
    /// does not fit the built type, because of the "as" cast.
    /// </summary>
    public T Create<T>(ExecuteOperationArgs operationArgs) where T : BaseDocument
    {
      if (operationArgs != null)
      {
        switch (GetDocumentType(operationArgs.DataXPath))
        {
          case DocumentType.Sale:
            return metadataDTOFactory.Create<SaleDocument>(operationArgs, true) as T;
          case DocumentType.Inventory:
            return metadataDTOFactory.Create<InventoryDocument>(operationArgs, true) as T;
          case DocumentType.ForeignOrder:
            return metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, true) as T;
          case DocumentType.Purchase:
            return metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true) as T;
          case DocumentType.Offer:
            return metadataDTOFactory.Create<OfferDocument>(operationArgs, true) as T;
        }
      }
      return null;
    }

    /// <summary>
    /// Same dispatch as the overload above, for UI operation arguments.
    /// </summary>
    public T Create<T>(ExecuteUIOperationArgs operationArgs) where T : BaseDocument
    {
      if (operationArgs != null)
      {
        switch (GetDocumentType(operationArgs.DataXPath))
        {
          case DocumentType.Sale:
            return metadataDTOFactory.Create<SaleDocument>(operationArgs, true) as T;
          case DocumentType.Inventory:
            return metadataDTOFactory.Create<InventoryDocument>(operationArgs, true) as T;
          case DocumentType.ForeignOrder:
            return metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, true) as T;
          case DocumentType.Purchase:
            return metadataDTOFactory.Create<PurchaseDocument>(operationArgs, true) as T;
          case DocumentType.Offer:
            return metadataDTOFactory.Create<OfferDocument>(operationArgs, true) as T;
        }
      }
      return null;
    }

    /// <summary>
    /// Clones a document using the concrete type picked from the source's own XPath. A source with
    /// an unrecognised XPath yields null instead of a copy.
    /// </summary>
    public T Clone<T>(T source) where T : BaseDocument
    {
      switch (GetDocumentType(source.XPath))
      {
        case DocumentType.Sale:
          return metadataDTOFactory.Clone<SaleDocument>(source) as T;
        case DocumentType.Inventory:
          return metadataDTOFactory.Clone<InventoryDocument>(source) as T;
        case DocumentType.ForeignOrder:
          return metadataDTOFactory.Clone<ForeignOrderDocument>(source) as T;
        case DocumentType.Purchase:
          return metadataDTOFactory.Clone<PurchaseDocument>(source) as T;
        case DocumentType.Offer:
          return metadataDTOFactory.Clone<OfferDocument>(source) as T;
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns the root element name for the path's kind, matching the names used to build the root
    /// prefixes; null when the kind is unknown.
    /// </summary>
    public string GetDocumentDataName(string dataXPath)
    {
      switch (GetDocumentType(dataXPath))
      {
        case DocumentType.Sale:
          return "SaleDocument";
        case DocumentType.Inventory:
          return "InventoryDocument";
        case DocumentType.ForeignOrder:
          return "ForeignOrderDocument";
        case DocumentType.Purchase:
          return "PurchaseDocument";
        case DocumentType.Offer:
          return "OfferDocument";
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns a fixed table id per document kind. 0 means the path matched no known root.
    /// </summary>
    public ushort GetTableIdByDataXPath(string dataXPath)
    {
      switch (GetDocumentType(dataXPath))
      {
        case DocumentType.Sale:
          return 16;
        case DocumentType.Inventory:
          return 33;
        case DocumentType.ForeignOrder:
          return 45;
        case DocumentType.Purchase:
          return 34;
        case DocumentType.Offer:
          return 667;
        default:
          return 0;
      }
    }

    /// <summary>
    /// Reads the position row at fieldXPath from the collection, typed as the position class of the
    /// document kind given by dataXPath; null for unknown kinds or a mismatched T.
    /// </summary>
    public T GetDocumentPositionByPath<T>(ICollectionTypeWrapper collection, string fieldXPath, string dataXPath) where T : BasePosition
    {
      switch (GetDocumentType(dataXPath))
      {
        case DocumentType.Sale:
          return collection.GetRowByPath<SalePosition>(fieldXPath) as T;
        case DocumentType.Inventory:
          return collection.GetRowByPath<InventoryPosition>(fieldXPath) as T;
        case DocumentType.ForeignOrder:
          return collection.GetRowByPath<ForeignOrderPosition>(fieldXPath) as T;
        case DocumentType.Purchase:
          return collection.GetRowByPath<PurchasePosition>(fieldXPath) as T;
        case DocumentType.Offer:
          return collection.GetRowByPath<OfferPosition>(fieldXPath) as T;
        default:
          return null;
      }
    }

    /// <summary>
    /// Subtracts one from the element index that fieldXPath gives for the collection's element
    /// name, so an index of 3 becomes 2.
    /// </summary>
    public int GetDocumentPositionIndex(ICollectionTypeWrapper collection, string fieldXPath)
    {
      return fieldXPath.GetElementIndex(collection.collectionElementName) - 1;
    }

    /// <summary>
    /// Loads the document's positions as the kind-specific light type, using that type's own
    /// property list, and then casts each one to T. The casting happens only when the sequence is
    /// enumerated, so a T the items cannot convert to fails late. Returns null for an unknown kind.
    /// </summary>
    public IEnumerable<T> GetDocumentPositionsLight<T>(BaseDocument document) where T : BasePositionLight
    {
      switch (GetDocumentType(document.XPath))
      {
        case DocumentType.Sale:
          return document.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Cast<T>();
        case DocumentType.Inventory:
          return document.DocumentPositions.GetItems<InventoryPositionLight>(InventoryPositionLight.Props).Cast<T>();
        case DocumentType.ForeignOrder:
          return document.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props).Cast<T>();
        case DocumentType.Purchase:
          return document.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props).Cast<T>();
        case DocumentType.Offer:
          return document.DocumentPositions.GetItems<OfferPositionLight>(OfferPositionLight.Props).Cast<T>();
        default:
          return null;
      }
    }

    /// <summary>
    /// Appends a light position using the light and full position types of the document's kind. The
    /// position is cast with "as", so one of another kind reaches AddItem as null. For an unknown
    /// kind the method does nothing.
    /// </summary>
    public void AddPositionLight(BaseDocument document, BasePositionLight basePosition)
    {
      switch (GetDocumentType(document.XPath))
      {
        case DocumentType.Sale:
          document.DocumentPositions.AddItem<SalePositionLight, SalePosition>(basePosition as SalePositionLight, SalePositionLight.Props);
          break;
        case DocumentType.Inventory:
          document.DocumentPositions.AddItem<InventoryPositionLight, InventoryPosition>(basePosition as InventoryPositionLight, InventoryPositionLight.Props);
          break;
        case DocumentType.ForeignOrder:
          document.DocumentPositions.AddItem<ForeignOrderPositionLight, ForeignOrderPosition>(basePosition as ForeignOrderPositionLight, ForeignOrderPositionLight.Props);
          break;
        case DocumentType.Purchase:
          document.DocumentPositions.AddItem<PurchasePositionLight, PurchasePosition>(basePosition as PurchasePositionLight, PurchasePositionLight.Props);
          break;
        case DocumentType.Offer:
          document.DocumentPositions.AddItem<OfferPositionLight, OfferPosition>(basePosition as OfferPositionLight, OfferPositionLight.Props);
          break;
      }
    }

    /// <summary>
    /// Unlike the other members, this chooses the type from the runtime class of the position, not
    /// from an XPath. It checks the five light classes in turn and returns null when none matches.
    /// </summary>
    public T GetXSourceRow<T>(BasePositionLight position) where T : BasePosition
    {
      if (position is SalePositionLight)
      {
        return position.GetXSourceRow<SalePosition>() as T;
      }
      if (position is ForeignOrderPositionLight)
      {
        return position.GetXSourceRow<ForeignOrderPosition>() as T;
      }
      if (position is InventoryPositionLight)
      {
        return position.GetXSourceRow<InventoryPosition>() as T;
      }
      if (position is PurchasePositionLight)
      {
        return position.GetXSourceRow<PurchasePosition>() as T;
      }
      if (position is OfferPositionLight)
      {
        return position.GetXSourceRow<OfferPosition>() as T;
      }
      return null;
    }

    /// <summary>
    /// Classifies by prefix, testing the roots in a fixed order and returning the first that
    /// matches. Null or empty paths are Unknown without any comparison.
    /// </summary>
    private DocumentType GetDocumentType(string dataXPath)
    {
      if (string.IsNullOrEmpty(dataXPath))
      {
        return DocumentType.Unknown;
      }
      if (dataXPath.StartsWith(SaleDocumentRoot))
      {
        return DocumentType.Sale;
      }
      if (dataXPath.StartsWith(InventoryDocumentRoot))
      {
        return DocumentType.Inventory;
      }
      if (dataXPath.StartsWith(ForeignOrderDocumentRoot))
      {
        return DocumentType.ForeignOrder;
      }
      if (dataXPath.StartsWith(PurchaseDocumentRoot))
      {
        return DocumentType.Purchase;
      }
      if (dataXPath.StartsWith(OfferDocumentRoot))
      {
        return DocumentType.Offer;
      }
      return DocumentType.Unknown;
    }
  }
}
