/*
 * Product labels form script hooks for load and close, with the form passed as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IProductLabelsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
