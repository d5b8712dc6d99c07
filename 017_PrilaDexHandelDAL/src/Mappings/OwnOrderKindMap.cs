using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji OwnOrderKind
    /// </summary>
    public class OwnOrderKindMap : EntityTypeConfiguration<OwnOrderKind>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji OwnOrderKind
        /// </summary>
        public OwnOrderKindMap()
        {
            // Columns map by convention to property names.
            this.HasKey(c => c.Id);

            // Table set through Map; for a single table this has the same effect as ToTable.
            this.Map(c => { c.ToTable("OwnOrderKinds", "HM"); });
        }
    }
}
