/*
 * Item list script: load and close hooks; the form is passed as object, not as a typed control.
 */
using DevExpress.XtraEditors;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IListItemScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }
}
