/*
 * Feeds the base grouped-edit form the routing operations of all the given cards, card by card and
 * by OperationSequence within each card. The validator it passes runs each operation's Validate.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>The routing operations of the technology cards chosen in the card list, edited together.</summary>
    public class frmGroupReceiptOperaions : GroupOperationsForm<ProductionReceiptOperation>
    {
        /// <summary>
        /// A valid operation yields null, and an invalid one yields the card code, a colon and the
        /// operation's ValidationMessage. For example, card K-10 with message M gives "K-10: M".
        /// With no card the prefix is just ": ".
        /// </summary>
        public frmGroupReceiptOperaions(List<ProductionReceipt> receipts, UnitOfWork uow)
            : base("Operacje grupowe kart technologicznych", receipts.SelectMany(r => r.ProductionReceiptOperations.OrderBy(o => o.OperationSequence)), uow,
                  o => o.Validate() ? null : o.Receipt?.ReceiptCode + ": " + o.ValidationMessage)
        {
            AddColumn("Receipt.ReceiptCode", "Karta", true);
            AddColumn("OperationSequence", "Nr operacji", true);
            AddColumn("Operation.OperationCode", "Operacja", true);
            AddColumn("Description", "Opis");
            AddColumn("MachineCenter", "Gniazdo", edit: Lookup<ProductionMachineCenter>("Name"));
            AddColumn("Machine", "Maszyna", edit: Lookup<ProductionMachine>("Name"));
            AddColumn("SetupTime", "Tpz");
            AddColumn("UnitTime", "Ti");
            AddColumn("UnitPrice", "Cena");
            AddColumn("Comments", "Uwagi");
        }
    }
}
