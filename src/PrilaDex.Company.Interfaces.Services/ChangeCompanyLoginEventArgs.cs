/*
 * Defines event arguments that carry no data beyond EventArgs itself.
 */
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public class ChangeCompanyLoginEventArgs : EventArgs
    {
    }
}
