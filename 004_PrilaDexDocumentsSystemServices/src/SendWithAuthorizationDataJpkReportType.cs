using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using Symfonia.Common.Defs;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego pliki JPK z wykorzystaniem danych autoryzacyjnych.
    /// </summary>
    public class SendWithAuthorizationDataJpkReportType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("783C3622-30FF-403C-81FA-991BC3C70999");

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // Returns the static globalID, so every instance reports one job type; changing the
            // Guid separates it from jobs stored under the old value.
            get { return globalID; }
        }

        /// <summary>
        /// Nazwa typu
        /// </summary>
        public string Name
        {
            // Fixed literal name; it is not localised through resources.
            get { return "Wysyłanie plików JPK podpisanych danymi autoryzacyjnymi"; }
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
