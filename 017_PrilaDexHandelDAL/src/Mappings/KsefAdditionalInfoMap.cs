/*
 * Configures the Entity Framework mappings for KsefAdditionalInfo data: one parent map to
 * Ksef_AdditionalInfo and six child maps to tables or views, all in schema HM. Each child map
 * stores its KsefAdditionalInfoId property in the column IdKsefAdditionalInfo and leaves all other
 * columns named after their properties. No map here calls HasKey, so every key comes from Entity
 * Framework's naming convention. Building the model fails for any of these entities that has no
 * property matching that convention.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// KsefAdditionalInfoPaymentDueMap.
    /// </summary>
    internal class KsefAdditionalInfoPaymentDueMap : EntityTypeConfiguration<KsefAdditionalInfoPaymentDueEntity>
    {
        /// <summary>
        /// Payment-due records read from Ksef_AdditionalInfo_Payments_View, and only the id column
        /// name differs from its property name.
        /// </summary>
        public KsefAdditionalInfoPaymentDueMap()
        {
            ToTable("Ksef_AdditionalInfo_Payments_View", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// KsefAdditionalInfoTransportOrdersMap.
    /// </summary>
    internal class KsefAdditionalInfoTransportOrdersMap : EntityTypeConfiguration<KsefAdditionalInfoTransportOrdersEntity>
    {
        /// <summary>
        /// KsefAdditionalInfoTransportOrdersMap.
        /// </summary>
        public KsefAdditionalInfoTransportOrdersMap()
        {
            // Transport orders map to a name without the _View suffix, with the same column rename
            // as the other child maps.
            ToTable("Ksef_AdditionalInfo_TransportOrders", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// KsefAdditionalInfoContractOrderMap.
    /// </summary>
    internal class KsefAdditionalInfoContractOrderMap : EntityTypeConfiguration<KsefAdditionalInfoContractOrderEntity>
    {
        /// <summary>
        /// KsefAdditionalInfoContractOrderMap.
        /// </summary>
        public KsefAdditionalInfoContractOrderMap()
        {
            ToTable("Ksef_AdditionalInfo_ContractsOrders_View", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// KsefAdditionalInfoBankAccountMap.
    /// </summary>
    internal class KsefAdditionalInfoBankAccountMap : EntityTypeConfiguration<KsefAdditionalInfoBankAccountEntity>
    {
        /// <summary>
        /// KsefAdditionalInfoBankAccountMap.
        /// </summary>
        public KsefAdditionalInfoBankAccountMap()
        {
            ToTable("Ksef_AdditionalInfo_BankAccounts_View", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// KsefAdditionalInfoBatchMap.
    /// </summary>
    internal class KsefAdditionalInfoBatchMap : EntityTypeConfiguration<KsefAdditionalInfoBatchEntity>
    {
        public KsefAdditionalInfoBatchMap()
        {
            // Batches, like transport orders and settlements, map to a name without the _View
            // suffix.
            ToTable("Ksef_AdditionalInfo_Batches", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// Settlement rows are configured like the other child maps, so only the id column is renamed.
    /// </summary>
    internal class KsefAdditionalInfoSettlementMap : EntityTypeConfiguration<KsefAdditionalInfoSettlementEntity>
    {
        public KsefAdditionalInfoSettlementMap()
        {
            ToTable("Ksef_AdditionalInfo_Settlements", "HM");
            Property(propertyExpression: c => c.KsefAdditionalInfoId).HasColumnName(columnName: "IdKsefAdditionalInfo");
        }
    }

    /// <summary>
    /// KsefAdditionalInfoMap.
    /// </summary>
    internal class KsefAdditionalInfoMap : EntityTypeConfiguration<KsefAdditionalInfoEntity>
    {
        public KsefAdditionalInfoMap()
        {
            // The parent record keeps every column named after its property, since no property is
            // configured here.
            ToTable("Ksef_AdditionalInfo", "HM");
        }
    }
}
