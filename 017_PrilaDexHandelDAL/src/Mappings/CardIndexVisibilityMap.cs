/*
 * Maps CardIndexVisibility entities onto the HM.CardIndexVisibility table for Entity Framework.
 */
using PrilaDex.Handel.Dal.Repositories;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class CardIndexVisibilityMap : EntityTypeConfiguration<CardIndexVisibility>
    {
        public CardIndexVisibilityMap()
        {
            ToTable("CardIndexVisibility", schemaName: "HM");
            // A composite key, so each card index can appear at most once per visibility type.
            HasKey(ciKey => new { ciKey.CardIndex, ciKey.VisibilityType });
        }
    }
}
