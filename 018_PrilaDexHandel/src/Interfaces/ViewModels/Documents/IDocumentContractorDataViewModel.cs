using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.Wpf.Validation.ErrorInformation;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using System;
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public delegate void ContractorChanged(ContractorChangedEventArgs eventArgs);

    /// <summary>
    /// Document Data View Model Interface
    /// </summary>
    /// <remarks>
    /// /// <para>
    /// Default validation procedure. Contractor Required.
    /// Second validation for other stuff.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">DTO type</typeparam>
    public interface IDocumentContractorDataViewModel<T> : IDocumentPartViewModel<T>, IContractorDataViewModel where T : class, IContractorData
    {
        /// <summary>
        /// Contractor parts require a contractor by default; other checks follow.
        /// </summary>
        ICommand ContractorAddCommand { get; }
        /// <summary>
        /// Write-only severity used when the contractor is missing.
        /// </summary>
        ErrorSeverity MissingContractorSeverity { set; }
        IDocumentContractorInfoDTO CurrentContractorInfo { get; }
        bool ContractorIsMandatory { get; set; }
        /// <summary>
        /// Callback that copies extra data from the chosen contractor.
        /// </summary>
        Action<IDocumentContractorInfoDTO> AssignAdditionalDataFromContractor { get; set; }
    }
}
