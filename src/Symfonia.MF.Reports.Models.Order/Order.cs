using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Operation;

namespace Symfonia.MF.Reports.Models.Order
{
    /// <summary>A production order as the terminal shows it: its operations and its bill of materials.</summary>
    public class Order
    {
        public int ID { get; set; }

        public string DocNumber { get; set; }

        public OrderType OrderType { get; set; }

        /// <summary>The product the order makes.</summary>
        public ProductsView ProductView { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public decimal? QTYPlanned { get; set; }

        public ObservableCollection<OrderOperation> OrderOperations { get; set; } = new ObservableCollection<OrderOperation>();

        public ObservableCollection<BomItem> BomItems { get; set; }
    }

    /// <summary>The status of a production order, as stored with it.</summary>
    public enum OrderStatus
    {
        Canceled = -1,
        New = 0,
        Waiting = New,
        InProcess = 10,
        InProduction = InProcess,
        InProgress = InProcess,
        Closed = 20,
        /// <summary>Closed with all its operations.</summary>
        CloseAndCancel = 30
    }

    /// <summary>The type of a production order; a type of a department is for that department's workers.</summary>
    public class OrderType
    {
        public int ID { get; set; }

        public int? DepartmentID { get; set; }
    }
}
