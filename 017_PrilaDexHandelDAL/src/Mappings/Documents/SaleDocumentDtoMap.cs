/*
 * Maps SaleDocumentDTO to HM.SaleDocuments keyed by Id; saves go through generated SQL because no
 * procedures are named.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class SaleDocumentDtoMap : EntityTypeConfiguration<SaleDocumentDTO>
    {
        public SaleDocumentDtoMap()
        {
            ToTable("SaleDocuments", "HM");
            HasKey(c => c.Id);
        }
    }
}
