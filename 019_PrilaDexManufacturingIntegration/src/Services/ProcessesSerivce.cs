/*
 * Records which AMHMSQL process belongs to which process of this application, in an XML file under
 * the application-data folder. AddCurrentProcessesPair appends the current pairing, and
 * GetProcessTulpeList reads the file back. DeleteInactiveProcesses kills the AMHMSQL process of
 * any pair whose partner has exited and removes that entry, and DeleteCurrentProcessPair removes
 * this process's own entry. Each change rewrites the whole collection to _path.
 */
using PrilaDex.Manufacturing.Integration.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace PrilaDex.Manufacturing.Integration.Services
{
    public class ProcessesSerivce
    {
        private string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "ProcessesTulpes";

        /// <summary>
        /// Null collections or arrays are created empty. Any exception is swallowed, including the
        /// one thrown when no AMHMSQL process is running, and then nothing is written.
        /// </summary>
        public void AddCurrentProcessesPair(ProcessesTulpeCollection collection )
        {
            try
            {
                var processIdTulpe = GetCurrentProcessPair();

                var serializer = new XMLSerializer();

                if (collection == null)
                {
                    collection = new ProcessesTulpeCollection();
                }

                if (collection.ProcessIdTulpes == null)
                {
                    collection.ProcessIdTulpes = new List<ProcessIdTulpe>().ToArray();
                }

                var processList = collection.ProcessIdTulpes.ToList();

                processList.Add(processIdTulpe);
                collection.ProcessIdTulpes = processList.ToArray();


                serializer.Serialize<ProcessesTulpeCollection>(collection, _path);
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Takes the AMHMSQL process with the latest start time. For example, of two started at
        /// 10:00 and 10:05, it takes the 10:05 one.
        /// </summary>
        public ProcessIdTulpe GetCurrentProcessPair()
        {
            var processes = Process.GetProcessesByName("AMHMSQL")
                .OrderBy(c => c.StartTime)
                .LastOrDefault();
            var currentProcess = Process.GetCurrentProcess();
                

            if (processes != null)
            {
                return new ProcessIdTulpe(processes.Id, currentProcess.Id, DateTime.Now);
            }
            else
            {
                throw new System.Data.Entity.Core.ObjectNotFoundException("HmfProcessNotFound");
            }

        }

        /// <summary>
        /// Returns an empty collection, whose array is null, when the file is missing or cannot be
        /// read.
        /// </summary>
        public ProcessesTulpeCollection GetProcessTulpeList()
        {
            try
            {
                var deserialiser = new XMLSerializer();

                return deserialiser.Deserialize<ProcessesTulpeCollection>(_path);
            }
            catch (Exception)
            {
                return new ProcessesTulpeCollection();
            }

        }

        public void DeleteInactiveProcesses(ProcessesTulpeCollection processesCollection)
        {
            if (processesCollection != null && processesCollection.ProcessIdTulpes != null)
            {
                // The loop keeps walking the original array because DeleteProcessTulpe assigns a
                // new array to the property and does not change this one.
                foreach (var processIdTulpe in processesCollection.ProcessIdTulpes)
                {
                    var hmProcess = Process.GetProcesses().FirstOrDefault(c => c.Id == processIdTulpe.HmProcessId && c.ProcessName == "AMHMSQL");

                    var mfProcess = Process.GetProcesses().FirstOrDefault(c => c.Id == processIdTulpe.MfProcessId);

                    // An entry is removed only when its partner process has exited. Its AMHMSQL
                    // process is killed first, if that process is still running.
                    if (mfProcess == null)
                    {
                        if(hmProcess != null)
                        {
                            hmProcess.Kill();
                        }

                        DeleteProcessTulpe(processIdTulpe, processesCollection);
                    }
                }
            }
        }

        public void DeleteCurrentProcessPair()
        {
            // The pair is rebuilt from the running processes, so the stored entry matches only if
            // the same AMHMSQL process is still the newest.
            var currentProcessTulpe = GetCurrentProcessPair();

            var processesCollection = GetProcessTulpeList();

            DeleteProcessTulpe(currentProcessTulpe, processesCollection);
        }

        public void DeleteProcessTulpe(ProcessIdTulpe processIdTulpe, ProcessesTulpeCollection collection)
        {
            var serializer = new XMLSerializer();

            var list = collection.ProcessIdTulpes.ToList();

            // Removes the first entry with matching ids, or nothing if none matches. The file is
            // rewritten either way.
            list.Remove(processIdTulpe);

            collection.ProcessIdTulpes = list.ToArray();

            serializer.Serialize<ProcessesTulpeCollection>(collection, _path);
        }
    }
}
