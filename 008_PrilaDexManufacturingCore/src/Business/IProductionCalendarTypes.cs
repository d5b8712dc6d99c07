/*
 * Groups a calendar's weekday windows, date exceptions and assigned machines; all three
 * collections are get-only, so callers change list contents rather than replacing lists.
 */
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionCalendarTypes
    {
        int ID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        IList<IProductionCalendarExceptions> ProductionCalendarExceptionsCollection { get; }
        IList<IProductionMachine> ProductionMachines { get; }
        IList<IProductionCalendarDetails> ProductionCalendarDetailsCollection { get; }
    }
}
