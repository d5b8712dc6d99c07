/*
 * Declares a machine center with ID, code, name and a settable department. It also has read-only
 * lists of plan details, receipt operations and IProductionMachine entries.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionMachineCenter
    {
        int ID { get; set; }

        string Code { get; set; }

        string Name { get; set; }

        IProductionDepartment Department { get; set; }

        IList<IProductionPlanDetail> ProductionPlanDetails { get; }

        IList<IProductionReceiptOperation> ProductionReceiptOperations { get; }

        IList<IProductionMachine> ProductionMachines { get; }
    }
}
