/*
 * Maps WaybillDocument to HM._LP_Parcel keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.Dal.Mappings.Documents
{
    public class WaybillDocumentsMap : EntityTypeConfiguration<WaybillDocument>
    {
        public WaybillDocumentsMap()
        {
            ToTable("_LP_Parcel", "HM");
            HasKey(c => c.Id);

            // Calling MapToStoredProcedures also routes inserts and updates through procedures,
            // under Entity Framework's default names; only the delete procedure is named here.
            MapToStoredProcedures(m =>
                {
                    m.Delete(p => p.HasName("WaybillDocument_Delete", "HM"))
                    ;
                }
            );
        }
    }
}
