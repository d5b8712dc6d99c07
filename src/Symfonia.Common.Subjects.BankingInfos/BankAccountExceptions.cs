using System;

namespace Symfonia.Common.Subjects.BankingInfos
{
    /// <summary>A bank account number that is not a valid NRB/IBAN.</summary>
    public class BankAccountValidationException : Exception
    {
        public BankAccountValidationException(string message) : base(message) { }
    }

    /// <summary>A bank account given twice for one subject.</summary>
    public class BankAccountDuplicateException : Exception
    {
        public BankAccountDuplicateException(string message) : base(message) { }
    }
}
