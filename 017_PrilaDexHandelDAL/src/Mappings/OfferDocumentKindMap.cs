/*
 * Maps OfferDocumentKind onto the HM.OfferDocumentKinds table, keyed on Id. Each listed property
 * is pinned to an explicit column name, so the table's columns decide the names and EF naming
 * conventions do not.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferDocumentKindMap : EntityTypeConfiguration<OfferDocumentKind>
    {
        public OfferDocumentKindMap()
        {
            ToTable("OfferDocumentKinds", "HM");
            HasKey(x => x.Id);

            // CardName is the only property here whose column name differs from its own name. It
            // reads and writes the Name column.
            Property(x => x.CardName).HasColumnName("Name");
            Property(x => x.DocumentBaseType).HasColumnName("DocumentBaseType");
            Property(x => x.DocumentType).HasColumnName("DocumentType");
            Property(x => x.DocumentSeries).HasColumnName("DocumentSeries");
            Property(x => x.PaymentRegistryId).HasColumnName("PaymentRegistryId");
            Property(x => x.PaymentFormId).HasColumnName("PaymentFormId");
            Property(x => x.PriceTypeId).HasColumnName("PriceTypeId");
            Property(x => x.PriceKind).HasColumnName("PriceKind");
            Property(x => x.Currency).HasColumnName("Currency");
            Property(x => x.Marker).HasColumnName("Marker");
            Property(x => x.DepartmentId).HasColumnName("DepartmentId");
        }

    }
}
