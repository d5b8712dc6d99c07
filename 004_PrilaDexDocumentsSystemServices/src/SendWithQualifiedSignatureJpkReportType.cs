using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego pliki JPK z kwalifikowanymi certyfikatami..
    /// </summary>
    public class SendWithQualifiedSignatureJpkReportType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("3E147229-BFA7-4268-B919-5CB88B23274C");

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // Returns the shared static Guid, so all instances stand for one job type identified
            // by this value.
            get { return globalID; }
        }

        public string Name
        {
            get
            {
                // The name is a literal string, unlike the signing job types that read their names
                // from resources.
                return "Wysyłanie plików JPK";
            }
        }

        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return PrilaDex.ApplicationFuncionality.Basic; }
        }
    }
}
