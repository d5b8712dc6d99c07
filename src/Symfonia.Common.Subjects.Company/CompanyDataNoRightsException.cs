using System;

namespace Symfonia.Common.Subjects.Company
{
    /// <summary>The logged user has no right to change the company's data.</summary>
    public class CompanyDataNoRightsException : Exception
    {
        public CompanyDataNoRightsException()
            : base("Nie masz uprawnień do zmiany danych firmy.")
        {
        }
    }
}
