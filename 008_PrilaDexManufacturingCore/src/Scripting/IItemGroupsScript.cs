/*
 * Item groups form script: hooks for load and close, each receiving the form as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IItemGroupsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
