using PrilaDex.DocumentsSystem.Services.Facades;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłającego pliki JPK do 'eDeklaracje w Chmurze'
    /// </summary>
    [Serializable]
    public class EDeclarationsSendForJpkReportData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="jpkReport">Raport JPK.</param>
        /// <param name="sendElectronicDeclarationsServices">Fasada usług w komunikacji z 'eDeklaracje w Chmurze'.</param>
        public EDeclarationsSendForJpkReportData(IJpkReport jpkReport, SendElectronicDeclarations sendElectronicDeclarationsServices)
        {
            // Both arguments are stored unchecked; a null report or facade is accepted here and
            // surfaces only when the job uses it.
            this.JpkReport = jpkReport;
            // The setters are private, so the report and facade stay fixed after construction for
            // the life of the job data.
            this.SendElectronicDeclarationsServices = sendElectronicDeclarationsServices;
        }

        /// <summary>
        /// Raport JPK.
        /// </summary>
        public IJpkReport JpkReport { get; private set; }

        /// <summary>
        /// Fasada usług w komunikacji z 'eDeklaracje w Chmurze'.
        /// </summary>
        public SendElectronicDeclarations SendElectronicDeclarationsServices { get; private set; }
    }
}
