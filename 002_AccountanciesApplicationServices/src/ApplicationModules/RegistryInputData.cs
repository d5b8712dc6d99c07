/*
 * Input for the registry scanners: the software key to search under and the modules to resolve.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class RegistryInputData
    {
        public RegistryKey LocalMachineSoftwareRegistryKey { get; set; }
        public ICollection<ModuleExecutableInfo> ModuleExecutableInfos { get; set; }
    }
}
