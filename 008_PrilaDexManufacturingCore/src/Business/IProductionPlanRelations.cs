/*
 * Declares a link between two plan detail nodes, Predecesor and OperationLine, with a decimal
 * Delay and an OperationRelationType Direction.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlanRelations
    {
        int ID { get; set; }

        IProductionPlanDetail OperationLine { get; set; }

        IProductionPlanDetail Predecesor { get; set; }

        decimal Delay { get; set; }

        OperationRelationType Direction { get; set; }
    }
}
