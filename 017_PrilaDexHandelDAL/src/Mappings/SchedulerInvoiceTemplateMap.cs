/*
 * Maps SchedulerInvoiceTemplateEntity to HM.SchedulerInvoiceTemplate keyed by Id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class SchedulerInvoiceTemplateMap : EntityTypeConfiguration<SchedulerInvoiceTemplateEntity>
    {
        public SchedulerInvoiceTemplateMap()
        {
            ToTable("SchedulerInvoiceTemplate", "HM");
            HasKey(c => c.Id);
            // DocId is stored in column IdDK and NewIdDk in NewIdDK, so raw SQL against this table
            // must use those column names, not the property names.
            Property(c => c.DocId).HasColumnName("IdDK");
            Property(c => c.CreateDate).HasColumnName("CreateDate");
            Property(c => c.SaleDate).HasColumnName("SaleDate");
            Property(c => c.NewIdDk).HasColumnName("NewIdDK");
            Property(c => c.StateDoc).HasColumnName("StateDoc");
        }
    }
}
