using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji OrderPositionProduct
    /// </summary>
    public class OrderPositionProductMap : EntityTypeConfiguration<OrderPositionProduct>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji OrderPositionProduct
        /// </summary>
        public OrderPositionProductMap()
        {
            //Table
            this.ToTable("OrderPositionProducts", "HM");
            // OrderPositionId is the key, so each order position has at most one product row.
            this.HasKey(c => c.OrderPositionId);

            //Columns
            this.Property(c => c.ProductId).HasColumnName("ProductId");
            // Property and column names differ here; the column names, including their spelling,
            // must match the table exactly.
            this.Property(c => c.Amount).HasColumnName("Quantity");
            this.Property(c => c.UnitOfMeasureName).HasColumnName("MeasureUnitName");
            this.Property(c => c.DefaultUnitOfMeasure).HasColumnName("UnitOfMeassureDef");
            // Each additional unit pairs a symbol with its conversion factor; change both columns
            // together.
            this.Property(c => c.AdditionalUnitOfMeasure1).HasColumnName("UoM1Symbol");
            this.Property(c => c.AdditionalUnitOfMeasure1ConversionFactor).HasColumnName("UoM1ConversionFactor");
            this.Property(c => c.AdditionalUnitOfMeasure2).HasColumnName("UoM2Symbol");
            this.Property(c => c.AdditionalUnitOfMeasure2ConversionFactor).HasColumnName("UoM2ConversionFactor");
        }
    }
}
