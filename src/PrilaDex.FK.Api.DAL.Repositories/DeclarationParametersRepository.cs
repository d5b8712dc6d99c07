using System.Xml.Linq;
using PrilaDex.JPK_SF.Interfaces.Repositories;
using Symfonia.Common.Defs;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The declarations' parameters, one XML document for the company: a configuration entry of its database. Until
    /// first saved they are the plain document of the parameter the declaration forms read (the VIU-DO VAT amount's
    /// method of calculation), unset.
    /// </summary>
    public class DeclarationParametersRepository : IDeclarationParametersRepository
    {
        private const string Entry = "DeclarationParameters";

        public XDocument ReadDeclarationParameters()
        {
            CResult.Verify(FConfig.EntityExists(Entry, ConfigEntryScope.Database, out bool exists));
            string xml = null;
            if (exists)
                CResult.Verify(FConfig.GetEntityValue(Entry, ConfigEntryScope.Database, out xml));
            return xml == null ? new XDocument(new XElement("DeclarationParameters", new XElement("MethodOfCalculatingVATAmountForVIUDO"))) : XDocument.Parse(xml);
        }

        public void UpdateDeclarationParameters(string declarationParameters)
        {
            CResult.Verify(FConfig.SetEntityValue(Entry, declarationParameters, ConfigEntryScope.Database));
            CResult.Verify(FConfig.SaveConfig(ConfigEntryScope.Database));
        }
    }
}
