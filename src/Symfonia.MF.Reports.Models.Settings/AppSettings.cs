namespace Symfonia.MF.Reports.Models.Settings
{
    /// <summary>The terminal's settings, by group.</summary>
    public class AppSettings
    {
        public GeneralSettings GeneralSettings { get; set; } = new GeneralSettings();
    }

    public class GeneralSettings
    {
        /// <summary>Whether documents already posted may be corrected.</summary>
        public bool GeneralSettingAbilityToCorrectPostedDocuments { get; set; }
    }
}
