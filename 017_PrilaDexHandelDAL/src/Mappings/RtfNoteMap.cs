/*
 * Maps the RtfNote entity to table RtfNotes in schema HM, keyed by Id, with ElementId and TableId
 * marked required and Text given only a column name.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class RtfNoteMap : EntityTypeConfiguration<RtfNote>
    {
        /// <summary>
        /// Konstruktor mapowanie encji RtfNote
        /// </summary>
        public RtfNoteMap()
        {
            //Table
            this.ToTable("RtfNotes", "HM");

            this.HasKey(n => n.Id);

            //Properties
            this.Property(n => n.ElementId).HasColumnName("ElementId").IsRequired();
            this.Property(n => n.TableId).HasColumnName("TableId").IsRequired();
            this.Property(n => n.Text).HasColumnName("Text");
        }
    }
}
