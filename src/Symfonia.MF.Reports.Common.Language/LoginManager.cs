namespace Symfonia.MF.Reports.Common.Language
{
    /// <summary>The texts of the terminal's log-on, in the chosen language.</summary>
    public class LoginManager : LanguageManagerBase
    {
        public string CheckingLicence => Get();
    }
}
