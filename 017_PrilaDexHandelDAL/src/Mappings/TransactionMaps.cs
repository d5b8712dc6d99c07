/*
 * Maps transactions to table TR and accounting schemes to AccountingScheme, both in schema HM, and
 * renames the properties whose columns use other names.
 */
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity;
using PrilaDex.Handel.Interfaces.DTO.Transactions;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie tabeli transakcji TR.
    /// </summary>
    public class TransactionMap : EntityTypeConfiguration<Transaction>
    {
        /// <summary>
        /// Konstruktor mapuje encje na tabele.
        /// </summary>
        public TransactionMap()
        {
            ToTable("TR", "HM");
            HasKey(c => c.Id);
            // The owner fields use snake_case columns, while every other Transaction column takes
            // its property name.
            Property(c => c.OwnerId).HasColumnName("owner_id");
            Property(c => c.OwnerBase).HasColumnName("owner_base");
        }
    }


    public class AccountingSchemeMap : EntityTypeConfiguration<AccountingScheme>
    {
        public AccountingSchemeMap()
        {
            ToTable("AccountingScheme", "HM");
            HasKey(c => c.Id);
            // The key property Id reads column AccountingSchemeId, Shortcut reads
            // AccountingPattern and IsActive reads Active, while the remaining names match their
            // properties.
            Property(c => c.Id).HasColumnName("AccountingSchemeId");
            Property(c => c.Shortcut).HasColumnName("AccountingPattern");
            Property(c => c.Name).HasColumnName("Name");
            Property(c => c.DocumentType).HasColumnName("DocumentType");
            Property(c => c.DocumentTypeId).HasColumnName("DocumentTypeId");
            Property(c => c.IsActive).HasColumnName("Active");
        }
    }



}
