/*
 * Reads the JST seller record from its repository and copies every field one to one into a
 * ContractorJSTSellerDTO.
 */
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Contractors;

namespace PrilaDex.Handel.Dal.Services
{
    public class ContractorJstSellerService : IContractorJstSellerService
    {
        private readonly IContractorJstSellerRepository _contractorJstSellerRepository;
        public ContractorJstSellerService(IContractorJstSellerRepository hmKhRepository)
        {
            _contractorJstSellerRepository = hmKhRepository;
        }

        public ContractorJSTSellerDTO GetJstSellerData()
        {
            var jstSeller = _contractorJstSellerRepository.GetJstSeller();
            // When no record is stored, the method returns null rather than an empty DTO, so
            // callers must check for null.
            if (jstSeller == null)
                return null;

            // The values are copied unchanged, with no validation or default values applied.
            var jstSellerInformations = new ContractorJSTSellerDTO
            {
                IsInvoiceInNameOfSeller = jstSeller.IsInvoiceInNameOfSeller,
                RoleId = jstSeller.RoleId,
                IsCorrectRoleId = jstSeller.IsCorrectRoleId,
                SellerName = jstSeller.SellerName,
                SellerNip = jstSeller.SellerNip,
                SellerNipUe = jstSeller.SellerNipUe,
                SellerRegon = jstSeller.SellerRegon,
                SellerPesel = jstSeller.SellerPesel,
                IsSellerVies = jstSeller.IsSellerVies,
                SellerCountryCode = jstSeller.SellerCountryCode,
                SellerAddressStreet = jstSeller.SellerAddressStreet,
                SellerAddressHouseNo = jstSeller.SellerAddressHouseNo,
                SellerAddressApartmentNo = jstSeller.SellerAddressApartmentNo,
                SellerAddressPostCode = jstSeller.SellerAddressPostCode,
                SellerAddressCity = jstSeller.SellerAddressCity,
            };

            return jstSellerInformations;
        }
    }
}
