using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji OrderStatus
    /// </summary>
    public class OrderStatusMap : EntityTypeConfiguration<OrderStatus>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji OrderStatus
        /// </summary>
        public OrderStatusMap()
        {
            //Table  
            this.ToTable("OrderStatus", "HM");

            // OrderId is the key, so an order has at most one status row; all other columns map by
            // convention.
            this.HasKey(n => n.OrderId);
        }

    }
}
