using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services.Repositories;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Reads a record as form data (XML) through a stored procedure.</summary>
    public interface IDatabaseChangesToXmlRepository
    {
        XDocument GetXml(string dataName, string sqlProcName, RepositoryParam[] parameters);
    }
}
