/*
 * Maps Price to table HM.Price with Id as the key and an optional Product reference. The Property
 * calls only register scalar columns under their default names, and Product gets no collection
 * back to its prices.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class PriceMap : EntityTypeConfiguration<Price>
    {
        public PriceMap()
        {
            HasKey(c => c.Id);

            Map(c => { c.ToTable("Price", "HM"); });

            Property(c => c.PriceTypeId);

            Property(c => c.ProductId);

            Property(c => c.PriceKind);

            Property(c => c.Value);

            Property(c => c.Currency);

            Property(c => c.DateFrom);

            Property(c => c.DateTo);

            Property(c => c.CreatedBy);

            HasOptional(c=>c.Product).WithMany();

        }
    }
}
