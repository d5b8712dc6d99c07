/*
 * Declares a receipt form's script: a settable Receipt, plus callbacks for added or deleted
 * operations, added BOM and trash lines, order creation, a status change, a price refresh and the
 * choice of the main item.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Scripting
{
	public interface IReceiptScript : IScript
    {
        ProductionReceipt Receipt { get; set; }

        void FormLoaded(object form);
        void FormClosed(object form);
        void OperationAdded(ProductionReceiptOperation operation);
        void OperationDeleted(ProductionReceiptOperation productionReceiptOperation);
        void BomItemAdded(ProductionReceiptBOM item);
        void TrashAdded(ProductionReceiptTrash trashitem);
        void OrderCreated(ProductionOrder order);
        void StatusChanged(ReceiptStatus working);
        /// <summary>
        /// The parameter is a List, so the script can change the BOM lines passed in.
        /// </summary>
        void RefreshPrices(List<ProductionReceiptBOM> productionReceiptBoMs);
        void MainItemSelected(ProductionInventoryItem item);
    }
}
