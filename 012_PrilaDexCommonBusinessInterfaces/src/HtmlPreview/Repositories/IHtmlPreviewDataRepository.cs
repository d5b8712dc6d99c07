/*
 * Returns preview data as a string for a preview definition, a record id and extra named
 * parameters.
 */
using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Repositories
{
    public interface IHtmlPreviewDataRepository
    {
        string GetData(HtmlPreviewDefinition htmlPreviewDefinition, int id, Dictionary<string, object> additionalParameters);
    }
}
