/*
 * Yields an executable path for each module that has its own subkey under a fixed registry branch
 * of the supplied software key. For every module, the subkey named after its ShortName is opened,
 * its Path value read, lowercased and joined with the module's default exe file name. As an
 * iterator it does no work, and throws none of its AmExceptions, until enumerated.
 */
using System.Collections.Generic;
using System.IO;
using Accountancies.Interfaces.ApplicationModules;
using Microsoft.Win32;

namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class PremiumRegistryScanner : IExecutablesScanner<RegistryInputData>
    {
        #region Public methods

        public IEnumerable<ExecutablesScannerOutputItem> Scan(RegistryInputData input)
        {
            if (input == null || input.LocalMachineSoftwareRegistryKey == null)
                throw new AmException("Parametr \"LocalMachineSoftwareRegistryKey\" nie może być pusty.");
            var symfoniaKey = input.LocalMachineSoftwareRegistryKey.OpenSubKey(SymfoniaRegistrySubKeyName);
            if (symfoniaKey == null)
                throw new AmException("Błąd odczytu klucza \"{0}\".", SymfoniaRegistrySubKeyName);

            foreach (var moduleExeInfo in input.ModuleExecutableInfos)
            {
                string filePath;
                try
                {
                    // Lookup is by ShortName, so two modules sharing a ShortName resolve to the
                    // same subkey and folder; a missing subkey or value just skips the module.
                    var subKey = symfoniaKey.OpenSubKey(moduleExeInfo.ShortName);
                    if (subKey == null)
                        continue;
                    var locationValue = subKey.GetValue(LocationValueName);
                    if (locationValue == null)
                        continue;
                    filePath = Path.Combine(locationValue.ToString().ToLower(), moduleExeInfo.ExeDefaultFileName);
                }
                catch
                {
                    continue;
                }
                yield return new ExecutablesScannerOutputItem
                {
                    ShortName = moduleExeInfo.ShortName,
                    ExePath = filePath
                };
            }
        }

        #endregion

        #region Fields

        private const string SymfoniaRegistrySubKeyName = "Symfonia";
        private const string LocationValueName = "Path";

        #endregion
    }
}
