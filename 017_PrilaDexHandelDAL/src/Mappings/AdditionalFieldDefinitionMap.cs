/*
 * Maps additional field definitions to the AdditionalFields table in schema HM. The key combines
 * ClasificationDefId and DimensionId, so each pair of values identifies exactly one row.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.DTO;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Klasa - mapa definicji pola dodatkowego.
    /// </summary>
    public class AdditionalFieldDefinitionMap : EntityTypeConfiguration<AdditionalFieldDefinition>
    {
        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public AdditionalFieldDefinitionMap()
        {
            ToTable("AdditionalFields", "HM");
            HasKey(fd => new { fd.ClasificationDefId, fd.DimensionId });
        }

        #endregion
    }
}
