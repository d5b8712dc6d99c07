/*
 * Stores advance-invoice parameters for a sale document by calling the stored procedure
 * HM.AddParametersAdvanceInvoice through a plain ADO.NET command built on the context's
 * connection. Both public methods send the same four parameters: sale document id, description
 * type, payment breakdown and amount. They differ only in where those values come from. Each call
 * creates its own context from the factory and opens and closes the connection around a single
 * non-query execution.
 */
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    [ExcludeFromCodeCoverage]
    public class ParametersAdvanceInvoiceRepository : IParametersAdvanceInvoiceRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        public ParametersAdvanceInvoiceRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public void AddParametersAdvanceInvoice(int docId, AdvanceInvoiceParameters advanceInvoiceParameters)
        {
            // The description type and payment breakdown are unwrapped by casting to
            // ISimpleTypeWrapper<int>. An object that does not implement that interface throws
            // InvalidCastException before any database work starts.
            var advanceInvoiceDescriptionType = ((ISimpleTypeWrapper<int>)advanceInvoiceParameters.AdvanceInvoiceDescriptionType).Value;

            var paymentBreakdown = ((ISimpleTypeWrapper<int>)advanceInvoiceParameters.AdvanceInvoicePaymentBreakdown).Value;

            // All three values are read before the context is created, so a failure while reading
            // them happens before any connection exists.
            var amount = advanceInvoiceParameters.AdvanceInvoiceAmount.Value;
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var command = tradeDbContext.Database.Connection.CreateCommand();
                command.CommandText = "[HM].[AddParametersAdvanceInvoice]";
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@saleDocumentId", docId));
                command.Parameters.Add(new SqlParameter("@descriptionType", advanceInvoiceDescriptionType));
                command.Parameters.Add(new SqlParameter("@paymentBreakdown", paymentBreakdown));
                command.Parameters.Add(new SqlParameter("@amount", amount));

                // A command created from Database.Connection does not open the connection for you,
                // so it is opened here and closed after ExecuteNonQuery returns.
                command.Connection.Open();
                command.ExecuteNonQuery();
                command.Connection.Close();
            }
        }

        public void AddParametersAdvanceInvoiceCorrection(int docId, AdvanceInvoiceCorrectionParameters advanceInvoiceCorrectionParameters)
        {
            // The correction path always sends description type 1 rather than reading it from the
            // parameters object. Only the payment breakdown and the amount come from the
            // correction's PaymentBreakdown and CorrectionAmount.
            var descriptionType = 1;

            var paymentBreakdown = ((ISimpleTypeWrapper<int>)advanceInvoiceCorrectionParameters.PaymentBreakdown).Value;

            var amount = advanceInvoiceCorrectionParameters.CorrectionAmount.Value;
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var command = tradeDbContext.Database.Connection.CreateCommand();
                // Corrections go through the same stored procedure and the same parameter names as
                // AddParametersAdvanceInvoice.
                command.CommandText = "[HM].[AddParametersAdvanceInvoice]";
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@saleDocumentId", docId));
                command.Parameters.Add(new SqlParameter("@descriptionType", descriptionType));
                command.Parameters.Add(new SqlParameter("@paymentBreakdown", paymentBreakdown));
                command.Parameters.Add(new SqlParameter("@amount", amount));

                command.Connection.Open();
                command.ExecuteNonQuery();
                command.Connection.Close();
            }
        }
    }
}
