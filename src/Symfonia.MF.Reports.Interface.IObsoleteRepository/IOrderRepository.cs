using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>Holds the order and operation selected across the terminal's screens.</summary>
    public interface IOrderRepository
    {
        Order SelectedOrder { get; set; }

        OrderOperation SelectedOperation { get; set; }

        /// <summary>The delivery reservation (serial number) scanned for printing its labels.</summary>
        int? SelectedNumberSerialId { get; set; }
    }
}
