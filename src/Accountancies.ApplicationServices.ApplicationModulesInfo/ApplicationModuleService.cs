/*
 * Builds the set of known modules from a fixed list of workers. It matches them against rows in
 * the program's database and looks for each module's executable in the registry and in shortcuts.
 * Load and Save round-trip module paths through the ApplicationModules table, matching rows to
 * workers by a key rebuilt from each row's product line and short name. The scan methods group
 * workers by product line and query the sources for that line, registry first and shortcuts after.
 * Each worker gets the first candidate path that names its executable and exists on disk. A source
 * that throws is logged and contributes nothing, so the other sources still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Accountancies.ApplicationServices.ApplicationModules;
using Accountancies.ApplicationServices.ApplicationModules.Workers;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Entities;
using Accountancies.BusinessServices.Enums;
using Accountancies.DAL;
using Accountancies.Interfaces.ApplicationModules;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Win32;

namespace Accountancies.ApplicationServices.ApplicationModulesInfo
{
    /// <summary>
    /// The modules the program knows (one worker each), keyed by the worker's key
    /// ("SymfoniaErp_FKF"): their stored paths (the program's database) and the executables found
    /// on this machine. The Symfonia registry branch is read for the Podatki line, the uninstall
    /// entries for the Evnedor line, the shortcuts for every line.
    /// </summary>
    public class ApplicationModuleService : IApplicationModuleService
    {
        private const string AdministrationShortName = "ADM";

        /// <summary>
        /// Passed to the shortcut scanner and used by Run to log failed sources.
        /// </summary>
        private readonly ILoggerFacade loggerFacade;

        public ApplicationModuleService(ILoggerFacade loggerFacade)
        {
            this.loggerFacade = loggerFacade;
        }

        /// <summary>
        /// Builds a fresh list of the 18 workers on every call and normalizes each one before its
        /// key or names are read, so callers never share worker instances.
        /// </summary>
        private static List<BaseWorker> CreateWorkers()
        {
            var workers = new List<BaseWorker>
            {
                new AdmWorker(), new EdsWorker(), new FkfWorker(), new Fkf4Sage50cWorker(), new FkpWorker(),
                new H50_4Sage50cWorker(), new HmfWorker(), new HmpWorker(), new KdpWorker(), new KipWorker(),
                new Kip4KipWorker(), new MkpWorker(), new RdfWorker(), new Rdf4KipWorker(), new Rdf4Sage50cWorker(),
                new StfWorker(), new Stf4Sage50cWorker(), new StpWorker()
            };
            workers.ForEach(w => w.Normalize());
            return workers;
        }

        /// <summary>
        /// A null path becomes an empty string, so callers can test Path for emptiness without
        /// checking for null.
        /// </summary>
        private static ApplicationModuleDto ToDto(BaseWorker worker, string path)
        {
            return new ApplicationModuleDto
            {
                ShortName = worker.ShortName,
                FullName = worker.FullName,
                ExeFileName = worker.ExeFileName,
                ProductLine = worker.ProductLine.GetRegistryBranchName(),
                Path = path ?? string.Empty
            };
        }

        /// <summary>
        /// Spaces are stripped from the product line and the short name is upper-cased before the
        /// key is built, so a stored row with "fkf" and a spaced line name still matches a worker
        /// with "FKF".
        /// </summary>
        private static string KeyOf(string productLine, string shortName)
        {
            return BaseWorker.GetWorkerKey((productLine ?? string.Empty).Replace(" ", ""), (shortName ?? string.Empty).ToUpper());
        }

        /// <summary>
        /// Every known module, with the path stored for it (empty when none is).
        /// </summary>
        public Dictionary<string, ApplicationModuleDto> Load()
        {
            // Rows are read untracked because Load only copies values into new DTOs and never
            // writes back.
            List<ApplicationModule> stored;
            using (var context = new AccountanciesDbContext())
                stored = context.ApplicationModules.AsNoTracking().ToList();
            var result = new Dictionary<string, ApplicationModuleDto>();
            foreach (var worker in CreateWorkers())
            {
                // Stored rows whose key matches no worker are ignored, and a worker with no row
                // still appears with an empty path.
                var row = stored.FirstOrDefault(m => KeyOf(m.ProductLine, m.ShortName) == worker.Key);
                var dto = ToDto(worker, row?.Path);
                // A non-empty executable name saved for the row overrides the worker's default
                // name.
                if (row != null && !string.IsNullOrEmpty(row.ExeFileName))
                    dto.ExeFileName = row.ExeFileName;
                result[worker.Key] = dto;
            }
            return result;
        }

        /// <summary>
        /// Stores each module's executable name and path, one row per key.
        /// </summary>
        public void Save(Dictionary<string, ApplicationModuleDto> applicationModules)
        {
            using (var context = new AccountanciesDbContext())
            {
                // Rows are tracked here, so changing their properties is enough for SaveChanges to
                // update them.
                var stored = context.ApplicationModules.ToList();
                foreach (var item in applicationModules)
                {
                    // Null entries are skipped, leaving any existing row for that key untouched.
                    if (item.Value == null)
                        continue;
                    var row = stored.FirstOrDefault(m => KeyOf(m.ProductLine, m.ShortName) == item.Key);
                    if (row == null)
                    {
                        row = new ApplicationModule();
                        context.ApplicationModules.Add(row);
                        // The new row is also added to the local list, so lookups for later keys
                        // see rows that are pending insert.
                        stored.Add(row);
                    }
                    row.ShortName = item.Value.ShortName;
                    row.FullName = item.Value.FullName;
                    row.ProductLine = item.Value.ProductLine;
                    row.ExeFileName = item.Value.ExeFileName;
                    row.Path = item.Value.Path;
                }
                // All inserts and updates are committed together at the end. Rows for keys absent
                // from the dictionary are kept, not deleted.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Every module of the line (all lines for All) but the administration modules, with the
        /// first existing executable found for it, or an empty path.
        /// </summary>
        public Dictionary<string, ApplicationModuleDto> ScanForExecutables(ModuleProductLineEnum productLine = ModuleProductLineEnum.All)
        {
            // Workers with the administration short name are excluded. For a specific line, only
            // that line's workers are scanned.
            return Scan(CreateWorkers().Where(w => w.ShortName != AdministrationShortName
                && (productLine == ModuleProductLineEnum.All || w.ProductLine == productLine)));
        }

        /// <summary>
        /// The administration module of the line: its stored path, else the executable found.
        /// </summary>
        public Dictionary<string, ApplicationModuleDto> ScanForAdministrationService(ModuleProductLineEnum productLine)
        {
            var workers = CreateWorkers().Where(w => w.ShortName == AdministrationShortName && w.ProductLine == productLine).ToList();
            var stored = Load();
            var result = new Dictionary<string, ApplicationModuleDto>();
            var toScan = new List<BaseWorker>();
            foreach (var worker in workers)
            {
                ApplicationModuleDto dto;
                // A stored path is trusted only if the file still exists. Otherwise the worker is
                // rescanned, for example after the module was moved or uninstalled.
                if (stored.TryGetValue(worker.Key, out dto) && !string.IsNullOrWhiteSpace(dto.Path) && File.Exists(dto.Path))
                    result[worker.Key] = dto;
                else
                    toScan.Add(worker);
            }
            // Scan results are written after the stored ones, but the two sets never share a key
            // because each worker goes into only one of them.
            foreach (var found in Scan(toScan))
                result[found.Key] = found.Value;
            return result;
        }

        private Dictionary<string, ApplicationModuleDto> Scan(IEnumerable<BaseWorker> workers)
        {
            var result = new Dictionary<string, ApplicationModuleDto>();
            foreach (var line in workers.GroupBy(w => w.ProductLine))
            {
                var lineWorkers = line.ToList();
                var infos = lineWorkers.Select(w => new ModuleExecutableInfo { ShortName = w.ShortName, ExeDefaultFileName = w.ExeFileName }).ToList();
                var found = new List<ExecutablesScannerOutputItem>();
                // Only the Podatki and Evnedor lines have a registry source. Every line, these two
                // included, also gets the shortcut scan.
                if (line.Key == ModuleProductLineEnum.Podatki)
                    found.AddRange(ScanRegistry(new PremiumRegistryScanner(), infos));
                if (line.Key == ModuleProductLineEnum.Evnedor)
                    found.AddRange(ScanRegistry(new ErpRegistryScanner(), infos));
                // Shortcut results are appended after registry results, so when both yield an
                // existing file, the registry path is chosen.
                found.AddRange(Run(() => new LnkScanner(loggerFacade).Scan(infos).ToList()));

                foreach (var worker in lineWorkers)
                {
                    // The check uses the worker's default executable name, not a name overridden
                    // in the database. FirstOrDefault with File.Exists skips stale entries and
                    // yields null when no candidate exists on disk.
                    var path = found.Where(f => f.ShortName == worker.ShortName && !string.IsNullOrEmpty(f.ExePath)
                            && f.ExePath.EndsWith(worker.ExeFileName, StringComparison.OrdinalIgnoreCase))
                        .Select(f => f.ExePath)
                        .FirstOrDefault(File.Exists);
                    result[worker.Key] = ToDto(worker, path);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the 32-bit view of HKLM\SOFTWARE, where the modules' installers write.
        /// </summary>
        private List<ExecutablesScannerOutputItem> ScanRegistry(IExecutablesScanner<RegistryInputData> scanner, ICollection<ModuleExecutableInfo> infos)
        {
            // Wrapped in Run so that failing to open the hive or subkey, or a scanner error, is
            // logged instead of aborting the scan.
            return Run(() =>
            {
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (var software = baseKey.OpenSubKey("SOFTWARE"))
                    return scanner.Scan(new RegistryInputData { LocalMachineSoftwareRegistryKey = software, ModuleExecutableInfos = infos }).ToList();
            });
        }

        /// <summary>
        /// A source that cannot be read (a missing registry branch, an unreadable folder) finds
        /// nothing; the failure is logged.
        /// </summary>
        private List<ExecutablesScannerOutputItem> Run(Func<List<ExecutablesScannerOutputItem>> scan)
        {
            try
            {
                return scan();
            }
            catch (Exception ex)
            {
                // Any exception is logged as a low-priority warning and not rethrown. An empty
                // list is returned so the caller's other sources still run.
                loggerFacade.Log(ex.ToString(), Category.Warn, Priority.Low);
                return new List<ExecutablesScannerOutputItem>();
            }
        }
    }
}
