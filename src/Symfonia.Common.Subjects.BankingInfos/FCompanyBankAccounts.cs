using System;

namespace Symfonia.Common.Subjects.BankingInfos
{
    /// <summary>The company's own bank accounts, kept as elements of a dictionary.</summary>
    public static class FCompanyBankAccounts
    {
        /// <summary>The dictionary (element kind) of the company's bank accounts.</summary>
        public static readonly Guid DictGuid = new Guid("{5A1D7E10-0000-4000-8000-000000004001}");
    }
}
