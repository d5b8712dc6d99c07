using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji Notice
    /// </summary>
    public class NoticeMap : EntityTypeConfiguration<Notice>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji Notice
        /// </summary>
        public NoticeMap()
        {
            // Columns map by convention; property names must match the Notices columns.
            this.ToTable("Notices", "HM");

            // Id is the key, so a duplicate Id fails on save.
            this.HasKey(e => e.Id);
        }
    }
}
