using System;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>An account number checked against the chart of accounts (FK.konta) of the current year.</summary>
    public class BookingAccountValidatorService : IBookingAccountValidatorService
    {
        private readonly IDateProvider dateProvider;

        public BookingAccountValidatorService(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        /// <summary>True when the chart holds the account.</summary>
        public bool ValidateBookingAccount(string account) =>
            !string.IsNullOrEmpty(account) && Convert.ToInt32(FkSql.Scalar("SELECT COUNT(*) FROM FK.konta WHERE rokId = @p0 AND konto = @p1", dateProvider.GetCurrentYearId(), account)) > 0;

        /// <summary>True when the account is a profit and loss (result) account of the chart.</summary>
        public bool CheckIfProfitLossAccount(string account) =>
            Convert.ToInt32(FkSql.Scalar("SELECT COUNT(*) FROM FK.konta WHERE rokId = @p0 AND konto = @p1 AND wynikowe = 1", dateProvider.GetCurrentYearId(), account)) > 0;
    }
}
