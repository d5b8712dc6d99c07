/*
 * Template for the user groups dictionary's script: ProductionUserGroupsDictScript implements
 * IUserGroupsDictScript, and its default handlers cast the form to UIUserGroupsDict.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionUserGroupsDictScriptBuilder : ScriptBuilder
    {
        public ProductionUserGroupsDictScriptBuilder() : base(typeof(IUserGroupsDictScript), "ProductionUserGroupsDictScript", "PrilaDex.Manufacturing.UI.UIUserGroupsDict") { }
    }
}
