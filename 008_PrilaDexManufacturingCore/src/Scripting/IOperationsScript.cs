/*
 * Operations form script: load and close hooks taking the form as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IOperationsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
