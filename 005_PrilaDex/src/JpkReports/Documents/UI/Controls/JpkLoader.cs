/*
 * Collects JPK report records from the paths JpkFiles returns, narrowed by an optional filter, and
 * keeps the last result for callers to read through Jpks. The filter's Repository and Module, when
 * set, are passed on as one-element arrays. Each path found is read into a JpkInFiles and kept
 * only if reading succeeds and yields a non-empty file name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.JPK.ApplicationLayer.Domain;


namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    /// <summary>
    /// Typ do ładowania JPK, na podstawie podanego filtra.
    /// </summary>
    public class JpkLoader : IJpkLoader
    {
        /// <summary>
        /// Filtr określający jakie JPK można ładować
        /// </summary>
        private IJpkFilter filter = null;
        public IJpkFilter Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Lista JPK załadowanych do pamięci.
        /// </summary>
        private List<IJpkReportRecord> jpks = null;
        public IJpkReportRecord[] Jpks
        {
            get
            {
                if (jpks == null)
                    return null;
                else
                    return jpks.ToArray();
            }
        }


        /// <summary>
        /// Załadowuje JPK z podanego folderu, zgodnie z aktulanym filtrem.
        /// </summary>
        public void LoadJpks(string PathFolder)
        {
            // The folder is stored in JpkFiles before loading, so the parameterless overload works
            // on whatever root was set last.
            JpkFiles.JpkFolderRoot = PathFolder;
            LoadJpks();
        }

        /// <summary> 
        /// Załadowuje JPK, zgodnie z aktulanym filtrem.
        /// </summary>
        public void LoadJpks()
        {
            try
            {
                string[] repos = null;
                string[] modules = null;
                if (filter != null)
                {
                    if (filter.Repository != null)
                        repos = new string[] { filter.Repository };
                    if (filter.Module != null)
                        modules = new string[] { filter.Module };
                }
                string[] paths;
                
                JpkFiles.GetJpkPaths(repos, modules, out paths);
                // The stored list is replaced only when at least one path comes back. With no
                // paths, or on an exception, the previous result stays in place, or null on a
                // fresh loader.
                if (paths != null && paths.Length > 0)
                {
                    List<IJpkReportRecord> newJpks = new List<IJpkReportRecord>();
                    foreach (string path in paths)
                    {
                        JpkInFiles jpk = new JpkInFiles();
                        if (jpk.GetInfo(path).Success && !String.IsNullOrEmpty(jpk.FileName))
                            newJpks.Add(jpk);
                    }
                    jpks = newJpks;
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user in a message box instead of being thrown to the
                // caller.
                MessageBox.Show(e.Message, "Ładowanie raportów JPK.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        public JpkLoader(IJpkFilter filter)
        {
            this.filter = filter;
        }

        public JpkLoader()
            : this(null)
        {
        }
    }
}
