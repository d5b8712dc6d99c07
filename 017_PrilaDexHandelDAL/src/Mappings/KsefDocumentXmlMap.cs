/*
 * Maps stored document XML for KsefDocumentXmlEntity to the Ksef_DocumentXmls table in schema HM
 * and fixes the SQL column types. Id is database-generated and SchemaVersion is required, while
 * the XML, hash and both NIP columns may be null.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// KsefDocumentXmlMap.
    /// </summary>
    internal class KsefDocumentXmlMap : EntityTypeConfiguration<KsefDocumentXmlEntity>
    {
        /// <summary>
        /// KsefDocumentXmlMap.
        /// </summary>
        public KsefDocumentXmlMap()
        {
            ToTable(tableName: "Ksef_DocumentXmls", schemaName: "HM");

            HasKey(keyExpression: x => x.Id);

            Property(propertyExpression: x => x.Id)
                .HasDatabaseGeneratedOption(databaseGeneratedOption: DatabaseGeneratedOption.Identity);

            Property(propertyExpression: x => x.DocumentId).IsRequired();

            // smallint holds values from -32768 to 32767.
            Property(propertyExpression: x => x.SchemaVersion).IsRequired().HasColumnType(columnType: "smallint");

            // varbinary(max) keeps the document as raw bytes, up to 2 GB, and the column may be
            // null.
            Property(propertyExpression: x => x.Xml).IsOptional().HasColumnType(columnType: "varbinary(max)");

            // varchar stores the hash as non-Unicode text of at most 50 characters, whereas the
            // NIP columns below use Unicode nvarchar of at most 20.
            Property(propertyExpression: x => x.Hash).IsOptional().HasMaxLength(value: 50).HasColumnType(columnType: "varchar");

            Property(propertyExpression: x => x.SellerNip).IsOptional().HasMaxLength(value: 20).HasColumnType(columnType: "nvarchar");

            Property(propertyExpression: x => x.ContextNip).IsOptional().HasMaxLength(value: 20).HasColumnType(columnType: "nvarchar");
        }
    }
}
