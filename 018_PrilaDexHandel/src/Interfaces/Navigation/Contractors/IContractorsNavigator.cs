/*
 * Shows a dialog for choosing one of a contractor's bank account numbers and returns the choice as
 * a string.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Navigation.Contractors
{
    public interface IContractorsNavigator
    {
        string ShowBankAccountNumberSelectionDialog(string contractorName, List<string> bankAccountNumbers);
    }
}
