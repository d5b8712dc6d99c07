/*
 * Declares a link between two order operation lines, Predecesor and OperationLine, with a decimal
 * Delay and an OperationRelationType Direction, all settable.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    #region ProductionOrderRelation

    public interface IProductionOrderRelations
    {
        int ID { get; set; }

        IProductionOrderOperation Predecesor { get; set; }

        IProductionOrderOperation OperationLine { get; set; }

        decimal Delay { get; set; }

        OperationRelationType Direction { get; set; }
    }

    #endregion
}
