/*
 * Maps TelemetryTask to HM.TelemetryTasks keyed by Id. Every column name equals its property name,
 * so these calls match EF's default and keep the column names fixed if a property is renamed.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;

namespace PrilaDex.Handel.Dal.Mappings
{
    public class TelemetryTaskMap : EntityTypeConfiguration<TelemetryTask>
    {
        public TelemetryTaskMap()
        {
            ToTable("TelemetryTasks", "HM");
            HasKey(c => c.Id);
            Property(c => c.TaskName).HasColumnName("TaskName");
            Property(c => c.TelemetryTrackName).HasColumnName("TelemetryTrackName");
            Property(c => c.ExecutionIntervalDays).HasColumnName("ExecutionIntervalDays");
            Property(c => c.TaskType).HasColumnName("TaskType");
            Property(c => c.TaskData).HasColumnName("TaskData");
            Property(c => c.ExecutionDate).HasColumnName("ExecutionDate");
            Property(c => c.ExecutionCount).HasColumnName("ExecutionCount");
        }
    }
}
