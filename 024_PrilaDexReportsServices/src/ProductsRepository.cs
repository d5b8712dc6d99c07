/*
 * Reads production inventory items, production orders and receipts through a fresh
 * ProductionDbContext per call, and resolves a product view's selected unit of measure and its
 * conversion factor. Every public method hands its body to the shared Executor together with a
 * ProductsRepositoryMethod value and its own arguments, so the work runs inside ExecuteMethod
 * rather than directly. The unit-of-measure helpers touch no database and fall back to a factor of
 * one or the view's base UoM on missing input or exceptions.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Product;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrilaDex.Reports.Services
{

    public class ProductsRepository : IProductsRepository
    {
        /// <summary>
        /// Single executor instance shared by all calls on this repository.
        /// </summary>
        public MethodExecutor<ProductsRepositoryMethod> Executor { get; } = new MethodExecutor<ProductsRepositoryMethod>();

        public ICollection<ProductionInventoryItem> GetProductsQueryable(System.Linq.Expressions.Expression<Func<ProductionInventoryItem, bool>> predicate)
        {
            return Executor.ExecuteMethod(

                () =>
                {
                    using (ProductionDbContext db = new ProductionDbContext())
                    {
                        // ToList runs the query while the context is still open; returning the
                        // deferred query would leave it bound to a disposed context. Select(x =>
                        // x) keeps items unchanged.
                        var items = db.ProductionInventoryItems
                            .Where(predicate)
                            .Select(x => x)
                            .ToList();
                        return (items);
                    }
                }, 

                ProductsRepositoryMethod.GetProductsQueryable, 
                predicate);
        }

        public ProductionInventoryItem GetProduct(int id)
        {
            return Executor.ExecuteMethod(
                () =>
                {
                    using (ProductionDbContext db = new ProductionDbContext())
                    {
                        // Yields null when no item has this HMID.
                        var product = db.ProductionInventoryItems
                        .Where(c => c.HMID == id)
                        .FirstOrDefault();
                        return (product);
                    }
                },
                methodName: ProductsRepositoryMethod.GetProduct,
                id);
        }

        public decimal GetSelectedUoMConverter(int? _UoMDefaultSelected, ProductsView productsView)
        {
            return Executor.ExecuteMethod(
             () =>
        {
            try
            {
                decimal _converter = decimal.One;
                // A missing selection or view means no conversion, so the factor is one.
                if (!_UoMDefaultSelected.HasValue || productsView == null)
                {
                    return _converter;
                }


                // UoMDef1 and UoMDef2 pick the additional converters, UoMDef3 the default
                // converter; UoMDef4 and any other value give one.
                switch ((UoMDefaultSelected)_UoMDefaultSelected.Value)
                {
                    case UoMDefaultSelected.UoMDef1:
                        _converter = productsView.UoMAdd1Converter;
                        break;
                    case UoMDefaultSelected.UoMDef2:
                        _converter = productsView.UoMAdd2Converter;
                        break;
                    case UoMDefaultSelected.UoMDef3:
                        _converter = productsView.UoMDefConverter;
                        break;
                    case UoMDefaultSelected.UoMDef4:
                        _converter = decimal.One;
                        break;
                    default:
                        _converter = decimal.One;
                        break;
                }

                var converter = decimal.One;
                // The factor is turned into text with '.' replaced by ',' and parsed back under
                // the current culture. If parsing fails, TryParse leaves converter at 0, which the
                // next check turns into one.
                decimal.TryParse(_converter.ToString().Replace('.', ','), out converter);

                // A zero factor, stored or from a failed parse, becomes one, so callers always get
                // a nonzero factor.
                if (converter == 0)
                {
                    converter = decimal.One;
                }
                return converter;

            }
            catch (Exception)
            {
                // Any exception also yields the neutral factor of one.
                return decimal.One;
            }
        },

        methodName: ProductsRepositoryMethod.GetSelectedUoMConverter,
        _UoMDefaultSelected, productsView);
        }

        public string GetSelectedUoM(int? _UoMDefaultSelected, ProductsView productsView)
        {
            return Executor.ExecuteMethod(
                () =>
            {
                try
                {
                    string _UoM = "";
                    // With no selection the base UoM is used, or an empty string when there is no
                    // view or its UoM is null.
                    if (!_UoMDefaultSelected.HasValue || productsView == null)
                    {
                        return productsView?.UoM ?? _UoM;
                    }


                    // Mirrors the converter mapping: UoMDef1, UoMDef2 and UoMDef3 pick UoMAdd1,
                    // UoMAdd2 and UoMDef; the rest use the base UoM. The result is null if the
                    // chosen property is null.
                    switch ((UoMDefaultSelected)_UoMDefaultSelected.Value)
                    {
                        case UoMDefaultSelected.UoMDef1:
                            _UoM = productsView.UoMAdd1;
                            break;
                        case UoMDefaultSelected.UoMDef2:
                            _UoM = productsView.UoMAdd2;
                            break;
                        case UoMDefaultSelected.UoMDef3:
                            _UoM = productsView.UoMDef;
                            break;
                        case UoMDefaultSelected.UoMDef4:
                            _UoM = productsView.UoM;
                            break;
                        default:
                            _UoM = productsView.UoM;
                            break;
                    }
                    return _UoM;

                }
                catch (Exception)
                {
                    return productsView?.UoM;
                }
                
            }, ProductsRepositoryMethod.GetSelectedUoM,
            _UoMDefaultSelected, productsView);
        }

        /// <summary>
        /// Both lookups share one context and run in sequence. A missing order, a null receipt id,
        /// a missing receipt or a null price each give zero.
        /// </summary>
        public decimal GetUnitItemPriceWGForRecipt(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using ( ProductionDbContext db = new ProductionDbContext())
                {
                    // Projecting the nullable ReceiptID makes FirstOrDefault return null for a
                    // missing order, so this one check covers both cases.
                    var reciptId = db.ProductionOrders.Where(x => x.Id == orderId).Select(c => c.ReceiptID).FirstOrDefault();
                    if (!reciptId.HasValue) return Decimal.Zero;

                    var unitPrice = db.ProductionReceipts.FirstOrDefault(x=> x.Id == reciptId)?.UnitPrice;
                    return unitPrice.GetValueOrDefault();
                }
            },
            methodName: ProductsRepositoryMethod.GetUnitItemPriceWGForRecipt,
            orderId);
        }

         
    }
}
