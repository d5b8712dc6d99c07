/*
 * Reads contractor bank accounts with raw SQL through Database.SqlQuery, passing the contractor
 * and account ids as SQL parameters. Two methods read the active rows of the table-valued function
 * ft_ContractorBankAccounts. The third joins the contractor to its banking info and accounts to
 * find the active account flagged IsDefaultForKsef. Every result is materialized before its
 * context is disposed.
 */
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorBankAccountRepository : IContractorBankAccountRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public ContractorBankAccountRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public IEnumerable<ContractorBankAccount> GetBankAccounts(int contractorId)
        {
            using (var ctx = this.tradeDbContextFactory.Create())
            {
                // The flags are cast to BIT so they map onto bool properties. Only rows whose
                // IsActive equals 'true' are returned.
                string queryString =
                    @"SELECT Id, AccountNo, VerificationDate,  CAST(IsInTaxPayerRegistry AS BIT) IsInTaxPayerRegistry, CAST(IsDefault AS BIT) IsDefault FROM SSCommon.ft_ContractorBankAccounts(@contractorId) where IsActive = 'true'";

                // ToList runs the query while the context is open, and the SQL parameter fills
                // @contractorId.
                var bankAccounts = ctx.Database.SqlQuery<ContractorBankAccount>(queryString,
                    new System.Data.SqlClient.SqlParameter("@contractorId", contractorId)).ToList();

                return bankAccounts;
            }
        }

        public ContractorBankAccountDefaultToKsef GetBankAccountDefaultToKsef(int contractorId)
        {
            using (var ctx = this.tradeDbContextFactory.Create())
            {
                // The joins keep only accounts that are both active and marked default for KSeF. A
                // contractor without such an account yields no row.
                string queryString =
                    $@"
                SELECT
	                acc.[AccountNo] AS AccountNo,
	                acc.[BankName] AS BankName,
	                acc.[SWIFT_BIC] AS Swift
                FROM [SSCommon].[STContractors] ctr
                INNER JOIN [SSCommon].[STBankingInfos] bi ON bi.[Guid] = ctr.[BankingInfoGuid]
                INNER JOIN [SSCommon].[STAccounts] acc ON acc.[BankingInfosGuid] = bi.[Guid]
	                AND acc.[Active] = 1
	                AND acc.[IsDefaultForKsef] = 1 
                WHERE ctr.Id = @contractorId ";

                var param = new System.Data.SqlClient.SqlParameter("@contractorId", contractorId);
                // SqlQuery is deferred, and the FirstOrDefault below runs it inside the using
                // block.
                var result = ctx.Database.SqlQuery<ContractorBankAccountDefaultToKsef>(queryString, param);

                // Returns null when no row matches. The query has no ORDER BY, so if several rows
                // match, the database decides which one comes first.
                return result.FirstOrDefault();
            }
        }

        public ContractorBankAccountDetails GetBankAccountDetails(int contractorId, int bankAccountId)
        {
            // Non-positive ids return null without opening a context.
            if (contractorId <= 0 || bankAccountId <= 0) return null;

            using (var ctx = this.tradeDbContextFactory.Create())
            {
                // Each CASE turns a flag into bit 1 only when it equals 'true'. Any other value,
                // including NULL, becomes 0. Only an active account with the requested Id can
                // match.
                string queryString =
                    $@"
                SELECT TOP 1
                       Id,
                       Guid,
                       AccountName,
                       AccountNo,
                       BankName,
                       SwiftBicNumber,
                       CASE WHEN IsActive = 'true' THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsActive,
                       CASE WHEN IsDefault = 'true' THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsDefault,
                       CASE WHEN IsVatAccount = 'true' THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsVatAccount,
                       CASE WHEN IsElectronic = 'true' THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsElectronic,
                       CASE WHEN IsInTaxPayerRegistry = 'true' THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsInTaxPayerRegistry,
                       IsInTaxPayerRegistryStatus,
                       VerificationDate
                FROM SSCommon.ft_ContractorBankAccounts(@contractorId)
                WHERE IsActive = 'true' AND Id = @bankAccountId";

                // Each placeholder has its own parameter object, matched by name to @contractorId
                // and @bankAccountId.
                var contractorIdParam = new System.Data.SqlClient.SqlParameter("@contractorId", contractorId);
                var bankAccountIdParam = new System.Data.SqlClient.SqlParameter("@bankAccountId", bankAccountId);
                var result = ctx.Database.SqlQuery<ContractorBankAccountDetails>(queryString, contractorIdParam, bankAccountIdParam);

                // Returns null when the account is inactive, belongs to no such contractor or does
                // not exist.
                return result.FirstOrDefault();
            }
        }
    }
}
