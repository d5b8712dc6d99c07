/*
 * Configures Entity Framework's Code First mapping of the Department entity onto DepartmentView in
 * the HM schema, keyed by Id. The constructor names the column for each mapped property, and EF
 * applies these settings when it builds the model, so the order of the calls does not matter.
 * Unlike CurrencyRateMap, no stored procedures are mapped here. Three properties are excluded from
 * the model.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
    /// <summary>
    /// Mapowanie relacyjnego modelu danych do modelu obiektowego 
    /// dla zdefiniowania pól encji Department
    /// </summary>
    public class DepartmentMap : EntityTypeConfiguration<Department>
    {
        /// <summary>
        /// Konstruktor mapowania relacyjnego modelu danych do modelu obiektowego 
        /// dla zdefiniowania pól encji Department
        /// </summary>
        public DepartmentMap()
        {
            //Table
            this.ToTable("DepartmentView", "HM");

            //Keys
            this.HasKey(d => d.Id);

            //Columns
            this.Property(d => d.Shortcut).HasColumnName("Shortcut");
            this.Property(d => d.Name).HasColumnName("Name");
            this.Property(d => d.Flag).HasColumnName("Flag");
            this.Property(d => d.Code).HasColumnName("Code");
            this.Property(d => d.DepartmentCity).HasColumnName("DepartmentCity");
            this.Property(d => d.Street).HasColumnName("Street");
            this.Property(d => d.HouseNo).HasColumnName("HouseNo");
            this.Property(d => d.ApartmentNo).HasColumnName("ApartmentNo");
            this.Property(d => d.PostalCode).HasColumnName("PostalCode");
            // The column names drop the Id suffix: PaymentRegisterId reads column PaymentRegister,
            // and PaymentFormId on the next line reads PaymentForm. Renaming either the property
            // or the view column without the other breaks the mapping.
            this.Property(d => d.PaymentRegisterId).HasColumnName("PaymentRegister");
            this.Property(d => d.PaymentFormId).HasColumnName("PaymentForm");
            this.Property(d => d.BillingPeriodCode).HasColumnName("BillingPeriodCode");
            this.Property(d => d.BillingPeriodCodeSeries).HasColumnName("BillingPeriodCodeSeries");
            this.Property(d => d.BillingPeriodCorrectionCode).HasColumnName("BillingPeriodCorrectionCode");
            this.Property(d => d.BillingPeriodCorrectionCodeSeries).HasColumnName("BillingPeriodCorrectionCodeSeries");
            this.Property(d => d.Province).HasColumnName("Province");
            this.Property(d => d.Telephone1).HasColumnName("Telephone1");
            this.Property(d => d.Telephone2).HasColumnName("Telephone2");
            this.Property(d => d.Fax).HasColumnName("Fax");
            this.Property(d => d.Email).HasColumnName("Email");
            this.Property(d => d.WWW).HasColumnName("WWW");

            // Ignored properties get no column, so EF neither loads nor saves them. Their values
            // come only from code outside this mapping.
            this.Ignore(d => d.IsActive);
            this.Ignore(d => d.IsSubDepartment);
            this.Ignore(d => d.UseInDocumentReportsAsReceiver);
        }
    }
}
