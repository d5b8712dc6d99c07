/*
 * Switches the terminal to one ERP company. StartNewWorkInCompany clears the current company,
 * checks the production module's licence, and sets the catalog of both connection strings in
 * DatabaseConnectionSupplier. Only then does it record the company. EndCurrentWorkInCompany clears
 * it, and both hold one lock, so a start and an end never interleave.
 */
using System;
using System.Data.SqlClient;
using Symfonia.Common.Licencing;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Models.Utils;

namespace Symfonia.MF.Reports.Core
{
    /// <summary>
    /// The terminal's work in one ERP company: starting it points the connections at the chosen company
    /// database, after the production module's licence is confirmed; ending it clears the company.
    /// </summary>
    public static class ConnectorERP
    {
        /// <summary>The licence prefix of the production module.</summary>
        public const string LicencePrefix = "MF";

        /// <summary>
        /// Monitor locks are reentrant, so the call to EndCurrentWorkInCompany inside the start
        /// takes this lock again without blocking.
        /// </summary>
        private static readonly object _sync = new object();

        /// <summary>The company the terminal works in; null when none.</summary>
        public static Database CurrentDatabase { get; private set; }

        public static FeedbackMessage StartNewWorkInCompany(Database database)
        {
            // Refused before anything changes, so the current company stays selected.
            if (database == null || string.IsNullOrEmpty(database.InitialCatalog))
                return new FeedbackMessage(false, "Nie wybrano bazy danych firmy.");

            lock (_sync)
            {
                // Cleared first, so any refusal below leaves no company rather than the old one.
                EndCurrentWorkInCompany();

                FLicencing.GetRegisteredModuleStatus(LicencePrefix, out LicenceEventType status);
                // Only Correct and Expiring let work start; the status goes into the message's
                // second text.
                if (status != LicenceEventType.Correct && status != LicenceEventType.Expiring)
                    return new FeedbackMessage(false,
                        "Brak ważnej licencji modułu produkcji dla firmy " + (database.CompanyName ?? database.InitialCatalog) + ".",
                        "Licence of " + LicencePrefix + ": " + status);

                try
                {
                    // Only the catalog changes and every other key is kept: "...;Initial
                    // Catalog=A" with catalog B becomes "...;Initial Catalog=B". Contexts created
                    // afterwards read these strings and connect to the new company.
                    DatabaseConnectionSupplier.ConnectionString = WithCatalog(DatabaseConnectionSupplier.ConnectionString, database.InitialCatalog);
                    DatabaseConnectionSupplier.SAConnectionString = WithCatalog(DatabaseConnectionSupplier.SAConnectionString, database.InitialCatalog);
                }
                catch (ArgumentException e)
                {
                    // The builder throws ArgumentException for a malformed connection string.
                    return new FeedbackMessage(false, "Nie można połączyć się z bazą danych firmy.", e.ToString());
                }

                // Set last, so a company is recorded only once the licence and both strings are in
                // place.
                CurrentDatabase = database;
                return new FeedbackMessage(true);
            }
        }

        public static void EndCurrentWorkInCompany()
        {
            lock (_sync)
                CurrentDatabase = null;
        }

        private static string WithCatalog(string connectionString, string catalog)
        {
            // A string not yet set is passed back unchanged instead of becoming one that names
            // only the catalog.
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;
            return new SqlConnectionStringBuilder(connectionString) { InitialCatalog = catalog }.ConnectionString;
        }
    }
}
