/*
 * Maps two read models in schema HM: JstSellerEntity to Ksef_ContractorJstSeller_View and
 * KsefOtherPartyDto to Ksef_OtherParties. Each is keyed by Id, with all other columns named by
 * convention.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer;
using System.ComponentModel.DataAnnotations.Schema;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class JstSellerDtoMap : EntityTypeConfiguration<JstSellerEntity>
    {
        public JstSellerDtoMap()
        {
            ToTable("Ksef_ContractorJstSeller_View", "HM");

            HasKey(c => c.Id);
        }
    }

    public class KsefOtherPartyDtoMap : EntityTypeConfiguration<KsefOtherPartyDto>
    {
        public KsefOtherPartyDtoMap()
        {
            ToTable("Ksef_OtherParties", "HM");

            HasKey(c => c.Id);
        }
    }
}
