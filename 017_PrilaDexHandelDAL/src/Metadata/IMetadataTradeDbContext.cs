/*
 * Narrower EF6 context over metadata entity types for products, prices, inventory, reservations,
 * release data and packages, with the same IDatabaseWrapper access as the trade context. It
 * declares no SaveChanges, so code holding only this interface can read but not commit.
 */
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using System;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Metadata
{
    public interface IMetadataTradeDbContext : IDisposable
    {
        /// <summary>
        /// Product, InventoryState, Reservation and ProductElement bind through this file's
        /// Metadata usings, so they need not be the same types as the like-named sets in
        /// ITradeDbContext.
        /// </summary>
        DbSet<Product> Products { get; set; }
        IDatabaseWrapper Database { get; }
        DbSet<ProductElement> ProductElements { get; set; }
        DbSet<BasePrice> BasePrices { get; set; }
        DbSet<InventoryState> InventoryStates { get; set; }
        DbSet<Reservation> Reservations { get; set; }
        DbSet<ReleaseInfo> ReleaseInfos { get; set; }
        DbSet<DepartmentInventoryInfo> DepartmentInventoryInfos { get; set; }
        DbSet<InventoryStateElement> InventoryStateElements { get; set; }
        DbSet<DepartmentInventoryPermission> DepartmentInventoryPermissions { get; set; }
        DbSet<ProductBarCode> ProductBarCodes { get; set; }
        DbSet<DeliveryReservation> DeliveryReservations { get; set; }
        DbSet<ProductPackage> ProductPackages { get; set; }
    }
}
