/*
 * Maps SodCloudDocumentPreview to HM.SodCloudDocumentPreviews. The key is the document GUID
 * instead of a separate Id, so each document has at most one preview row.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    ///     Represents Fluent map for the SodCloudDocumentPreview entity.
    /// </summary>
    public class SodCloudDocumentPreviewMap : EntityTypeConfiguration<SodCloudDocumentPreview>
    {
        public SodCloudDocumentPreviewMap()
        {
            ToTable("SodCloudDocumentPreviews", "HM");
            HasKey(c => c.DocumentGuid);            
            Property(c => c.DocumentGuid)
                .HasColumnName("DocumentGuid");
            
            // The preview is persisted through its string form in an xml-typed column, so the
            // string must hold well-formed XML or the database rejects the write.
            Property(c => c.SodDocumentPreviewString)
                .HasColumnName("SodDocumentPreview")
                .HasColumnType("xml");
            
            Property(c => c.DocumentFetchTime)
                .HasColumnName("DocumentFetchTime");
            
            Property(c => c.RowVersion)
                .HasColumnName("RowVersion");
            
            // SodDocumentPreview is kept out of the model, and only SodDocumentPreviewString
            // reaches the database.
            Ignore(c => c.SodDocumentPreview);
        }

        
    }
    
}
