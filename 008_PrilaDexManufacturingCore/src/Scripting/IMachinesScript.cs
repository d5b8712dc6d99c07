/*
 * Machines form script hooks; the form arrives as object and must be cast.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IMachinesScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
