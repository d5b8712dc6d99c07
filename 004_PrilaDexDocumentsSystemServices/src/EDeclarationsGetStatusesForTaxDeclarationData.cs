using PrilaDex.DocumentsSystem.Services.Facades;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu pobierającego statusy deklaracji bez aktualnego statusu 'zakończony'
    /// </summary>
    [Serializable]
    public class EDeclarationsGetStatusesForTaxDeclarationData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taxDeclaration">Deklaracja.</param>
        /// <param name="sendElectronicDeclarationsServices">Fasada usług w komunikacji z 'eDeklaracje w Chmurze'.</param>
        public EDeclarationsGetStatusesForTaxDeclarationData(ITaxDeclaration2 taxDeclaration, SendElectronicDeclarations sendElectronicDeclarationsServices)
        {
            // Both values are stored as given with no null check, so a null declaration or facade
            // only fails later when the job runs.
            this.TaxDeclaration = taxDeclaration;
            // The facade is held by the job data, so it must travel with the [Serializable] object
            // wherever the job data is stored or passed.
            this.SendElectronicDeclarationsServices = sendElectronicDeclarationsServices;
        }

        /// <summary>
        /// Deklaracja.
        /// </summary>
        public ITaxDeclaration2 TaxDeclaration { get; private set; }

        /// <summary>
        /// Fasada usług w komunikacji z 'eDeklaracje w Chmurze'.
        /// </summary>
        public SendElectronicDeclarations SendElectronicDeclarationsServices { get; private set; }
    }
}
