/*
 * Works out where the files of one JPK declaration lie on disk, and lists declarations,
 * repositories and modules under a single root folder. The static JpkFolderRoot is shared by every
 * instance and every static method. The code expects a root\repository\module\file.xml layout,
 * with a gate folder beside each declaration that holds its signed, sent, status and UPO files. An
 * instance is filled by GetFilesInfo, which delegates to _GetFilesInfo and clears the path fields
 * if anything throws. The static listing methods walk the tree with Directory calls and put any
 * exception into the returned CResult instead of throwing.
 */
using System;
using System.Collections.Generic;

using System.IO;											// na potrzeby pobierania plików

using Symfonia.Common.Defs;
using PrilaDex.DocumentsSystem.UI.JpkWizard;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    /// <summary>
    /// An instance describes one declaration; its path properties stay null until a GetFilesInfo
    /// call succeeds.
    /// </summary>
    public class JpkFiles
    {
        // *************************** konstruktory *************************** //

        public JpkFiles()
        {
            // Clear resets only the path fields; repository and module start as null only because
            // they are unassigned fields.
            Clear();
        }

        // **************************** właściwości *************************** //

        public string JpkFolder
        { 
            get { return jpkFolder; }
        }

        /// <summary>
        /// The folder next to the declaration that holds its side files: JpkFolder combined with
        /// JpkFilesRes.GateFolderName, set in _GetFilesInfo.
        /// </summary>
        public string JpkGateFolder
        { 
            get { return gateFolder; }
        }

        /// <summary>
        /// Static, so one root is shared by every instance and every static lookup. The setter
        /// ignores null and empty values, so once a root is set it can be replaced but never
        /// cleared. The static listing methods pass it straight to Directory.GetDirectories, so
        /// while it is unset they return a result holding the exception.
        /// </summary>
        public static string JpkFolderRoot
        {	
            get { return jpkFolderRoot; }
            set { if (!string.IsNullOrEmpty(value)) jpkFolderRoot = value; }
        }

        /// <summary>
        /// Derived from the first folder below JpkFolderRoot in _GetFilesInfo unless already set;
        /// Clear does not reset it.
        /// </summary>
        public string Repository
        { get { return repository; } }

        public string Module
        { get { return module; } }

        public string JpkName
        { get { return jpkName; } }

        public string JpkFileName
        {	
            get { return jpkFileName; }
        }

        /// <summary>
        /// The full path passed to GetFilesInfo, kept exactly as given.
        /// </summary>
        public string JpkPath
        { get { return jpkPath; } }

        /// <summary>
        /// SignedPath, SentPath and StatusPath are the full declaration file name plus a suffix
        /// inside the gate folder; UpoPath uses the name without its extension.
        /// </summary>
        public string SignedPath
        { get { return signedPath; } }

        public string SentPath
        { get { return sentPath; } }

        public string StatusPath
        { get { return statusPath; } }

        public string UpoPath
        { get { return upoPath; } }

        // **************************** metody publiczne ********************** //

        /// <summary>
        /// Metoda gromadzi podstawowe informacje dotyczące plików związanych z analizowanym deklaracją JPK.
        /// </summary>
        /// <param name="jpkPath">Ścieżka do pliku z deklaracją JPK</param>
        /// <returns></returns>
        public IResult GetFilesInfo(string jpkPath)
        {
            // The result is created before the try block so that a failure in _GetFilesInfo can be
            // recorded in it.
            var result = new CResult(JpkFilesRes.GetFilesInfo);

            try
            {
                _GetFilesInfo(jpkPath);
            }
            catch (Exception e)
            {
                // Clearing stops half-filled paths from an aborted call being read later;
                // Repository and Module keep whatever they held.
                Clear();
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Metoda gromadzi podstawowe informacje dotyczące plików związanych z analizowanym deklaracją JPK.
        /// </summary>
        /// <param name="jpkName">Nazwa deklaracji JPK</param>
        /// <param name="repositoryPath">Ścieżka do repozytorium deklaracji JPK.</param>
        /// <param name="module">Moduł JPK.</param>
        /// <returns></returns>
        public IResult GetFilesInfo(string jpkName, string repositoryPath, string module)
        {
            var result = new CResult("Pobeanie lokalizacji plików danych.");

            try
            {
            }
            catch (Exception e)
            {
                Clear();
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Zwraca nazwę ostatniego katalogu w ścieżce.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string GetLastDirectoryFromPath(string path)
        {
            // Splits on the platform separator and returns the last piece, e.g. C:\JPK\Firma gives
            // Firma; a trailing separator gives an empty string.
            var dirs = path.Split(Path.DirectorySeparatorChar);

            if (dirs == null || dirs.Length == 0)
                return null;

            return dirs[dirs.Length - 1];
        }

        /// <summary>
        /// Metoda zajmuje się zbieraniem podstawowych informacji o deklaracji.
        /// </summary>
        /// <param name="jpkPath">Ścieżka do pliku JPK.</param>
        private void _GetFilesInfo(string jpkPath)
        {
            // Example: C:\JPK\Firma\VAT\jpk1.xml gives JpkName jpk1, JpkFileName jpk1.xml and
            // JpkFolder C:\JPK\Firma\VAT.
            this.jpkPath = jpkPath;
            jpkName = Path.GetFileNameWithoutExtension(jpkPath);
            jpkFileName = Path.GetFileName(jpkPath);
            jpkFolder = Path.GetDirectoryName(jpkPath);

            // Repository and module are derived only while repository is still empty, so values
            // set by the three-argument overload or kept from an earlier call win over the path.
            if (string.IsNullOrEmpty(repository))
            {
                var root = jpkFolderRoot;

                // The folder must start with the root, compared ordinally and case-insensitively;
                // otherwise repository and module stay as they were.
                if (!string.IsNullOrEmpty(root)
                    && jpkFolder != null
                    && jpkFolder.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    // Example: root C:\JPK and folder C:\JPK\Firma\VAT give the relative part
                    // \Firma\VAT. This is trimmed to Firma\VAT and split on a literal backslash
                    // into Firma and VAT, which become repository and module. A file lying
                    // directly in the root gives a single empty part, so repository becomes empty.
                    var relative = jpkFolder.Remove(0, root.Length);
                    var parts = relative.TrimStart('\\').Split('\\');

                    if (parts != null && parts.Length != 0)
                    {
                        repository = parts[0];

                        // With only one part the module is left unchanged, and parts beyond the
                        // second are ignored.
                        if (parts.Length > 1)
                            module = parts[1];
                    }
                }
            }

            // When jpkPath is null or a root such as C:\, jpkFolder is null and Path.Combine
            // throws ArgumentNullException, which GetFilesInfo records after clearing the fields.
            gateFolder = Path.Combine(jpkFolder, JpkFilesRes.GateFolderName);

            // Example: jpk1.xml in C:\JPK\Firma\VAT gives a signed file in C:\JPK\Firma\VAT plus
            // the gate folder, named jpk1.xml followed by SignedExt. The UPO path below is built
            // from jpk1 without the .xml.
            signedPath = Path.Combine(gateFolder, jpkFileName + JpkFilesRes.SignedExt);
            sentPath = Path.Combine(gateFolder, jpkFileName + JpkFilesRes.SentExt);
            statusPath = Path.Combine(gateFolder, jpkFileName + JpkFilesRes.StatusExt);
            upoPath = Path.Combine(gateFolder, jpkName + JpkFilesRes.UpoExt);
        }

        /// <summary>
        /// Metoda zajmuje się zbieraniem podstawowych informacji o deklaracji.
        /// </summary>
        /// <param name="jpkName">Nazwa deklaracji.</param>
        /// <param name="repository">Repozytorium.</param>
        /// <param name="module">Moduł.</param>
        private void _GetFilesInfo(string jpkName, string repository, string module)
        {
            // Builds JpkFolderRoot\repository\module\jpkName+XmlExt and skips empty parts; e.g.
            // jpk1, Firma and a null module give root\Firma\jpk1 followed by XmlExt.
            var path = JpkFolderRoot;

            if (!string.IsNullOrEmpty(repository))
                path = Path.Combine(path, repository);

            if (!string.IsNullOrEmpty(module))
                path = Path.Combine(path, module);

            var fileName = jpkName + JpkFilesRes.XmlExt;

            jpkPath = Path.Combine(path, fileName);

            // Stored before delegating so that the path-based derivation is skipped when
            // repository is non-empty; an empty repository lets the path overload derive both
            // values again.
            this.repository = repository;
            this.module = module;

            _GetFilesInfo(jpkPath);
        }

        /// <summary>
        /// Metoda zwraca pliki XML z modułów przekazanych w parametrze.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="modules">Moduły, z których mają zostać zwrócone deklaracje.</param>
        /// <returns></returns>
        private static string[] GetFiles(string path, string[] modules)
        {
            // Walks the tree depth first: files from subfolders are gathered before the folder's
            // own XML files are added.
            var ret = new List<string>();

            if (string.IsNullOrEmpty(path))
                return ret.ToArray();

            var dirs = Directory.GetDirectories(path);
            if (dirs != null)
            {
                foreach (var dir in dirs)
                    ret.AddRange(GetFiles(dir, modules));
            }

            var dirs_path = path.Split(Path.DirectorySeparatorChar);

            if (dirs_path != null && dirs_path.Length != 0)
            {
                var last = dirs_path[dirs_path.Length - 1];

                // The gate check runs after the recursion, so it keeps only the gate folder's own
                // XML files out; files in its subfolders were already added.
                if (last.ToLower().Equals(JpkFilesRes.GateFolderName.ToLower()))
                {
                    return ret.ToArray();
                }

                // With a module list, only folders whose last name matches a module
                // (case-insensitively) add their own XML files, while the recursion still visits
                // every folder. E.g. with modules {VAT}, root\Firma\VAT\a.xml is returned and
                // root\Firma\b.xml is not. A null or empty list lets every non-gate folder
                // contribute.
                if (modules != null && modules.Length != 0)
                {
                    var ms = new List<string>();

                    foreach (var m in modules)
                        ms.Add(m.ToLower());

                    if (!ms.Contains(last.ToLower()))
                        return ret.ToArray();
                }
            }

            // Only this folder's own *.xml files are listed here; deeper levels came from the
            // recursion.
            var fs = Directory.GetFiles(path, "*.xml");
            if (fs != null)
                ret.AddRange(fs);

            return ret.ToArray();
        }

        /// <summary>
        /// Zwraca ścieżki do plików deklaracji, załączników, upo, oraz podpisu
        /// dla wybranych modułów wybranych repozytoriów.
        ///
        /// Jeżeli nie przekaże żadnych repozytoriów, to zwrócone zostaną ścieżki
        /// ze wszystkich repozytoriów.
        ///
        /// Jeżeli nie przekaże żadnych modułów, to zwrócone zostaną ścieżki ze wszystkich modułów.
        /// </summary>
        /// <param name="repositories">Repozytoria, dla których uzyskane mają byc uzyskane ścieżki.</param>
        /// <param name="modules">Moduły, dla których mają byc uzyskane ścieżki.</param>
        /// <param name="declarationsPaths">Uzyskane ścieżki.</param>
        /// <returns></returns>
        public static IResult GetJpkPaths(
            string[] repositories,
            string[] modules,
            out string[] declarationsPaths)
        {
            // The out array stays null when listing fails; the exception is then in the result.
            declarationsPaths = null;
            var result = new CResult(JpkFilesRes.GetFilesInfo);

            try
            {
                var main = JpkFolderRoot;
                var ret  = new List<string>();

                // When repositories are given, only direct subfolders of the root whose name
                // matches one of them (case-insensitively) are searched. Otherwise the whole root
                // is searched, including XML files lying directly in it when no module list is
                // given.
                if (repositories != null && repositories.Length != 0)
                {
                    var dirs = Directory.GetDirectories(main);

                    if (dirs != null)
                    {
                        var rs = new List<string>();

                        foreach (var w in repositories)
                            rs.Add(w.ToLower());

                        foreach (var dir in dirs)
                        {
                            var dirs_path = dir.Split(Path.DirectorySeparatorChar);

                            if (dirs_path != null && dirs_path.Length != 0)
                            {
                                var last = dirs_path[dirs_path.Length - 1];

                                // The gate folder is never treated as a repository, even if its
                                // name is in the list.
                                if (last.ToLower().Equals(JpkFilesRes.GateFolderName.ToLower()))
                                {
                                    continue;
                                }

                                if (rs.Contains(last.ToLower()))
                                    ret.AddRange(GetFiles(dir, modules));
                            }
                        }
                    }
                }
                else
                {
                    ret.AddRange(GetFiles(main, modules));
                }

                declarationsPaths = ret.ToArray();
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Zwraca listę repozytoriów.
        /// </summary>
        /// <param name="repositories"></param>
        /// <returns></returns>
        public static IResult GetAllRepositories(out string[] repositories)
        {
            // Lists the names of the root's direct subfolders except the gate folder, in the order
            // Directory.GetDirectories returns them; the out array stays null if listing fails.
            repositories = null;
            var result = new CResult(JpkFilesRes.GetFilesInfo);

            try
            {
                var ret = new List<string>();

                var dir_main = JpkFolderRoot;
                var dirs     = Directory.GetDirectories(dir_main);

                if (dirs != null)
                {
                    foreach (var dir in dirs)
                    {
                        var dirs_path = dir.Split(Path.DirectorySeparatorChar);

                        if (dirs_path != null && dirs_path.Length != 0)
                        {
                            var last = dirs_path[dirs_path.Length - 1];

                            if (last.ToLower().Equals(JpkFilesRes.GateFolderName.ToLower()))
                            {
                                continue;
                            }

                            ret.Add(last);
                        }
                    }

                    repositories = ret.ToArray();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Zwraca listę modułów dla wszystkich repozytoriów.
        /// </summary>
        /// <param name="modules"></param>
        /// <returns></returns>
        public static IResult GetAllModules(out string[] modules)
        {
            // Collects second-level folder names across all repositories and keeps the first
            // spelling of names that differ only in case; e.g. Firma1\VAT and Firma2\vat give just
            // VAT.
            modules = null;
            var result = new CResult(JpkFilesRes.GetFilesInfo);

            try
            {
                var all = new List<string>();

                var dir_main = JpkFolderRoot;
                var dirs     = Directory.GetDirectories(dir_main);

                if (dirs != null)
                {
                    foreach (var dir in dirs)
                    {
                        // wybrany folder repozytorium
                        var dirs_modules = Directory.GetDirectories(dir);

                        foreach (var dir_module in dirs_modules)
                        {
                            // folder moduły
                            var dirs_path3 = dir_module.Split(Path.DirectorySeparatorChar);

                            if (dirs_path3 != null && dirs_path3.Length != 0)
                            {
                                var last3 = dirs_path3[dirs_path3.Length - 1];

                                // Gate folders are skipped at module level.
                                if (last3.ToLower().Equals(JpkFilesRes.GateFolderName.ToLower()))
                                {
                                    continue;
                                }

                                var exists = false;

                                // Linear case-insensitive search over the names gathered so far,
                                // so the output has no duplicates when case is ignored.
                                foreach (var m in all)
                                {
                                    if (m.ToLower().Equals(last3.ToLower()))
                                    {
                                        exists = true;
                                        break;
                                    }
                                }

                                if (exists == false)
                                    all.Add(last3);
                            }
                        }
                    }


                    modules = all.ToArray();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }

        /// <summary>
        /// Zwraca ścieżkę dla wybranego repozytorium i modułu.
        /// </summary>
        /// <param name="repository">Repozytorium, o ktorego ścieżkę nam chodzi.</param>
        /// <param name="module">Moduł, o któreg ścieżkę nam chodzi.</param>
        /// <param name="path">Zwracana ścieżka.</param>
        /// <returns></returns>
        public static IResult GetPath(
            string repository,
            string module,
            out string path)
        {
            path = null;
            var result = new CResult(JpkFilesRes.GetFilesInfo);

            return result;
        }

        // **************************** zmienne prywatne ********************** //
        #region zmienne prywatne 

		private string repository;
		/// <summary>
		/// Repository and module are not reset by Clear, so they survive failed calls and stop
		/// later paths from re-deriving them.
		/// </summary>
		private string module;
        // informacje o JPK
        private string jpkFolder;
        private string gateFolder;
        private string jpkName;
        private string jpkFileName;

        private string jpkPath;
        private string signedPath;
        private string sentPath;
        private string statusPath;
		private string upoPath;

        
        #endregion

        /// <summary>
        /// Backing field of JpkFolderRoot, shared across all instances.
        /// </summary>
        private static string jpkFolderRoot;

        // ****************************** metody prywatne ********************** //
        #region metody prywatne
        // czyszczenie wszystkich wartościach w klasie 
        private void Clear()
        {
            jpkFolder = null;
            gateFolder = null;
            jpkName = null;
            jpkFileName = null;
            jpkPath = null;
            signedPath = null;
            sentPath = null;
            statusPath = null;
			upoPath = null;
        }

        #endregion
    }
}
