namespace Symfonia.MF.Reports.Common.Language.MainManager
{
    /// <summary>The texts of the terminal, one group of each kind; a text not loaded shows as its key.</summary>
    public class LanguageManager : ILanguageManager
    {
        public CommonManager CommonManager { get; } = new CommonManager();

        public LoginManager LoginManager { get; } = new LoginManager();
    }
}
