/*
 * Lists the assemblies that scripts are compiled against, which ScriptingService turns into a list
 * of file locations. GetAssemblies is a lazy iterator. It first yields the assemblies that define
 * a fixed set of framework, WinForms, DevExpress and scripting types. It then yields every .dll
 * and .exe under the Modules\PZF\Scripting folder, searched recursively, if that folder exists.
 * Last come the PrilaDex.Manufacturing assemblies in the executing assembly's own directory.
 * Nothing is loaded until the sequence is enumerated, and each new enumeration repeats the scans
 * and LoadFrom calls.
 */
using DevExpress.Data;
using DevExpress.Printing.Core.Native;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraReports.UI;
using DevExpress.Xpo;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.References;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.Core.Services.Scripting
{
    public class ScriptingReferencesService : IScriptingReferencesService
    {
        public IEnumerable<Assembly> GetAssemblies()
        {
            // Each fixed type is only a handle to reach its containing assembly; nothing here
            // removes repeats, so two types from one assembly yield it twice.
            yield return Assembly.GetAssembly(typeof(int));
            yield return Assembly.GetAssembly(typeof(MessageBox));
            yield return Assembly.GetAssembly(typeof(Bitmap));
            yield return Assembly.GetAssembly(typeof(Enumerable));
            yield return Assembly.GetAssembly(typeof(XtraReport));
            yield return Assembly.GetAssembly(typeof(IScript));
            yield return Assembly.GetAssembly(typeof(Constraint));
            yield return Assembly.GetAssembly(typeof(LayoutControl));
            yield return Assembly.GetAssembly(typeof(AreaChartRangeControlClientView));
            yield return Assembly.GetAssembly(typeof(HotTrackFrame));
            yield return Assembly.GetAssembly(typeof(XPBaseObject));
            yield return Assembly.GetAssembly(typeof(IdGenerator));
            yield return Assembly.GetAssembly(typeof(RibbonControl));
            yield return Assembly.GetAssembly(typeof(AsyncServerModeListSourceRowsKeeperEx));
            yield return Assembly.GetAssembly(typeof(XtraForm));
            yield return Assembly.GetAssembly(typeof(INotifyPropertyChanged));

            // The folder is built with backslash separators relative to the directory of the
            // executing assembly, so it always sits below the application folder.
            var modulesScriptingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Modules\PZF\Scripting\";

            var modulesScriptingDirectoryInfo = new DirectoryInfo(modulesScriptingPath);
            var directionInfoExecutingAssembly = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\");

            // When the folder is missing the module scan is skipped entirely and no exception is
            // raised; only the manufacturing scan follows.
            if (modulesScriptingDirectoryInfo.Exists)
            {
                foreach (var assembly in this.LoadAssembliesFromDirectory(modulesScriptingDirectoryInfo))
                {
                    yield return assembly;
                }
            }

            // This scan always runs, after the module assemblies.
            foreach (var assembly in this.LoadManufacturingAssemblliesFromDirectory(directionInfoExecutingAssembly))
            {
                yield return assembly;
            }
        }

        /// <summary>
        /// Wczytaj zbiory z podanej lokalizacji.
        /// </summary>
        public IEnumerable<Assembly> LoadManufacturingAssemblliesFromDirectory(DirectoryInfo di)
        {
            // Matches files named PrilaDex.Manufacturing*.dll in the top directory.
            var dis = new[] {
                  "*.dll"
           }.SelectMany(i => di.GetFiles("PrilaDex.Manufacturing*." + i))
            .ToArray();
            // The search pattern built above is "PrilaDex.Manufacturing*.*.dll", and GetFiles
            // without a SearchOption looks in the given directory only, not in subfolders.
            foreach (var di1 in dis)
            {
                // LoadFrom throws for a file that is not a managed assembly, and the exception
                // reaches whoever is enumerating, ending the sequence there.
                yield return Assembly.LoadFrom(di1.FullName);
            }
        }

        /// <summary>
        /// Wczytaj zbiory z podanej lokalizacji.
        /// </summary>
        public IEnumerable<Assembly> LoadAssembliesFromDirectory(DirectoryInfo di)
        {
            // Every .dll and every .exe in the directory and all its subdirectories is collected.
            // ToArray fixes the file list before the first assembly is loaded.
            var dis = new[] {
                  "*.dll"
                , "*.exe"
            }.SelectMany(i => di.GetFiles(i, SearchOption.AllDirectories))
                .ToArray();
            foreach (var di1 in dis)
            {
                // Each file is loaded into the process with LoadFrom as the caller advances; a
                // file that is not a managed assembly makes LoadFrom throw at that step.
                yield return Assembly.LoadFrom(di1.FullName);
            }
        }
    }
}
