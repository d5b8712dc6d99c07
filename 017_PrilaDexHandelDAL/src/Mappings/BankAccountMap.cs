/*
 * Maps BankAccounts to table HM.BankAccounts, and every column name matches its property name. No
 * stored procedures are configured, so Entity Framework generates its own insert, update and
 * delete SQL.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class BankAccountMap : EntityTypeConfiguration<BankAccounts>
    {
        public BankAccountMap()
        {
            ToTable("BankAccounts", "HM");
            // A single int key gets identity generation by convention, so the database fills
            // BankAccountId on insert and the caller does not supply it.
            HasKey<int>(c => c.BankAccountId);

            Property(c => c.BankAccountId).HasColumnName("BankAccountId");
            Property(c => c.Guid).HasColumnName("Guid");
            Property(c => c.Title).HasColumnName("Title");
            Property(c => c.Active).HasColumnName("Active");
            Property(c => c.Description).HasColumnName("Description");
            Property(c => c.ElementKindId).HasColumnName("ElementKindId");
            Property(c => c.Shortcut).HasColumnName("Shortcut");
            Property(c => c.Electronic).HasColumnName("Electronic");
            Property(c => c.BankName).HasColumnName("BankName");
            Property(c => c.AccountNumber).HasColumnName("AccountNumber");
            Property(c => c.SWIFT).HasColumnName("SWIFT");
            Property(c => c.Currency).HasColumnName("Currency");
        }
    }
}
