using System;
using System.Collections.Generic;
using Symfonia.Common.Users;

namespace PrilaDex
{
    /// <summary>
    /// Licensing, rights and operations of a module.
    /// </summary>
    public interface ILicenceableModule
    {
        Guid Identifier { get; }
        ILicensingInfo LicensingInfo { get; }
        ISecureableItem SecurityInfo { get; }
        IOperation ModuleRightOperation { get; }
        IList<IOperation> Operations { get; }

        /// <summary>
        /// Czy moduł ma prawo do uruchomienia?
        /// </summary>
        bool RequireRightToRun { get; }

        /// <summary>
        /// Czy moduł ma licencję do uruchomienia?
        /// </summary>
        bool RequireLicenceToRun { get; }

        /// <summary>
        /// Czy moduł jest wymagany (do uruchomienia, nie/ma licencji, nie/ma prawa, etc.?
        /// </summary>
        bool RequiredToRun { get; }

        IDictionary<string, string> OperationsEnablingLicences { get; }

        void ConfigurationNeeded();

        bool ConfigurationInProgress { get; }
    }
}
