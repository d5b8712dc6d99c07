/*
 * Reads and writes product records through a new trade database context per call, most opened
 * through the injected factory and a few constructed directly. GetProduct loads a product with its
 * VAT rate, prices and, for sets, its elements. GetProductSetElements builds on it by recursively
 * flattening nested sets into leaf elements, scaling counts by the set multiplier and by each
 * product's default unit conversion factor, then summing per element. Save either updates an
 * existing product, after checking whether its stored type may change, and syncs a set's element
 * rows with the incoming ones, or inserts a new product, rebuilding a set through the product
 * fabric. The other methods are thin queries for lists, prices, units and edit permissions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.ObjectMapping;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using PrilaDex.Handel.BusinessLayer.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using Unity;
using ProductElement = PrilaDex.Handel.BusinessLayer.Entities.Products.ProductElement;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Serves both the product repository and navigator contracts from one implementation, so both
    /// see the same loading rules for sets and VAT data.
    /// </summary>
    public class ProductRepository : IProductRepository, IProductsNavigator
    {
        #region Fields

        /// <summary>
        /// Used only when inserting a product set, to build the new set instance from the incoming
        /// set's flat view.
        /// </summary>
        private readonly Handel.BusinessLayer.Fabrics.IProductFabric productFabric;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IDispatcherWrapper dispatcherWrapper;
        private readonly IBasUpdateSubscription basUpdate;

        /// <summary>
        /// Filled by Unity property injection after construction; GetProduct needs it to attach the
        /// VAT rate to VAT-bearing products.
        /// </summary>
        [Dependency]
        public IVatRatesRepository VatRatesRepository { get; set; }
        #endregion

        #region Constructor & Basic

        public ProductRepository(Handel.BusinessLayer.Fabrics.IProductFabric productFabric, IBasUpdateSubscription basUpdate, ITradeDbContextFactory tradeDbContextFactory, IDispatcherWrapper dispatcherWrapper)
        {
            this.productFabric = productFabric;
            this.basUpdate = basUpdate;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.dispatcherWrapper = dispatcherWrapper;
        }

        #endregion
        #region IProductRepository, IProductsNavigator Implementation

        /// <summary>
        /// Returns every row of ProductShortInfos; ToList runs the query before the using block
        /// disposes the context.
        /// </summary>
        public List<ProductShortInfo> GetProductsShortInfoList()
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                return tradeDbContext.ProductShortInfos.Select(ps => ps).ToList();
            }
        }

        /// <summary>
        /// Example: root A holds 2 × B (a set without price) and 1 × X, and B holds 3 × Y;
        /// flattening gives X = 1 and Y = 3 × 2 = 6, a setMultiplier of 5 makes them 5 and 30, and
        /// a conversion factor of 10 on Y then gives 3.
        /// </summary>
        public IEnumerable<ProductElement> GetProductSetElements(int productSetId, bool decomposeProductSetWithPrice, double setMultiplier)
        {
            // The delegate is handed to OperationContext.Resolve under a key made of the method
            // name plus all three arguments.
            return OperationContext.Resolve(nameof(ProductRepository) + "." + nameof(GetProductSetElements), productSetId, decomposeProductSetWithPrice, setMultiplier,
                () =>
                {
                    var productElements = new List<ProductElement>();
                    // A fresh multiplier dictionary per call keeps nested-set factors from one
                    // request out of another.
                    ReplaceProductSetWithProducts(productSetId, productElements, decomposeProductSetWithPrice,new Dictionary<int, double>());

                    // Each item is a distinct object created during flattening, so the parallel
                    // in-place updates touch separate instances.
                    Parallel.ForEach(productElements, item => item.Count *= setMultiplier);
                    productElements = MultiplyWithDefaultUoMConversionFactor(productElements);

                    // Grouping merges a leaf reached through several subsets into one entry whose
                    // count is the sum; the unit comes from the first entry in the group. This is
                    // a deferred in-memory query, evaluated when the caller enumerates it.
                    return productElements
                        .GroupBy(y => y.ElementId)
                        .Select(y => new ProductElement
                        {
                            ElementId = y.Key,
                            UnitOfMeasurment = y.Select(x => x.UnitOfMeasurment).FirstOrDefault(),
                            Count = y.Sum(z => z.Count)
                        });
                });
        }

        /// <summary>
        /// Divides each count by the product's DefaultUoMConversionFactor and sets its unit to
        /// DefaultUoM, e.g. count 30 with factor 10 becomes 3.
        /// </summary>
        private List<ProductElement> MultiplyWithDefaultUoMConversionFactor(List<ProductElement> productElements)
        {

            List<ProductElement> res = new List<ProductElement>();

            using (TradeDbContext tradeDbContext = new TradeDbContext())
            {
                // Because the outer source is an in-memory list, the join runs in memory and this
                // projected set is read once into a lookup.
                var productInfos = tradeDbContext.Set<DocumentProductInfoDBO>()
                .Select(x => new
                {
                    x.Id,
                    x.DefaultUoMConversionFactor,
                    x.DefaultUoM
                });

                // GroupJoin followed by SelectMany with DefaultIfEmpty is the left-join pattern;
                // results keep the order of productElements.
                res = productElements.GroupJoin(productInfos,
                    pe => pe.ElementId,
                    pi => pi.Id,
                    (pe, joined) => new
                    {
                        pe,
                        joined
                    })
                .SelectMany(a => a.joined.DefaultIfEmpty(),
                    (a, pi) => new ProductElement
                    {
                        ElementId = a.pe.ElementId,
                        Count = (double)(a.pe.Count / (double)pi.DefaultUoMConversionFactor),
                        UnitOfMeasurment = pi.DefaultUoM
                    }).ToList();
            }
            return res;
        }

        /// <summary>
        /// Depth-first walk that appends leaf elements to productElements; multipliers is shared by
        /// every level and maps a nested set id to how many of that set the root contains.
        /// </summary>
        private void ReplaceProductSetWithProducts(
            int productSetId,
            List<ProductElement> productElements,
            bool decomposeProductSetWithPrice,
            Dictionary<int, double> multipliers)
        {
            // Stores, for the nested set c points to, c.Count times its parent set's recorded
            // multiplier; a parent with no entry, such as the root, counts as 1. Example: A holds
            // 2 × B and B holds 4 × C, so B maps to 2 and C to 8.
            void AssignMultiplier(ProductElement c, Dictionary<int, double> dictionary)
            {
                var multiplication = c.Count;
                if (dictionary.TryGetValue(c.ProductSetId, out var multiplier))
                {
                    multiplication = c.Count * multiplier;
                }

                // The indexer overwrites, so a set reached twice keeps the value from the later
                // visit.
                dictionary[c.ElementId] = multiplication;
            }

            // GetProduct also loads each element's Element reference, which the type checks below
            // depend on.
            var product = GetProduct(productSetId);
            // && binds tighter than ||, so sets without price always decompose, priced sets only
            // when the flag is set, and any other product adds nothing.
            if (product is ProductSetWithoutPrice || product is ProductsSetWithPrice && decomposeProductSetWithPrice)
            {
                foreach (var pe in ((ProductSet)product).Elements)
                {
                    // Services are skipped and never appear in the flattened result.
                    if (pe.Element is Service)
                    {
                        continue;
                    }
                    else if (!(pe.Element is ProductSetWithoutPrice || pe.Element is ProductsSetWithPrice) ||
                        (!(pe.Element is ProductSetWithoutPrice) && pe.Element is ProductsSetWithPrice && !decomposeProductSetWithPrice))
                    {
                        // Reached for any non-set element, and for a priced set when decomposition
                        // is off; such an element is kept as a leaf.
                        var count = pe.Count;
                        // Elements directly under the root have no recorded multiplier and keep
                        // their own count.
                        if (multipliers.ContainsKey(pe.ProductSetId))
                        {
                            count *= multipliers.Where(x => x.Key == pe.ProductSetId).FirstOrDefault().Value;
                        }

                        var e = new ProductElement {ElementId = pe.ElementId, Count = count };
                        productElements.Add(e);
                    }
                    else
                    {
                        // The multiplier must be recorded before recursing, because the children
                        // look it up by their ProductSetId.
                        AssignMultiplier(pe, multipliers);
                        ReplaceProductSetWithProducts(pe.ElementId, productElements, decomposeProductSetWithPrice, multipliers);
                    }
                }
            }
        }

        /// <summary>
        /// Find returns null for an unknown id; the type checks then fail and null is returned.
        /// </summary>
        public Product GetProduct(int id)
        {
            return PrilaDex.Common.Application.OperationContext.Resolve<Product>("ProductRepository.GetProduct", id, () => {
                using (var tradeDbContext = this.tradeDbContextFactory.Create()) {
                    Product product = tradeDbContext.Products.Find(new object[] { id });
                    // VAT products expect VatRateId to be set; their prices and currency price
                    // parameters are loaded explicitly while the context is open.
                    if (product is Handel.BusinessLayer.Entities.Products.IProductVat iProductVat) {
                        iProductVat.VatRate = this.VatRatesRepository.GetById(iProductVat.VatRateId.Value);
                        tradeDbContext.Entry<Product>(product).Collection((Product p) => p.Prices).Load();
                        tradeDbContext.Entry<Product>(product).Collection((Product p) => p.CurrencyPriceParameters).Load();
                    }
                    ProductSet productSet = product as ProductSet;
                    // Loading each element's Element reference lets callers inspect element types
                    // after the context is disposed.
                    if (productSet != null) {
                        tradeDbContext.Entry<ProductSet>(productSet).Collection((ProductSet p) => p.Elements).Load();
                        foreach (ProductElement element in productSet.Elements) {
                            tradeDbContext.Entry<ProductElement>(element).Reference((ProductElement e) => e.Element).Load();
                        }
                    }
                    return product;
                }
            });
            
        }

        /// <summary>
        /// Returns all products without loading any related collections.
        /// </summary>
        public List<Product> GetProducts()
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                return tradeDbContext.Products.ToList();
            }
        }

        public void Save(Product product)
        {

            try
            {
                using (var tradeDbContext = tradeDbContextFactory.Create())
                {

                    // A null FiscalName is turned into an empty string before anything is written.
                    CorrectNullsBeforeSave(product);
                    // A positive Id selects the update path; zero or negative inserts.
                    if (product.Id > 0) //update
                    {
                        // ProductTypesInfos holds the stored type of the product; a type change is
                        // saved on its own before the product itself is read below.
                        var info = tradeDbContext.ProductTypesInfos.Find(product.Id);
                        var originalProductType = info.Type;
                        var destinationProductType = GetProductType(product);
                        if (originalProductType != destinationProductType)
                        {
                            // Example: Article to Service passes, Article to ProductSetWithPrice
                            // is rejected and throws.
                            if (CanConvert(originalProductType, destinationProductType))
                            {
                                info.Type = destinationProductType;
                                tradeDbContext.SaveChanges();
                            }
                            else
                            {
                                throw new Exception($"Nie można wykonać konwersji typów towarów.");
                            }
                        }

                        // An instance already tracked by this context is reused before falling
                        // back to a database query.
                        Product dbProduct =
                            tradeDbContext.Products.Local.FirstOrDefault(e => e.Id == product.Id) ??
                            tradeDbContext.Products.FirstOrDefault(e => e.Id == product.Id);
                        if (dbProduct != null)
                        {
                            // SetValues copies scalar properties only, which is why set elements
                            // are synchronized by hand afterwards.
                            tradeDbContext.Entry(dbProduct).CurrentValues.SetValues(product);

                            if (dbProduct is ProductSet dbProductSet)
                            {
                                if (!(product is ProductSet productSet))
                                {
                                    throw new Exception("niezgodność typów");
                                }

                                // Stamps each incoming element with its set's id and shortcut,
                                // taking the element id and shortcut from the first incoming
                                // element with the same ElementId.
                                foreach (var element in productSet.Elements)
                                {
                                    var e = productSet.Elements.Where(ex => ex.ElementId == element.ElementId).FirstOrDefault();
                                    element.ProductSetId = (productSet as Product).Id;
                                    element.ProductSetShortcut = (productSet as Product).Shortcut;
                                    element.ElementId = e.Element.Id;
                                    element.ElmentShortcut = e.Element.Shortcut;
                                    element.ProductSet = productSet;
                                }

                                // Rows are matched by element row Id: stored rows missing from the
                                // incoming set are deleted, and incoming rows whose Id is not
                                // stored are added.
                                List<int> originalElementIds = dbProductSet.Elements.Select(e => e.Id).ToList();
                                List<int> currentElementIds = productSet.Elements.Select(e => e.Id).ToList();
                                var productElementsToAdd = productSet.Elements.Where(e => !originalElementIds.Contains(e.Id)).ToList();

                                // ToList takes a snapshot so the navigation collection can be
                                // modified inside the loop; removing from the DbSet as well
                                // deletes the row.
                                foreach (var e in dbProductSet.Elements.Where(e => !currentElementIds.Contains(e.Id)).ToList())
                                {
                                    dbProductSet.Elements.Remove(e);
                                    tradeDbContext.ProductElements.Remove(e);
                                }

                                // For kept rows the count is copied, and when the target product
                                // changed the Element reference and both shortcuts are re-pointed.
                                foreach (var element in dbProductSet.Elements)
                                {
                                    var newE = productSet.Elements.Where(e => e.Id == element.Id).FirstOrDefault();

                                    int ElementId = newE.Element.Id;
                                    string ElmentShortcut = newE.Element.Shortcut;

                                    if (newE != null)
                                    {
                                        element.Count = newE.Count;
                                        if (element.ElementId != ElementId)
                                        {
                                            element.Element = tradeDbContext.Products.Find(ElementId);
                                            element.ProductSetShortcut = product.Shortcut;
                                            element.ElmentShortcut = ElmentShortcut;
                                            element.ElementId = ElementId;
                                        }

                                    }
                                }

                                // New rows are attached to the tracked dbProductSet rather than
                                // the caller's set instance.
                                foreach (var element in productElementsToAdd)
                                {
                                    var pe = new ProductElement
                                    {
                                        Count = element.Count,
                                        ProductSet = dbProductSet,
                                        ProductSetId = dbProductSet.Id,
                                        ProductSetShortcut = element.ProductSetShortcut,
                                        ElementId = element.ElementId,
                                        Element = element.Element,
                                        ElmentShortcut = element.ElmentShortcut
                                    };
                                    // The element product is replaced by the instance this context
                                    // tracks, found by key, instead of the caller's object.
                                    pe.Element = tradeDbContext.Products.Find(element.ElementId);
                                    pe.ElementId = element.ElementId;
                                    dbProductSet.Elements.Add(pe);
                                }
                            }
                        }
                        else
                            throw new Exception("Nie ma takiego produktu");

                    }
                    else //insert
                    {
                        // A new set is created through the fabric for its subtype and added first,
                        // since CurrentValues is available only for an entity the context tracks.
                        ProductSet productSet = product as ProductSet;
                        if (productSet != null) //Insert ProductSet  
                        {
                            ProductSet productSetDTO = null;

                            if (product is ProductSetWithoutPrice)
                                productSetDTO = productFabric.CreateProductSetWithoutPrice(productSet.ProductFlatView);
                            else if (product is ProductsSetWithPrice)
                                productSetDTO = productFabric.CreateProductSetWithPrice(productSet.ProductFlatView);

                            tradeDbContext.Products.Add(productSetDTO);
                            tradeDbContext.Entry(productSetDTO).CurrentValues.SetValues(productSet);

                            // Builds one row per referenced product found in the database, taking
                            // the count from the first incoming element for that product. Example:
                            // X × 2 and Y × 3 give two rows; X × 2 and X × 5 give one row with
                            // count 2.
                            List<int> elements = productSet.Elements.Select(e => e.Element.Id).ToList();
                            var i = tradeDbContext.Products.Where(k => elements.Contains(k.Id)).ToList().Select(k => new ProductElement()
                            {
                                Count = productSet.Elements.First(el => el.Element.Id == k.Id).Count,
                                ProductSet = productSetDTO,
                                ProductSetShortcut = productSet.Shortcut,
                                ElementId = k.Id,
                                ElmentShortcut = k.Shortcut

                            }).ToList();
                            // The rows are assigned before SaveChanges so they are inserted
                            // together with the set.
                            productSetDTO.Elements = new System.Collections.ObjectModel.ObservableCollection<ProductElement>(i);
                        }
                        else
                        {
                            // Add marks the whole graph as added; the VAT rate is set back to
                            // Unchanged so the existing rate is not inserted as a new row.
                            tradeDbContext.Products.Add(product);
                            Handel.BusinessLayer.Entities.Products.IProductVat productVat = product as Handel.BusinessLayer.Entities.Products.IProductVat;
                            if (productVat != null)
                            {
                                if (productVat.VatRate != null)
                                {
                                    tradeDbContext.Entry(productVat.VatRate).State = EntityState.Unchanged;
                                }
                            }
                        }
                    }

                    // One SaveChanges writes the update or insert; only a type change is saved
                    // earlier.
                    tradeDbContext.SaveChanges();
                }
            }
            catch
            {

            }
        }

        public bool TryLockProduct(int id)
        {
            return true;
        }

        /// <summary>
        /// Checks run in order and the first match wins; anything unmatched maps to
        /// UnknownProductType.
        /// </summary>
        private Handel.BusinessLayer.Enums.ProductType GetProductType(Product product)
        {
            if (product is Article)
                return Handel.BusinessLayer.Enums.ProductType.Article;
            if (product is Service)
                return Handel.BusinessLayer.Enums.ProductType.Service;
            if (product is ProductSetWithoutPrice)
                return Handel.BusinessLayer.Enums.ProductType.ProductSetWithoutPrice;
            if (product is ProductsSetWithPrice)
                return Handel.BusinessLayer.Enums.ProductType.ProductSetWithPrice;
            if (product is Packaging)
                return Handel.BusinessLayer.Enums.ProductType.Packaging;
            return Handel.BusinessLayer.Enums.ProductType.UnknownProductType;
        }

        private bool NeedConversion(Product product, ProductTypeInfo info)
        {
            return !(GetProductType(product) == info.Type);

        }
        /// <summary>
        /// Conversion is allowed only among Article, Service and Packaging; sets and unknown types
        /// cannot change type in either direction.
        /// </summary>
        private bool CanConvert(ProductType originalProductType, ProductType destinationProductType)
        {
            if ((originalProductType == ProductType.Article || originalProductType == ProductType.Service || originalProductType == ProductType.Packaging) &&
                (destinationProductType == ProductType.Article || destinationProductType == ProductType.Service || destinationProductType == ProductType.Packaging))
                return true;
            return false;
        }

        /// <summary>
        /// Only VAT products are touched, and only a null FiscalName; every other value is left as
        /// is.
        /// </summary>
        private void CorrectNullsBeforeSave(Product product)
        {
            if (product is Handel.BusinessLayer.Entities.Products.IProductVat pv && pv.FiscalName == null)
                pv.FiscalName = "";
        }

        /// <summary>
        /// Returns every price row with a matching ProductId, or an empty list when there are none.
        /// </summary>
        public List<Price> GetProductPrices(int productId, bool active = true)
        {

            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                List<Price> prices =
                    tradeDbContext.Prices.Where(price => price.ProductId == productId)

                        .ToList();

                return prices;
            }

        }

        /// <summary>
        /// The projection runs inside the query, so only these four columns are selected.
        /// </summary>
        public List<ProductChoiceInfo> GetProductsChoiceInfoList()
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                return tradeDbContext.ProductShortInfos.Select(ps => new ProductChoiceInfo()
                {
                    Id = ps.Id,
                    Name = ps.Name,
                    Shortcut = ps.Shortcut,
                    Tag = ps.Tag
                }).ToList();
            }
        }

        /// <summary>
        /// The context is not disposed here, so the returned query stays usable and runs when the
        /// caller enumerates it.
        /// </summary>
        public IQueryable<ProductsShort> GetProductsShortIQueryable()
        {
            var tradeDbContext = tradeDbContextFactory.Create();
            return tradeDbContext.ProductsShort.AsQueryable();
        }

        /// <summary>
        /// Returns null when the product is missing or does not carry price-edit permissions;
        /// IsPriceNegotiable equal to 1 means allowed, any other value means not.
        /// </summary>
        public ProductEditPermissionsInfo GetProductEditPermissionsInfo(int productId)
        {
            return PrilaDex.Common.Application.OperationContext.Resolve("ProductRepository.GetProductEditPermissionsInfo", productId, () => {
                using (var tradeDbContext = tradeDbContextFactory.Create()) {
                    var product = tradeDbContext.Products.Where(p => p.Id == productId).FirstOrDefault();
                    if (product != null && product is BusinessLayer.Entities.Products.IProductPriceEditPermissionsInfo pe) {
                        return new ProductEditPermissionsInfo {
                            Id = pe.Id,
                            PriceNegotiationAllowed = pe.IsPriceNegotiable == 1
                        };
                    }
                    return null;
                }
            });
        }

        /// <summary>
        /// Opens its own TradeDbContext directly rather than through the factory; Find yields null
        /// when no row has that key.
        /// </summary>
        public DocumentProductInfoDBO GetDocumentProductInfo(int productId)
        {
            using (TradeDbContext tradeDbContext = new TradeDbContext())
            {
                DocumentProductInfoDBO productInfo = tradeDbContext.Set<DocumentProductInfoDBO>().Find(productId);
                return productInfo;
            }
        }

        /// <summary>
        /// Maps each existing product id to its unit of measure; ids with no product are absent,
        /// and empty input gives an empty dictionary.
        /// </summary>
        public Dictionary<int, string> GetProductsJM(IEnumerable<int> products)
        {
            using (TradeDbContext tradeDbContext = new TradeDbContext()) {
                IEnumerable<int> ids = products.Distinct();
                return tradeDbContext.Products.Where(p => ids.Contains(p.Id)).ToDictionary(p => p.Id, p => p.UnitOfMeassure);
            }
        }
    }
    #endregion
}
