using PrilaDex.DocumentsSystem.Services.Facades;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłającego deklarację do 'eDeklaracje w Chmurze'
    /// </summary>
    [Serializable]
    public class EDeclarationsSendForTaxDeclarationData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="taxDeclaration">Deklaracja.</param>
        /// <param name="sendElectronicDeclarationsServices">Fasada usług w komunikacji z 'eDeklaracje w Chmurze'.</param>
        public EDeclarationsSendForTaxDeclarationData(ITaxDeclaration2 taxDeclaration, SendElectronicDeclarations sendElectronicDeclarationsServices)
        {
            // No validation is done, so a null declaration or facade is kept and only fails when
            // the sending job reads it.
            this.TaxDeclaration = taxDeclaration;
            // With private setters the pair cannot be replaced later; a different declaration
            // needs a new data object.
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
