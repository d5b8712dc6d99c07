/*
 * Builds an HtmlCreationResult from a data name or a definition plus a record id, from a title and
 * an exception, or as an empty page. The extra parameters and the cancellation source default to
 * null.
 */
using System;
using System.Threading;
using System.Collections.Generic;


namespace PrilaDex.Common.Business.Interfaces.HtmlPreview.Services
{
    public interface IHtmlCreationService
    {
        HtmlCreationResult CreateHtml(string dataName, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null); 

        HtmlCreationResult CreateHtml(HtmlPreviewDefinition htmlPreviewDefinition, int id, Dictionary<string, object> additionalParameters = null, CancellationTokenSource cts = null);

        HtmlCreationResult CreateHtml(string title, Exception ex);

        HtmlCreationResult CreateEmptyHtml();
    }
}
