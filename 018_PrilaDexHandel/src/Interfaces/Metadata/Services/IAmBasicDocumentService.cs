using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    /// <summary>
    /// Common methods to display AmBasic report or documentation for documents of all types:
    /// Purchase, Sale, Warehouse, Payment, Order.
    /// </summary>
    public interface IAmBasicDocumentService
    {
        /// <summary>
        /// Load custom parameters from confg file into dictionary.
        /// </summary>
        void ReloadDictRunReportParams();

        /// <summary>
        /// Check if we have parameters to run report.
        /// </summary>
        /// <param name="functionName">Name of function to run.</param>
        /// <param name="doc">Document to get parameteres from.</param>
        /// <returns><b>True</b> when parameters are found, otherwise <b>false</b>.</returns>
        bool IsReportProcEnabled(string functionName, BaseDocument doc);

        /// <summary>
        /// Run report.
        /// </summary>
        /// <param name="functionName">Name of function to run from ini file.</param>
        /// <param name="operationArgs">Operations arguments.</param>
        /// <param name="doc">Document to report.</param>
        /// <param name="bUpdateDoc"><b>True</b> for sale document so script kan be writen into file (bacause of markers), otherwise <b>false</b>.</param>
        OperationResult RunReportProc(string functionName, ExecuteOperationArgs operationArgs, BaseDocument doc, bool bUpdateDoc);

        /// <summary>
        /// Report variant with marked positions.
        /// </summary>
        /// <param name="functionName">Name of function to run from configuration file.</param>
        /// <param name="operationArgs">Operations arguments.</param>
        /// <param name="doc">Document to raport.</param>
        /// <param name="positions">Positions to raport.</param>
        OperationResult RunReportProc(string functionName, ExecuteOperationArgs operationArgs, BaseDocument doc, int[] positions);

        /// <summary>
        /// Chek if function is anabled.
        /// </summary>
        /// <param name="doc">Document that contains values from config file.</param>
        /// <returns><b>True</b> if function is enabled, otherwise <b>false</b>.</returns>
        bool IsAutoReportProcEnabled(BaseDocument doc);

        /// <summary>
        /// Run documentation after runing this function all documentation for document will be raported.
        /// </summary>
        /// <param name="doc">Document to report.</param>
        /// <returns>Number of documentation raported for document.</returns>
        int RunAutoReports(BaseDocument doc);
    }
}
