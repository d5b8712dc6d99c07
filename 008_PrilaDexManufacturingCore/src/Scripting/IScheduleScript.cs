/*
 * A schedule script exposes a settable Schedule plus load and close hooks for its form.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IScheduleScript : IScript
    {
        ProductionSchedule Schedule { get; set; }

        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
