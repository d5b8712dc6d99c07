/*
 * Maps the DocumentNote entity to the HM.DocumentNotes table, keyed by Id. DocumentId and TableId
 * are required columns, and DocumentNoticesRepository looks notes up by that pair.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class DocumentNoteMap : EntityTypeConfiguration<DocumentNote>
    {
        public DocumentNoteMap()
        {
            ToTable("DocumentNotes", "HM");

            HasKey(n => n.Id);

            Property(n => n.DocumentId)
                .HasColumnName("DocumentId")
                .IsRequired();
            Property(n => n.TableId)
                .HasColumnName("TableId")
                .IsRequired();
            // Text has no IsRequired call, so the column accepts null.
            Property(n => n.Text)
                .HasColumnName("Text");
        }
    }
}
