/*
 * Returns application data as an untyped object for a data name, a record id and extra named
 * parameters.
 */
using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Repositories
{
    public interface IHtmlApplicationDataRepository
    {
        object GetData(string dataName, int id, Dictionary<string, object> additionalParameters);
    }
}
