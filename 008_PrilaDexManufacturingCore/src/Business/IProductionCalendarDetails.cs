/*
 * Describes one working-time window for a weekday within a calendar type, held as start and end
 * DateTime values.
 */
using PrilaDex.Manufacturing.Core.Enums;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionCalendarDetails
    {
        int ID { get; set; }
        IProductionCalendarTypes Calendar { get; set; }
        WeekDay Day { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
    }
}
