/*
 * User groups dictionary form script: load and close hooks, with the form passed as a plain
 * object.
 */
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Common.Business;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface IUserGroupsDictScript : IScript
    {
        void FormLoaded(object form);
        void FormClosed(object form);
    }


}
