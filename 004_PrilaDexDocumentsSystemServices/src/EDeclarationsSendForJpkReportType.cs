using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego pliki do 'eDeklaracje w Chmurze'
    /// </summary>
    public class EDeclarationsSendForJpkReportType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("F62FEEF0-1CCB-45B7-8191-149CBC9D8C5C");

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // The ID is the fixed globalID, so every instance reports the same job type; changing
            // the Guid breaks the link to job types already recorded under the old value.
            get { return globalID; }
        }

        public string Name
        {
            get
            {
                // The name ends with a trailing space, which is kept as part of the returned text.
                return "Wysyłanie JPK do 'eDeklaracje w Chmurze' ";
            }
        }

        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return PrilaDex.ApplicationFuncionality.Basic; }
        }
    }
}
