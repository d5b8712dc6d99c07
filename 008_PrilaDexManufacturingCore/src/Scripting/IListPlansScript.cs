/*
 * Plans list script hooks; the form is passed untyped, as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IListPlansScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
