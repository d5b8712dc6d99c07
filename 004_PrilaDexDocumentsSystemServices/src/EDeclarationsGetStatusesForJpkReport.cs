using System;

using PrilaDex.Automation;
using PrilaDex.DocumentsSystem.Services.Facades;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania pobierania statusów dla wysłanej deklaracji w <see cref="IEDeclarations"/>.
    /// </summary>
    public class EDeclarationsGetStatusesForJpkReportType : IType
    {
        /// <summary>
        /// Identyfikator typu zadania.
        /// </summary>
        public static readonly Guid globalID = new Guid("478DE279-6A35-4F73-97FB-1FBC7578AA53");
        /// <summary>
        /// Identyfikator zadania
        /// </summary>
        public Guid ID
        { get { return globalID; } }

        /// <summary>
        /// Nazwa zadania
        /// </summary>
        public string Name
        { get { return "Pobieranie statusów dla JPK z 'eDeklaracje w Chmurze'"; } }

        /// <summary>
        /// Nalżeoność zadania
        /// </summary>
        public ApplicationFuncionality? Functionality
        { get { return default(ApplicationFuncionality); } }

        ///<inheritdoc/>
        public EDeclarationsGetStatusesForJpkReportType()
        { }

    }

    /// <summary>
    /// Dane dla zadania pobierania statusów dla wysłnej deklaracji w <see cref="IEDeclarations"/>
    /// </summary>
    public class EDeclarationsGetStatusesForJpkReportData
    {
        /// <summary>
        /// Deklaracja.
        /// </summary>
        public IJpkReport JpkReport
        { get; private set; }
        /// <summary>
        /// Usługa służąca do pobrania statusów.
        /// </summary>
        public SendElectronicDeclarations SendElectronicDeclarationsServices
        { get; private set; }

        /// <summary>
        /// Tworzy dane zadania.
        /// </summary>
        /// <param name="jpkReport">Deklaracja.</param>
        /// <param name="sendElectronicDeclarationsServices">Usługi wysyłania <see cref="IEDeclarations"/></param>
        public EDeclarationsGetStatusesForJpkReportData(IJpkReport jpkReport, SendElectronicDeclarations sendElectronicDeclarationsServices)
        {
            JpkReport = jpkReport;
            SendElectronicDeclarationsServices = sendElectronicDeclarationsServices;
        }

    }
}
