using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;


namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
    }
}
