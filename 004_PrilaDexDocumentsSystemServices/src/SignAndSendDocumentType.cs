using PrilaDex.Administration.Interfaces.WorkerApplication;
using PrilaDex.Automation;
using PrilaDex.DocumentsSystem.Services.Resources;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania automatu wysyłającego dokument.
    /// </summary>
    public class SignAndSendDocumentType : IType
    {
        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("98b1190d-0488-4e14-a036-52739f112d25");

        /// <summary>
        /// konstruktor
        /// </summary>
        public SignAndSendDocumentType()
        {
            // The name is read from resources once, in the constructor, and the public setter
            // still lets callers overwrite it.
            Name = AutomationDocumentResource.SendSignNameType;
        }

        /// <summary>
        /// Unikalny identyfikator zadania
        /// </summary>
        public Guid ID
        {
            // Returns the static globalID, shared by every instance of this job type.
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
            // Requires the Documents functionality level, unlike the tax filing job types that
            // require only Basic.
            get { return PrilaDex.ApplicationFuncionality.Documents; }
        }
    }
}
