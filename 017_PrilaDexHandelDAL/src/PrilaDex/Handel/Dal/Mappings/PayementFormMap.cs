/*
 * Configures Entity Framework to store PaymentForm entities in the PaymentForm table of the HM
 * schema, keyed by Id, with each listed property mapped by the default conventions.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
  public class PayementFormMap : EntityTypeConfiguration<PaymentForm>
  {
    public PayementFormMap()
    {
      // Primary Key
      HasKey(c => c.Id);

      // Table & Column Mappings
      Map(c =>
      {
        c.ToTable("PaymentForm", "HM");
      });

      Property(c => c.Id);
      Property(c => c.Flag);
      Property(c => c.Super);
      Property(c => c.Name);
      Property(c => c.Long);
      Property(c => c.SubTyp);
      Property(c => c.Klient);
      Property(c => c.Active);
    }
  }
}
