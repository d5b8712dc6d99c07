using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego pliki JPK z wykorzystaniem ePUAP.
    /// </summary>
    public class SendWithEpuapJpkReportType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("8091262B-1FB0-4FF6-A2FB-78A9150E45CB");

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // All instances return the same static Guid, so this value alone identifies the ePUAP
            // sending job type.
            get { return globalID; }
        }

        /// <summary>
        /// Nazwa typu
        /// </summary>
        public string Name
        {
            // Fixed literal name, not taken from resources.
            get { return "Wysyłanie plików JPK podpisanych z wykorzystaniem ePUAP"; }
        }

        /// <summary>
        /// Poziom funkcjonalności Systemu, który pozwala na korzystanie z typu automatu
        /// </summary>
        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return PrilaDex.ApplicationFuncionality.Basic; }
        }
    }
}
