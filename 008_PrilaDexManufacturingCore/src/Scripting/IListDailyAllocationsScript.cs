/*
 * Daily allocations list script hooks, given the form as a plain object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IListDailyAllocationsScript : IScript
    {
		void FormLoaded(object form);
		void FormClosed(object form);
    }
}
