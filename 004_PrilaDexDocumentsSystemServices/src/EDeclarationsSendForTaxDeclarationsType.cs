using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using PrilaDex.ElectronicTaxDeclarations.Service.DocumentFormat;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego deklarację do 'eDeklaracje w Chmurze'
    /// </summary>
    public class EDeclarationsSendForTaxDeclarationsType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("51DF0263-7FAE-4466-BCC4-4001F61B77EE");

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // Always returns the static globalID, so the job type is identified by this fixed Guid
            // rather than per instance.
            get { return globalID; }
        }

        public string Name
        {
            get
            {
                // The display name carries a trailing space, returned exactly as written.
                return "Wysyłanie deklaracji do 'eDeklaracje w Chmurze' ";
            }
        }

        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return PrilaDex.ApplicationFuncionality.Basic; }
        }
    }
}
