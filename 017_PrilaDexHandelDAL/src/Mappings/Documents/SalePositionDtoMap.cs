/*
 * Maps SalePositionDTO to HM.SalePositions keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.Validation;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SalePositionDtoMap : EntityTypeConfiguration<SalePositionDTO>
    {
        public SalePositionDtoMap()
        {
            ToTable("SalePositions", "HM");
            HasKey(c => c.Id);

            // These three columns are marked computed, so Entity Framework leaves them out of
            // INSERT and UPDATE and reads them back from the database after saving; a value set on
            // the object is never stored.
            Property(p => p.Discount).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed);
            Property(p => p.DiscountAmountInCurrency).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed);
            Property(p => p.PriceListPriceInCurrency).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed);
        }
    }
}
