/*
 * Maps the RepXReport entity to the Reports table in the HM schema, with Id as its key.
 */
using System.Data.Entity.ModelConfiguration;
using System.Linq.Expressions;

using PrilaDex.Handel.Interfaces.DTO.Reports;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class RepXReportMap : EntityTypeConfiguration<RepXReport>
    {
        public RepXReportMap()
        {
            this.ToTable("Reports", "HM");
            this.HasKey(t => t.Id);
        }
    }
}
