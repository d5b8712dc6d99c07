/*
 * Asks the database which advance invoice document type follows from a given foreign order. It
 * calls a SQL Server function through a fresh trade context on each call and returns the
 * function's scalar result as text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    [ExcludeFromCodeCoverage]
    public class AdvanceInvoiceTypeService : IAdvanceInvoiceTypeService
    {
        public string GetAdvanceInvoiceTypeFromForeignOrderType(int documentId, short baseType, bool getFinal)
        {
            using (TradeDbContext context = new TradeDbContext())
            {
                // The function's return value lands in this output parameter, which is why the
                // command is written as 'exec @docTypeShortcut = ...'. Its size of 40 limits the
                // text that is read back.
                SqlParameter returnValue = new SqlParameter("@docTypeShortcut", SqlDbType.VarChar, 40) { Direction = ParameterDirection.Output };
                context.Database.ExecuteSqlCommand("exec @docTypeShortcut = HM.fnGetAdvanceInvoiceTypeFromForeignOrderType @documentId, @baseType, @getFinal", returnValue,
                    new SqlParameter("documentId", SqlDbType.Int) { Value = documentId },
                    new SqlParameter("baseType", SqlDbType.SmallInt) { Value = baseType },
                    new SqlParameter("getFinal", SqlDbType.Bit) { Value = getFinal });
                // Convert.ToString turns a DBNull or null output into an empty string instead of
                // throwing.
                return Convert.ToString(returnValue.Value);
            }
        }
    }
}
