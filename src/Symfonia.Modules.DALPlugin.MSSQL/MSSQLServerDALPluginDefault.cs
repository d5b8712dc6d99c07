using Symfonia.Common.DAL;

namespace Symfonia.Modules.DALPlugin.MSSQL
{
    /// <summary>The SQL Server data-access plug-in with its default parameters: the local server, Windows logins.</summary>
    public class MSSQLServerDALPluginDefault : IDALPlugin
    {
        public DALPluginParameterHolderList DefaultParameters
        {
            get
            {
                var p = new DALPluginParameterHolderList();
                p.HoldOnStringValue("SQLServer", "(local)");
                p.HoldOnBoolValue("SAIntegrated", true);
                p.HoldOnBoolValue("Integrated", true);
                return p;
            }
        }
    }
}
