using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using PrilaDex.DocumentsSystem.Services.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego dokument.
    /// </summary>
    public class SignDocumentType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("d54a93ef-1ebc-48b7-abc7-0119bd8c1be5");

        /// <summary>
        /// konstruktor
        /// </summary>
        public SignDocumentType()
        {
            // The name is read from resources in the constructor and can be overwritten through
            // the public setter.
            Name = AutomationDocumentResource.SignDocNameType;
        }

        /// <summary>
        /// Unikalny identyfikator zadania.
        /// </summary>
        public Guid ID
        {
            // Every instance returns the same static Guid, so this value alone identifies the
            // signing job type.
            get { return globalID; }
        }

        /// <summary>
        /// Nazwa typu
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Poziom funkcjonalności Systemu, który pozwala na korzystanie z typu automatu
        /// </summary>
        public PrilaDex.ApplicationFuncionality? Functionality
        {
            // Needs the Documents functionality level rather than Basic.
            get { return PrilaDex.ApplicationFuncionality.Documents; }
        }
    }
}
