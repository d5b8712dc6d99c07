using System;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>The financial year and posting date the user works in.</summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();
        string GetCurrentYear();
        DateTime GetCurrentPostingDate();
        void SetCurrentPostingDate(DateTime postingDate);
    }
}
