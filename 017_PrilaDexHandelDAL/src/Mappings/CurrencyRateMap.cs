using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji CurrencyRate 
    /// </summary>
    public class CurrencyRateMap : EntityTypeConfiguration<CurrencyRate>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji CurrencyRate
        /// </summary>
        public CurrencyRateMap()
        {
            //Table
            this.ToTable("CurrencyRate", "HM");

            this.HasKey(c => c.Id);

            //Properties
            this.Property(c => c.Id).HasColumnName("Id");
            this.Property(c => c.CurrencyId).HasColumnName("CurrencyId");
            this.Property(c => c.Value).HasColumnName("Value");
            this.Property(c => c.Date).HasColumnName("Date");

            // With stored procedures mapped, EF6 issues every insert, update and delete through
            // these HM procedures instead of generating SQL, so their parameters must match the
            // mapped property names.
            this.MapToStoredProcedures(c =>
            {
                c.Insert(p => p.HasName("CurrencyRate_Insert", "HM"));
                c.Update(p => p.HasName("CurrencyRate_Update", "HM"));
                c.Delete(p => p.HasName("CurrencyRate_Delete", "HM"));
            });

            // Required navigation with no collection on Currency; CurrencyId acts as the foreign
            // key by convention, so a rate cannot be saved without an existing currency.
            this.HasRequired(c => c.Currency).WithMany();

        }

    }
}
