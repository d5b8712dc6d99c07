/*
 * Lists every element of the dictionary identified by the AgriculturePromotionFundsDictionaryGuid
 * constant as AgriculturePromotionFund objects. FElements.GetElements fills the out enumeration.
 * Each element's shortcut, description and integer id are then copied into a new list in
 * enumeration order, so an empty dictionary yields an empty list.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Repositories
{
    public partial class AgriculturePromotionFundRepository : IAgriculturePromotionFundRepository
    {
        public List<AgriculturePromotionFund> GetAll()
        {
            var result = new List<AgriculturePromotionFund>();
			FElements.GetElements(new CIdentifier(ElementKinds.AgriculturePromotionFundsDictionaryGuid), out DREnumerable<CElement> AgriculturePromotionFunds);
            foreach (var x in AgriculturePromotionFunds)
            {
                // Id keeps only the integer part of the element identifier.
                result.Add(new AgriculturePromotionFund()
                {
                    Shortcut = x.Shortcut,
                    Description = x.Description,
                    Id = x.Id.IntId
                });
            }
            return result;
        }
    }
}
