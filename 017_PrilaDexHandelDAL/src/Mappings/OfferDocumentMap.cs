/*
 * Maps OfferDocument to the HM.OfferDocuments table, keyed on Id. Columns and saves follow EF
 * conventions.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class OfferDocumentMap : EntityTypeConfiguration<OfferDocument>
    {
        public OfferDocumentMap()
        {
            ToTable("OfferDocuments", "HM");
            HasKey(x => x.Id);
        }
    }
}
