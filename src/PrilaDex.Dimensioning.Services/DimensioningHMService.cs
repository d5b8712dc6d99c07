using System;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// Runs the dimension workflow procedures (schema dim) of the trade module on the documents of
    /// one kind; the derived classes name the kind.
    /// </summary>
    public class DimensioningHMService : IDimensioningHMService
    {
        protected DimensioningHMService(string documentKind)
        {
            DocumentKind = documentKind;
        }

        /// <summary>The document kind that the dimension workflow is run for (SP, ZO, MZ, ZK, OF).</summary>
        public string DocumentKind { get; }

        /// <summary>
        /// Copies the dimensions of the base document (and of its lines) onto the document; with no
        /// base document (0 or null) the document gets its initial dimension values.
        /// </summary>
        public void CopyDimensionsFromBaseDocument(int documentId, int userId, int? baseDocumentId, string bindToken)
        {
            Execute("dim.DimWorkFlow_HM_DP",
                new SqlParameter("documentId", SqlDbType.Int) { Value = documentId },
                new SqlParameter("userId", SqlDbType.Int) { Value = userId },
                new SqlParameter("baseDocumentId", SqlDbType.Int) { Value = (object)baseDocumentId ?? DBNull.Value },
                new SqlParameter("bindToken", SqlDbType.VarChar, 255) { Value = (object)bindToken ?? DBNull.Value });
        }

        /// <summary>Sets the cost centre (MPK) dimension of the document's lines to the default of the department.</summary>
        public void OverwriteMpkWithDefaultValue(int documentId, int userId, int departmentId)
        {
            Execute("dim.DimWorkFlow_HM_MPK",
                new SqlParameter("documentId", SqlDbType.Int) { Value = documentId },
                new SqlParameter("documentKind", SqlDbType.VarChar, 10) { Value = DocumentKind },
                new SqlParameter("userId", SqlDbType.Int) { Value = userId },
                new SqlParameter("departmentId", SqlDbType.Int) { Value = departmentId });
        }

        /// <summary>Brings the dimensions of the document's lines in step with the saved lines.</summary>
        public void UpdateDocumentItems(int documentId)
        {
            Execute("dim.DimWorkFlow_HM_Items",
                new SqlParameter("documentId", SqlDbType.Int) { Value = documentId },
                new SqlParameter("documentKind", SqlDbType.VarChar, 10) { Value = DocumentKind });
        }

        /// <summary>
        /// Checks the dimensions of the document's lines; each row the procedure returns (line id,
        /// error flag, message) is one finding.
        /// </summary>
        public DimensionValidationResults ValidateDocumentItems(int documentId)
        {
            var results = new DimensionValidationResults();
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = new SqlCommand("dim.DimWorkFlow_HM_Validate", connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.Add(new SqlParameter("documentId", SqlDbType.Int) { Value = documentId });
                command.Parameters.Add(new SqlParameter("documentKind", SqlDbType.VarChar, 10) { Value = DocumentKind });
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        results.Add(new DimensionValidationResult
                        {
                            DocumentItemId = reader.GetInt32(0),
                            IsError = reader.GetBoolean(1),
                            Message = reader.IsDBNull(2) ? null : reader.GetString(2)
                        });
                    }
                }
            }
            return results;
        }

        private static void Execute(string procedure, params SqlParameter[] parameters)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = new SqlCommand(procedure, connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>Dimensioning of sale documents.</summary>
    public class DimensioningHMSPService : DimensioningHMService
    {
        public DimensioningHMSPService() : base("SP") { }
    }

    /// <summary>Dimensioning of foreign (customer) orders.</summary>
    public class DimensioningHMZOService : DimensioningHMService
    {
        public DimensioningHMZOService() : base("ZO") { }
    }

    /// <summary>Dimensioning of inventory (warehouse) documents.</summary>
    public class DimensioningHMMZService : DimensioningHMService
    {
        public DimensioningHMMZService() : base("MZ") { }
    }

    /// <summary>Dimensioning of purchase documents.</summary>
    public class DimensioningHMZKService : DimensioningHMService
    {
        public DimensioningHMZKService() : base("ZK") { }
    }

    /// <summary>Dimensioning of offers.</summary>
    public class DimensioningHMOffersService : DimensioningHMService
    {
        public DimensioningHMOffersService() : base("OF") { }
    }
}
