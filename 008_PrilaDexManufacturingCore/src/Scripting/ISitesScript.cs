/*
 * Sites form script: load and close hooks receiving the form as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface ISitesScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }


}
