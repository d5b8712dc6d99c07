/*
 * Order types form script hooks for load and close, given the form as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IOrderTypesScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
