/*
 * Each property returns a fixed Polish literal on every read; nothing is loaded or translated at
 * run time.
 */
namespace Accountancies.BusinessServices.Resources
{
    /// <summary>
    /// Texts of the program's message boxes.
    /// </summary>
    public static class StatementResource
    {
        public static string ApplicationName => "Asystent";

        public static string FoundNewApplications => "Znaleziono nowe aplikacje.";

        public static string NotFoundNewApplications => "Nie znaleziono nowych aplikacji.";

        /// <summary>
        /// A yes/no question, unlike the three statements above.
        /// </summary>
        public static string ModifiedDateWhetherSave => "Dane zostały zmodyfikowane. Czy zapisać zmiany?";
    }
}
