/*
 * Maps OrderDocumentNote to HM.OrderDocumentNotes, keyed by Id, with a required OrderId column and
 * an optional Text column.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OrderDocumentNoteMap : EntityTypeConfiguration<OrderDocumentNote>
    {
        public OrderDocumentNoteMap()
        {
            ToTable("OrderDocumentNotes", "HM");

            HasKey(n => n.Id);

            Property(n => n.OrderId)
                .HasColumnName("OrderId")
                .IsRequired();
            // Text has no IsRequired call, so the column accepts null.
            Property(n => n.Text)
                .HasColumnName("Text");
        }
    }
}
