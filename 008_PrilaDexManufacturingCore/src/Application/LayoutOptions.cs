/*
 * Writes and reads a layout version marker in the current user's program registry key.
 * SaveLayoutVersion always writes the fixed text "2020.5" under the given value name and ignores
 * any error; LoadLayoutVersion returns the stored value as text.
 */
using Microsoft.Win32;
using PrilaDex.Manufacturing.Core;

namespace PrilaDex.Manufacturing.Core.Application
{
    public class LayoutOptions
    {
        
        public static void SaveLayoutVersion(string keyName)
        {
            try
            {
                using (RegistryKey _ProgramRegistryKey = Registry.CurrentUser.CreateSubKey(Globals.GetProgramRegistryKey()))
                    _ProgramRegistryKey.SetValue(keyName, "2020.5");
            }
            catch
            {
            }
        }

        public static string LoadLayoutVersion(string keyName)
        {   
            // Stays empty when the key or the value does not exist, so callers get "" rather than
            // null.
            string s = "";
            using (RegistryKey _ProgramRegistryKey = Registry.CurrentUser.OpenSubKey(Globals.GetProgramRegistryKey()))
            {
                if (_ProgramRegistryKey != null && _ProgramRegistryKey.GetValue(keyName) != null)
                    s = _ProgramRegistryKey.GetValue(keyName).ToString();
            }
            return s;
                
        }


    }
}
