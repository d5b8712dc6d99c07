using PrilaDex.Common.Interfaces.UserSettings;

namespace PrilaDex.Subjects.Interfaces.UserSettingsDefinitions.Sections
{
    /// <summary>
    /// The user settings of the verification of contractors' bank accounts.
    /// </summary>
    public class ContractorBankAccountsVerification : Section
    {
    }
}
