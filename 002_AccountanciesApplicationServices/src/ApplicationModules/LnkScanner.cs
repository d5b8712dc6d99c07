/*
 * Finds module executables by reading Windows shortcut files on the common and per-user desktops
 * and start menus. Scan collects results from four root folders into one list, and ScanForLnkPaths
 * walks each folder tree recursively, parsing every .lnk with LnkReader and matching the target's
 * lowercased local path against each module's exe file name. Failures to list a folder or read its
 * shortcuts are logged at low priority and the walk goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Accountancies.Interfaces.ApplicationModules;
using Accountancies.ApplicationServices.Services;
using Microsoft.Practices.Prism.Logging;

namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class LnkScanner : IExecutablesScanner<ICollection<ModuleExecutableInfo>> {
        
        public LnkScanner(ILoggerFacade loggerFacade) {
            _loggerFacade = loggerFacade;
        }

        public IEnumerable<ExecutablesScannerOutputItem> Scan(ICollection<ModuleExecutableInfo> infos) {
            var commonDesktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            var desktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            var commonStartMenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
            var startMenu = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);

            ICollection<ExecutablesScannerOutputItem> result = new List<ExecutablesScannerOutputItem>();
            // Roots are scanned in this order and results are not deduplicated, so a target
            // reached from several shortcuts is listed once per shortcut.
            ScanForLnkPaths(result, commonDesktopDirectory, infos);
            ScanForLnkPaths(result, desktopDirectory, infos);
            ScanForLnkPaths(result, commonStartMenu, infos);
            ScanForLnkPaths(result, startMenu, infos);
            return result;
        }

        private void ScanForLnkPaths(ICollection<ExecutablesScannerOutputItem> result, string directory, ICollection<ModuleExecutableInfo> infos) {
            
            string[] linkFilesPath;
            try {
                // GetFiles lists only this folder; subfolders come from the recursive call below.
                // An empty path from GetFolderPath makes it throw, which is logged and ends this
                // branch.
                linkFilesPath = Directory.GetFiles(directory, "*.lnk");
            }
            catch (Exception ex) {
                _loggerFacade.Log(
                    $"Cannot list shortcut files in directory '{directory}'.\r\n{ex}",
                    Category.Exception, Priority.Low
                );
                return;
            }
            
            // One try covers the whole loop, so a single unreadable shortcut stops matching for
            // the rest of this folder, though subfolders are still scanned afterwards.
            try {
                foreach (var linkFilePath in linkFilesPath) {
                    string linkedExeFilePath;
                    using (var linkReader = new LnkReader(linkFilePath)) {
                        linkReader.ReadData();
                        // Shortcuts that fail the header checks or carry no local path, such as
                        // targets with no local base path, are skipped.
                        if (!linkReader.IsValid || String.IsNullOrWhiteSpace(linkReader.LocalPath))
                            continue;
                        linkedExeFilePath = linkReader.LocalPath.ToLower();
                    }
                    foreach (var item in infos) {
                        // EndsWith compares the lowercased target with the exe name as given and
                        // checks no separator: amfkSQL.exe never matches, and c:\app\xamfk.exe
                        // matches amfk.exe.
                        if (linkedExeFilePath.EndsWith(item.ExeDefaultFileName)) {
                            result.Add(new ExecutablesScannerOutputItem(){
                                ShortName = item.ShortName,
                                ExePath = linkedExeFilePath
                            });
                        }
                    }
                }
            }
            catch (Exception ex) {
                _loggerFacade.Log(
                    $"Error reading link file(s) in directory '{directory}'.\r\n{ex}",
                    Category.Exception, Priority.Low
                );
            }
            
            try {
                // Recursion descends into every subfolder, and each level logs and survives its
                // own listing failure.
                var subDirectories = Directory.GetDirectories(directory);
                foreach (var subDir in subDirectories) {
                    ScanForLnkPaths(result, subDir, infos);
                }
            }
            catch (Exception ex) {
                _loggerFacade.Log(
                    $"Cannot list subdirectories in directory '{directory}'.\r\n{ex}",
                    Category.Exception, Priority.Low
                );
            }
        }

        private readonly ILoggerFacade _loggerFacade;
    }
}
