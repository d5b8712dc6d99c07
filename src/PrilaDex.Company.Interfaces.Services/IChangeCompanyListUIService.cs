/*
 * Declares showing the change-company list with open and close callbacks, and a change-company
 * request event whose handlers return a bool.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.Events;
using PrilaDex.Company.Interfaces.Services;
using System.Runtime.CompilerServices;
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface IChangeCompanyListUIService
    {
        void ChangeCompany(Action<string, string, string, string> openAction, Action closeAction);
        bool InvokeChangeCompanyRequest(object sender, ChangeCompanyLoginEventArgs args);
        event Func<object, ChangeCompanyLoginEventArgs, bool> ChangeCompanyRequest;
    }
}
