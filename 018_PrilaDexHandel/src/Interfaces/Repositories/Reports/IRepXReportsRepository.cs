using PrilaDex.Handel.Interfaces.DTO.Reports;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Reports
{
    /// <summary>
    /// Repozytorium służące do dostępu do raportów i rodzajów raportów, rola techniczna
    /// </summary>
    public interface IRepXReportsRepository
    {
        /// <summary>
        /// Sprawdzenie czy zostały odnaleziane jakiekolwiek raporty w bazie
        /// </summary>
        /// <returns></returns>
        bool HasReports();

        /// <summary>
        /// Pobranie identyfikatora raportu o wskazanych parametrach
        /// </summary>
        /// <param name="name"></param>
        /// <param name="catalog"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        int GetReportId(string name, Guid catalog, int type);

        /// <summary>
        /// Wyszukiwanie raportu po nazwei oraz kluczu katalogu
        /// </summary>
        /// <param name="name"></param>
        /// <param name="catalog"></param>
        /// <returns></returns>
        RepXReport GetReport(string name, Guid catalog, int type);

        /// <summary>
        /// Gets a report by its id.
        /// </summary>
        RepXReport GetReport(int reportId);

        /// <summary>
        /// Inserts the report or updates it, and stores file as its content. Returns the report
        /// that was saved.
        /// </summary>
        RepXReport InsertOrUpdataReport(RepXReport report, byte[] file);

        /// <summary>
        /// Returns the report subtype definitions of the given catalog.
        /// </summary>
        IList<RepXSubTypeDefinition> GetSubTypesDefinition(Guid catalog);
    }
}
