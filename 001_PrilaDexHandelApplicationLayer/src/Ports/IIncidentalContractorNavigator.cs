/*
 * Opens dialogs that edit incidental contractor address data, either bound to a contractor view
 * model or to a delivery receiver view model.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Ports
{
    public interface IIncidentalContractorNavigator
    {
        /// <summary>
        /// isReadOnly is passed to the dialog along with the contractor address data and the view
        /// model.
        /// </summary>
        void ShowDialog(bool isReadOnly, IContractorAddressDataDTO contractorAddressDataDTO, IContractorDataViewModel viewModel);

        void ShowDialogForIncidentalReceiver(bool isReadOnly, IContractorAddressDataDTO contractorAddressData, IDeliveryDataViewModel viewModel);
    }
}
