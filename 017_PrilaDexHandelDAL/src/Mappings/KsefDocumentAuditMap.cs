/*
 * Maps KsefDocumentAudit entries to the Ksef_DocumentAudit table in schema HM, with a
 * database-generated Id and four required fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// KsefDocumentAuditMap.
    /// </summary>
    public class KsefDocumentAuditMap : EntityTypeConfiguration<KsefDocumentAudit>
    {
        /// <summary>
        /// KsefDocumentAuditMap.
        /// </summary>
        public KsefDocumentAuditMap()
        {
            ToTable(tableName: "Ksef_DocumentAudit", schemaName: "HM");

            HasKey(keyExpression: x => x.Id);

            // Identity means Entity Framework leaves Id out of the INSERT and reads the generated
            // value back into the entity after SaveChanges.
            Property(propertyExpression: x => x.Id)
                .HasDatabaseGeneratedOption(databaseGeneratedOption: DatabaseGeneratedOption.Identity);

            // This field and the next three become non-nullable columns.
            Property(propertyExpression: x => x.CreatedAt).IsRequired();

            Property(propertyExpression: x => x.CreatedBy).IsRequired();

            Property(propertyExpression: x => x.DocumentId).IsRequired();

            Property(propertyExpression: x => x.Description).IsRequired();
        }
    }
}
