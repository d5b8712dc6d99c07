/*
 * Finds Prism module types among plug-in assemblies. Each *.dll in the folder, not its subfolders,
 * is loaded, and its public types implementing an interface named like IModule are yielded lazily.
 * Loading happens only as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Practices.Prism.Modularity;
using PrilaDex.Reports.Services.Interfaces.Api.ModuleLoaders;

namespace PrilaDex.Reports.Services.Services.Api.ModuleLoader
{
    public class ModuleLoader : IModuleLoader
    {
        public IEnumerable<Type> GetExternalModulesType(string path)
        {
            foreach (var dll in Directory.GetFiles(path.ToLower(), "*.dll"))
            {
                var assembly = Assembly.LoadFile(Path.GetFullPath(dll));
                foreach (var exportedType in assembly.ExportedTypes)
                {
                    if (exportedType.GetInterface(typeof(IModule).Name) != null)
                        yield return exportedType;
                }
            }
        }
    }
}
