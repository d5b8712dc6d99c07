/*
 * Pairs a module's short name with the executable file name that scanners look for.
 */
namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class ModuleExecutableInfo
    {
        #region Properties

        public string ShortName { get; set; }
        public string ExeDefaultFileName { get; set; }    // np. "amfk.exe"

        #endregion
    }
}
