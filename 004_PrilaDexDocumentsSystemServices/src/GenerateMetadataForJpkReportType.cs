using PrilaDex.Automation;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu tworzącego pliki metadanych raportów JPK.
    /// </summary>
    public class GenerateMetadataForJpkReportType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania.
        /// </summary>
        public static readonly Guid globalID = new Guid("4D2D671F-6D2F-403B-BC8B-0F257B69BEB7");

        /// <summary>
        /// Unikalny identyfikator zadania.
        /// </summary>
        public Guid ID
        {
            // Every instance returns the same static Guid, so this job type is recognised by
            // globalID alone; editing it detaches existing jobs of this type.
            get { return globalID; }
        }

        public string Name
        {
            get
            {
                // Fixed display name of the job type, independent of any resource lookup.
                return "Generacja plików metadanych dla raportów JPK";
            }
        }

        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return PrilaDex.ApplicationFuncionality.Basic; }
        }
    }
}
