using PrilaDex.Common.Interfaces.UserSettings;

namespace PrilaDex.Common.Interfaces.UserSettingsDefinitions.Sections
{
    /// <summary>
    /// The user settings of the card indexes.
    /// </summary>
    public class CardIndices : Section
    {
        public Setting<bool> ShowFilterPerColumn { get; set; } = new Setting<bool>(false);
    }
}
