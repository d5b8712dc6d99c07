/*
 * Declares an operation definition with code and name, a decimal QTY with its UoM and UnitPrice,
 * an OperationType enum and a FixedTime flag. It also has read-only lists of order operations and
 * receipt operations.
 */
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOperation
    {
        int ID { get; set; }

        string OperationCode { get; set; }

        string OperationName { get; set; }

        decimal QTY { get; set; }

        string UoM { get; set; }

        decimal UnitPrice { get; set; }

        OperationType OperationType { get; set; }

        bool FixedTime { get; set; }

        IList<IProductionOrderOperation> ProductionOrderOperations { get; }

        IList<IProductionReceiptOperation> ProductionReceiptOperations { get; }
    }
}
