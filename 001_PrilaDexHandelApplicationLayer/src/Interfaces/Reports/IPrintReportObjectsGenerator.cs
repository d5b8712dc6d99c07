/*
 * Builds a report data source from dynamic document-level and position-level fields, with optional
 * callbacks to fill them.
 */
using System.Collections.Generic;
using PrilaDex.Handel.ApplicationLayer.Services;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces.Reports
{
    public interface IPrintReportObjectsGenerator<T, U> where T : class where U : class
    {
        /// <summary>
        /// Both callbacks default to null, and positionsNumber defaults to one position.
        /// </summary>
        object GetDocumentDataSource(IEnumerable<ReportField> documentDynamicProperties, IEnumerable<ReportField> positionDynamicProperties, 
            System.Action<object> assignDataToDocumentProperties = null, System.Action<object> assignDataToPositionProperties = null, int positionsNumber = 1);
    }
}
