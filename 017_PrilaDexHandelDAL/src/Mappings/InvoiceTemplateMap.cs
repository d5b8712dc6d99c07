/*
 * Maps invoice template entities onto HM.InvoiceTemplate, keyed by Id, with its date, interval and
 * sale date properties bound to columns.
 */
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class InvoiceTemplateMap : EntityTypeConfiguration<InvoiceTemplateEntity>
	{
		public InvoiceTemplateMap()
		{
			ToTable("InvoiceTemplate", schemaName: "HM");

			// Primary Key
			HasKey(c => c.Id);

			// Every column name here matches its property name, so these calls only spell out the
			// default mapping.
			Property(c => c.IdDK).HasColumnName("IdDK");
			Property(c => c.StartDate).HasColumnName("StartDate");
			Property(c => c.ExpiredDate).HasColumnName("ExpiredDate");
			Property(c => c.Interval).HasColumnName("Interval");
			Property(c => c.SaleDateType).HasColumnName("SaleDateType");
			Property(c => c.OtherSaleDate).HasColumnName("OtherSaleDate");
		}
	}
}
