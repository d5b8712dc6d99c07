/*
 * Records a date-specific calendar override, optionally tied to a machine; start and end are
 * nullable, unlike the weekday windows.
 */
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionCalendarExceptions
    {
        int ID { get; set; }
        IProductionCalendarTypes Calendar { get; set; }
        IProductionMachine Machine { get; set; }
        DateTime Date { get; set; }
        bool IsNonWorkingDay { get; set; }
        DateTime? StartTime { get; set; }
        DateTime? EndTime { get; set; }
        string Description { get; set; }
    }
}
