/*
 * A plan script exposes a settable Plan, form load and close hooks, and a callback that receives a
 * created order.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IPlanScript : IScript
    {
        ProductionPlan Plan { get; set; }

        void FormClosed(object frmPlanning);
        void FormLoaded(object frmPlanning);
        void OrderCreated(ProductionOrder order);
    }
}
