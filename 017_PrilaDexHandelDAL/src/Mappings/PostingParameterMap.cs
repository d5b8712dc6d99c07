/*
 * Maps the PostingParameter entity onto the HM.SK table, keyed on Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Dal.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class PostingParameterMap : EntityTypeConfiguration<PostingParameter>
    {
        public PostingParameterMap()
        {
            ToTable("SK", "HM");
            HasKey(c => c.Id);
            Property(c => c.Id).HasColumnName("Id");
            Property(c => c.Flag).HasColumnName("flag");
            // Shortcut and Name read the kod and nazwa columns. A property can be renamed without
            // touching the table, as long as these column strings stay the same.
            Property(c => c.Shortcut).HasColumnName("kod");
            Property(c => c.Name).HasColumnName("nazwa");
            Property(c => c.Super).HasColumnName("super");
        }
    }
}
