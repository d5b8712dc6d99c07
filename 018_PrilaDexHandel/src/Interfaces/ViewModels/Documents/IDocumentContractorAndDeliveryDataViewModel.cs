using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    /// <summary>
    /// Raised when the receiver changes.
    /// </summary>
    public delegate void ReceiverChanged(ReceiverChangedEventArgs eventArgs);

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
    public interface IDocumentContractorAndDeliveryDataViewModel<T> : IDocumentContractorDataViewModel<T>, IDeliveryDataViewModel where T : class, IDeliveryData, IContractorData
    {
        /// <summary>
        /// True when receiver data comes from the contractor.
        /// </summary>
        bool IsReceiverFromContractor { get; }

        ICommand ReceiverAddCommand { get; }

        /// <summary>
        /// Stops further editing of the receiver.
        /// </summary>
        void BlockReceiverEditionPosibility();

        event ReceiverChanged ReceiverChanged;

        void ClearReceiverData();
        void ClearContractorData();
    }
}
