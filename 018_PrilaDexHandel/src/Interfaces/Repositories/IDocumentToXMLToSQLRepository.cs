/*
 * Saves document data given as JSON or XML, tagged with its DocumentBaseTypeEnum.
 * SaveDocumentFromXML takes a nullable id and returns an int.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IDocumentToXMLToSQLRepository
    {
        object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentBaseTypeEnum);

        int SaveDocumentFromXML(string xml, int? id, DocumentBaseTypeEnum documentbasetypeenum, bool documentType);
    }
}
