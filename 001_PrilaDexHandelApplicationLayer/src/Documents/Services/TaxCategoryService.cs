/*
 * Resolves tax category dictionary entries for trade positions and converts between category ids
 * and their shortcuts. The category dictionary is loaded lazily on first use and held in a field
 * until the login service raises UserLoggedOff, which clears it so the next read reloads it. A tax
 * category id is chosen only for zero-rate (ZERO) and not-subject (NP) VAT rates, taken from the
 * document type's ZeroTaxCategoryId or NpTaxCategoryId. Set elements, OO positions, unknown rates
 * and all other rate types give null.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class TaxCategoryService : ITaxCategoryService
    {
        private readonly IVatRatesRepository _vatRatesRepository;
        private readonly IDictionaryElementsRepository _dictionaryElementsRepository;
        private readonly ILoginService _loginService;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        /// <summary>
        /// A null value means the dictionary is not loaded yet. The property below fills it on
        /// first access.
        /// </summary>
        private List<DictionaryElement> _taxCategoryDictionaryElements;
        public List<DictionaryElement> TaxCategoryDictionaryElements
        {
            get
            {
                if (_taxCategoryDictionaryElements == null)
                {
                    _taxCategoryDictionaryElements = _dictionaryElementsRepository.GetElements(CommonDictionaries.TaxCategoryDictionaryGuid, false).ToList();
                }
                return _taxCategoryDictionaryElements;
            }
        }

        public TaxCategoryService(IVatRatesRepository vatRatesRepository, IDictionaryElementsRepository dictionaryElementsRepository, ILoginService loginService, IDocumentTypeRepository documentTypeRepository)
        {
            _vatRatesRepository = vatRatesRepository;
            _dictionaryElementsRepository = dictionaryElementsRepository;
            _loginService = loginService;
            _documentTypeRepository = documentTypeRepository;
            // The handler clears the cache at logoff, so the next access after a new login reads
            // the dictionary again.
            this._loginService.UserLoggedOff += this.LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, System.EventArgs e)
        {
            _taxCategoryDictionaryElements = null;
        }

        public string GetTaxCategoryName(int taxCategoryId)
        {
            // Id 0 means "no category" and gives an empty string. A nonzero id that is not in the
            // dictionary gives null instead.
            if (taxCategoryId == 0)
            {
                return string.Empty;
            }

            return TaxCategoryDictionaryElements.FirstOrDefault(d => d.Id == taxCategoryId)?.Shortcut;
        }

        public int? GetTaxCategoryIdFromName(string taxCategoryName)
        {
            if (string.IsNullOrEmpty(taxCategoryName))
            {
                return null;
            }
            // The prefix is stripped before the lookup, so for example "VAT_ABC" is matched as
            // "ABC". Replace removes every occurrence of the prefix, not only the leading one.
            if (taxCategoryName.Contains("VAT_"))
            {
                taxCategoryName = taxCategoryName.Replace("VAT_", "");
            }

            // Matching is an exact, case-sensitive comparison with Shortcut, and the first match
            // wins.
            return TaxCategoryDictionaryElements.FirstOrDefault(d => d.Shortcut == taxCategoryName)?.Id;
        }

        public int? GetTaxCategoryId(TradeBasePosition pos, BaseDocument doc)
        {
            // Both overloads pass into the four-argument version. This one unwraps the position's
            // field values, while the light position already holds plain values.
            return GetTaxCategoryId(pos.VatRateId.Value, doc.DocumentTypeShortcut.Value, pos.IsElementOfSet.Value, pos.OO.Value);
        }

        public int? GetTaxCategoryId(TradeBasePositionLight pos, BaseDocument doc)
        {
            return GetTaxCategoryId(pos.VatRateId, doc.DocumentTypeShortcut.Value, pos.IsElementOfSet, pos.OO);
        }

        public int? GetTaxCategoryId(int vatRateId, string documentTypeShortcut, bool isElementOfSet, bool oo)
        {
            // Elements of a set and OO positions never get a tax category, and neither check needs
            // a repository call.
            if (isElementOfSet)
            {
                return null;
            }
            if (oo)
            {
                return null;
            }
            var vatRate = _vatRatesRepository.GetById(vatRateId);
            if (vatRate == null)
            {
                return null;
            }
                // Only NP and ZERO rates go on, so the document type is looked up only for them.
                if (vatRate.Type != VatRateType.NP && vatRate.Type != VatRateType.ZERO)
            {
                return null;
            };
            
            var docType = _documentTypeRepository.GetByDocumentCode(documentTypeShortcut);
            if (vatRate.Type == VatRateType.ZERO)
            {
                return docType.ZeroTaxCategoryId;
            }
            else if (vatRate.Type == VatRateType.NP)
            {
                return docType.NpTaxCategoryId;
            }
            else
            {
                return null;
            }
        }
    }
}
