/*
 * Each value equals the number of slots in a day: 24 hours, 48 half hours or 96 quarter hours.
 */
using PrilaDex.Common.Enums;

namespace PrilaDex.Manufacturing.Core.Enums {
	public enum PlanningScheduleGranularity {
		[EnumDescription( "Godzina" )]
		Hour = 24,

		[EnumDescription( "30 minut" )]
		HalfHour = 48,

		[EnumDescription("15 minut")]
		QuarterHour = 96
	}
}
