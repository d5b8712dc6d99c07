/*
 * Maps the Address entity to table AD in schema HM. Each property gets an explicit column name,
 * and writes go through stored procedures instead of generated SQL.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class AddressMap : EntityTypeConfiguration<Address>
    {
        public AddressMap() :
            base()
        {
            ToTable("AD", "HM");
            // Id has no explicit column name, so it maps to a column named Id.
            HasKey(c => c.Id);
            Property(c => c.Flag).HasColumnName("flag");
            Property(c => c.SubjectType).HasColumnName("typkh");
            Property(c => c.SubjectId).HasColumnName("idkh");
            Property(c => c.Nip).HasColumnName("nip");
            Property(c => c.SubjectName).HasColumnName("nazwa");

            Property(c => c.City).HasColumnName("miejscowosc");
            Property(c => c.PostalCode).HasColumnName("kodpocz");
            Property(c => c.Street).HasColumnName("ulica");
            Property(c => c.HouseNumber).HasColumnName("dom");
            Property(c => c.FlatNumber).HasColumnName("lokal");
            Property(c => c.CountryId).HasColumnName("idKraju");
            Property(c => c.AddressName).HasColumnName("nazwaAdr");

            // Only the insert procedure gets a custom name here; the update and delete procedures
            // keep Entity Framework's conventional names.
            MapToStoredProcedures(c => c.Insert(p => p.HasName("HM.Address_Insert")));           
        }
    }
}
