using System;
using PrilaDex.Automation;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Typ zadania pobierania statusów dla wysłanej deklaracji w <see cref="IEDeclarations"/>.
    /// </summary>
    public class EDeclarationsGetStatusesForTaxDeclarationsType : IType
    {
        /// <summary>
        /// Identyfikator typu zadania.
        /// </summary>
        public static readonly Guid globalID = new Guid("557BBD0D-93D1-4BDA-82C7-622969B8AA9F");
        /// <summary>
        /// Identyfikator zadania
        /// </summary>
        public Guid ID
        { get { return globalID; } }

        /// <summary>
        /// Nazwa zadania
        /// </summary>
        public string Name
        { get { return "Pobieranie statusów dla deklaracji z 'eDeklaracje w Chmurze'"; } }

        /// <summary>
        /// Nalżeność zadania
        /// </summary>
        public ApplicationFuncionality? Functionality
        { get { return default(ApplicationFuncionality); } }

        ///<inheritdoc/>
        public EDeclarationsGetStatusesForTaxDeclarationsType()
        { }
    }
}
