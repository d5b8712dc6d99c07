/*
 * Root user-settings category for this application. It derives from Category, implements
 * IApplicationRootUserSettings and exposes three section objects as settable properties, each
 * marked with a Section attribute that carries a Polish title and a number.
 */
using PrilaDex.Common.Interfaces.Attributes.UserSettings;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Interfaces.UserSettingsDefinitions.Sections;
using PrilaDex.Handel.ApplicationLayer.Sections;
using PrilaDex.Subjects.Interfaces.UserSettingsDefinitions.Sections;

namespace PrilaDex.Handel.ApplicationLayer.UserSettings
{
    public class HmUserSettings : Category, IApplicationRootUserSettings
    {
        [Section("Kartoteki", 11)]
        public CardIndices CardIndices { get; set; }

        [Section("Weryfikacja rachunków bankowych kontrahenta", 14)]
        public ContractorBankAccountsVerification ContractorBankAccountsVerification { get; set; }

        [Section("Rozpisanie kosztu zakupu na dokumenty przyjęcia", 17)]
        public SettingsOfRewriteCostsOnDocuments SettingsOfRewriteCostsOnDocuments { get; set; }
    }
}
