using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Providers;

namespace PrilaDex.OnlineLicencing.SQL.Infrastructure
{
    /// <summary>
    /// The licence settings kept in a company database, in its configuration table (SSCommon.STConfigData,
    /// the table and value form that FConfigDB reads), written under a lock with the administrator's log-on.
    /// </summary>
    public class DatabaseConfigurationService
    {
        private const string LockResource = "OnlineLicencing.Configuration";

        private readonly IConnectionStringProvider connectionStringProvider;
        private readonly ICryptographyService cryptographyService;
        private readonly IDatabaseStateProvider databaseStateProvider;
        private readonly ILockService lockService;

        public DatabaseConfigurationService(IConnectionStringProvider connectionStringProvider, ICryptographyService cryptographyService,
            IDatabaseStateProvider databaseStateProvider, ILockService lockService)
        {
            this.connectionStringProvider = connectionStringProvider;
            this.cryptographyService = cryptographyService;
            this.databaseStateProvider = databaseStateProvider;
            this.lockService = lockService;
        }

        /// <summary>
        /// Writes the values in one transaction (a null value removes its key). Refused while the database
        /// is closed or another user holds the lock of the licence settings.
        /// </summary>
        public void SetValues(IDictionary<string, string> values)
        {
            if (!databaseStateProvider.IsDatabaseOpened)
                throw new InvalidOperationException("Baza danych firmy nie jest otwarta.");
            if (!lockService.Lock(LockResource))
                throw new InvalidOperationException("Ustawienia licencji firmy zmienia inny użytkownik.");

            try
            {
                using (var connection = new SqlConnection(connectionStringProvider.AdministrationConnectionString))
                {
                    connection.Open();
                    using (var transaction = connection.BeginTransaction())
                    {
                        new SqlCommand("IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
                            "IF OBJECT_ID('SSCommon.STConfigData') IS NULL CREATE TABLE SSCommon.STConfigData ([Key] nvarchar(400) PRIMARY KEY, ValueType nvarchar(400) NULL, Value nvarchar(max) NULL)",
                            connection, transaction).ExecuteNonQuery();
                        foreach (var pair in values)
                        {
                            var command = new SqlCommand("DELETE FROM SSCommon.STConfigData WHERE [Key] = @key;" +
                                "IF @value IS NOT NULL INSERT INTO SSCommon.STConfigData ([Key], ValueType, Value) VALUES (@key, @type, @value)", connection, transaction);
                            command.Parameters.AddWithValue("@key", pair.Key);
                            command.Parameters.AddWithValue("@type", typeof(string).AssemblyQualifiedName);
                            command.Parameters.AddWithValue("@value", pair.Value == null ? (object)DBNull.Value : JsonConvert.SerializeObject(pair.Value));
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }
            }
            finally
            {
                lockService.Release(LockResource);
            }
        }
    }
}
