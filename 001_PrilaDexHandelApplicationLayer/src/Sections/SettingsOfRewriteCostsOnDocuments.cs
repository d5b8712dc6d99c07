/*
 * Declares a user-settings section with one boolean option, off by default, for rewriting costs
 * automatically after a purchase document is issued.
 */
using PrilaDex.Common.Interfaces.Attributes.UserSettings;
using PrilaDex.Common.Interfaces.UserSettings;

namespace PrilaDex.Handel.ApplicationLayer.Sections
{
    public class SettingsOfRewriteCostsOnDocuments : Section
    {
        [Setting("Automatycznie po wystawieniu dokumentu zakupu ze statusem \"Nierozliczono wartościowo\"", 12)]
        public Setting<bool> RewriteCostAutomatically { get; set; } = Settings.Default(false);
    }
}
