/*
 * Calendar exceptions form script hooks; the form arrives as object, so a script must cast it
 * before use.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Common.Business;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IShowCalendarExceptionsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }

}
