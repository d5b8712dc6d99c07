using System;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IRepository.Base;

namespace Symfonia.MF.Reports.Interface.IData
{
    /// <summary>The production tables read and changed together; <see cref="Save"/> writes the changes at once.</summary>
    public interface IUnitOfWork : IDisposable
    {
        System.Data.Entity.Database Database { get; }

        IProductionOrderRepository ProductionOrders { get; }

        IRepository<ProductionOrderOperation> ProductionOrderOperations { get; }

        IRepository<ProductionOrderTrash> ProductionOrderTrashes { get; }

        IRepository<ProductionInventory> ProductionInventories { get; }

        IRepository<ProductionReceipt> ProductionReceipts { get; }

        /// <summary>Writes the changes; the number of rows written.</summary>
        int Save();
    }
}
