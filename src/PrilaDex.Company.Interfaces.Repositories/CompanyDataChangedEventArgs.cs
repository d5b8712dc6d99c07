/*
 * Event data with no members, raised after each ModifyCompanyData store.
 */
using System;

namespace PrilaDex.Company.Interfaces.Repositories
{
    public class CompanyDataChangedEventArgs : EventArgs
    {
    }
}
