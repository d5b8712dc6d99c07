using Symfonia.MF.Reports.Common.Language;

namespace Symfonia.MF.Reports.Common.Language.MainManager
{
    /// <summary>The texts of the terminal in the chosen language, by group.</summary>
    public interface ILanguageManager
    {
        CommonManager CommonManager { get; }

        LoginManager LoginManager { get; }
    }
}
