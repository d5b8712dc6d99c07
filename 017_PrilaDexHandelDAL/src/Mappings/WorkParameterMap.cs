/*
 * Maps WorkParameter onto table HM.WorkParameters keyed by Id.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class WorkParameterMap : EntityTypeConfiguration<WorkParameter>
	{
		public WorkParameterMap()
		{
			this.ToTable("WorkParameters", "HM");
			this.HasKey(e => e.Id);
			// Ignored properties are neither loaded nor saved; they hold only values set in
			// memory.
			this.Ignore(s => s.Description);
			this.Ignore(s => s.DefaultValue);
			this.Ignore(s => s.Label);
			this.Ignore(s => s.Options);
			this.Ignore(s => s.Type);
		}
	}
}
