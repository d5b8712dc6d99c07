/*
 * Items cards list script hooks for load and close, taking the form as object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IListItemsCardsScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
