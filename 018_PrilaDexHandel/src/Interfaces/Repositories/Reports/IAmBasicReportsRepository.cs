/*
 * Declares report listing by catalog path or by menu number, and report data lookup by id or name,
 * returned as a string.
 */
using PrilaDex.Handel.Interfaces.DTO.Reports;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Reports
{
    public interface IAmBasicReportsRepository
    {
        IList<AmBasicReport> GetAll(string catalogPath);

        IList<AmBasicReport> GetAll(int catalogReportMenu);

        string GetReportData(int reportId);

        string GetReportData(string reportName);
    }
}
