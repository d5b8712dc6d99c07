/*
 * Feeds the base grouped-edit form the operations of all the given orders, order by order as the
 * list gives them and by LP within each order, and declares the columns. The validator passed to
 * the base returns null for every operation, so no operation is checked here.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>The operations of the orders chosen in the order list, edited together (status, machine, times, comments).</summary>
    public class frmGroupOrderOperaions : GroupOperationsForm<ProductionOrderOperation>
    {
        public frmGroupOrderOperaions(List<ProductionOrder> orders, UnitOfWork uow)
            : base("Operacje grupowe zleceń", orders.SelectMany(r => r.ProductionOrderOperations.OrderBy(o => o.LP)), uow, o => null)
        {
            AddColumn("Order.DocNumber", "Zlecenie", true);
            AddColumn("LP", "LP", true);
            AddColumn("Operation.OperationCode", "Operacja", true);
            // Status is picked from the OperationStatus values, which EnumHelper lists as
            // key/value pairs. The cell stores the key and shows the value.
            AddColumn("OperationStatus", "Status", edit: new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit
            {
                DataSource = EnumHelper.ToList(typeof(OperationStatus)), ValueMember = Resources.Labels.Key, DisplayMember = Resources.Labels.Value
            });
            AddColumn("MachineCenter", "Gniazdo", edit: Lookup<ProductionMachineCenter>("Name"));
            AddColumn("Machine", "Maszyna", edit: Lookup<ProductionMachine>("Name"));
            AddColumn("SetupTime", "Tpz");
            AddColumn("PlanedTime", "Czas planowany");
            AddColumn("StatusComment", "Komentarz statusu");
            AddColumn("LineComment", "Uwagi");
        }
    }
}
