/*
 * Finds the preview definition for a data name and resolves a file name either to a path or to its
 * bytes.
 */
namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Repositories
{
    public interface IHtmlPreviewDefinitionRepository
    {
        HtmlPreviewDefinition GetDefinition(string dataName);

        string GetFilePath(string fileName);

        byte[] GetFile(string fileName);
    }
}
