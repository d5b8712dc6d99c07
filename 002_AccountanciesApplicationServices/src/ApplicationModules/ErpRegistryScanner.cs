/*
 * Finds install folders of matching programs in the Windows uninstall registry and yields, for
 * every match, one candidate executable path per module. Scan opens the Uninstall subkey under the
 * supplied software key, reads each entry's DisplayName and InstallLocation, and joins the
 * lowercased location with each module's default exe file name. Results come lazily through yield,
 * so no work runs, and neither argument check throws its AmException, until the caller starts
 * enumerating.
 */
using System.Collections.Generic;
using System.IO;
using Accountancies.Interfaces.ApplicationModules;
using Microsoft.Win32;

namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class ErpRegistryScanner : IExecutablesScanner<RegistryInputData>
    {
        #region Public methods

        public IEnumerable<ExecutablesScannerOutputItem> Scan(RegistryInputData input)
        {
            if (input == null || input.LocalMachineSoftwareRegistryKey == null)
                throw new AmException("Parametr \"LocalMachineSoftwareRegistryKey\" nie może być pusty.");

            var uninstallKey = input.LocalMachineSoftwareRegistryKey
                .OpenSubKey(UninstallRegistrySubKeyName);
            if (uninstallKey == null)
                throw new AmException("Błąd odczytu klucza \"{0}\".", UninstallRegistrySubKeyName);

            // Any entry that cannot be opened or read is skipped by the catch below, so one broken
            // entry never ends the scan.
            var pcSubKeyNames = uninstallKey.GetSubKeyNames();
            foreach (var pcSubKeyName in pcSubKeyNames)
            {
                string location;
                try
                {
                    var pcSubKey = uninstallKey.OpenSubKey(pcSubKeyName);
                    if (pcSubKey == null)
                        continue;
                    var displayName = pcSubKey.GetValue(DetectedValueName);
                    // Entries with no DisplayName, or one not starting with the fixed prefix, are
                    // skipped; StartsWith here is case-sensitive.
                    if (displayName == null || !displayName.ToString().StartsWith(DetectedValueStartWithString))
                        continue;
                    var locationValue = pcSubKey.GetValue(LocationValueName);
                    if (locationValue == null)
                        continue;
                    // Only the folder is lowercased; the exe name keeps its case, e.g. C:\Prog\ERP
                    // with amfkSQL.exe gives c:\prog\erp\amfkSQL.exe.
                    location = locationValue.ToString().ToLower();
                }
                catch
                {
                    continue;
                }
                // Each module is paired with each matching entry without checking that the file
                // exists, so two matching entries give two paths per module; ModuleExecutableInfos
                // must be non-null.
                foreach (var moduleExeInfo in input.ModuleExecutableInfos)
                {
                    string filePath;
                    try
                    {
                        // Path.Combine throws on a null or invalid-character name, and such a
                        // module is skipped silently.
                        filePath = Path.Combine(location, moduleExeInfo.ExeDefaultFileName);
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
        }

        #endregion

        #region Fields

        private const string UninstallRegistrySubKeyName = @"Microsoft\Windows\CurrentVersion\Uninstall";
        private const string DetectedValueName = "DisplayName";
        private const string DetectedValueStartWithString = "Sage Symfonia ERP ";
        private const string LocationValueName = "InstallLocation";

        #endregion
    }
}
