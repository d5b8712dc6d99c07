// Part of AgriculturePromotionFundRepository (PrilaDex.Handel.Dal.Repositories): the members of
// IAgriculturePromotionFundRepository beside GetAll, on the same dictionary (the element kind
// ElementKinds.AgriculturePromotionFundsDictionaryGuid).
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.Consts;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Handel.Dal.Repositories
{
    public partial class AgriculturePromotionFundRepository
    {
        public AgriculturePromotionFund GetById(int id) => GetAll().FirstOrDefault(x => x.Id == id);

        public AgriculturePromotionFund GetByShortcut(string shortcut) => GetAll().FirstOrDefault(x => x.Shortcut == shortcut);

        /// <summary>A fund without an id becomes a new element of the dictionary; its id is set after saving.</summary>
        public void Save(AgriculturePromotionFund agriculturePromotionFund)
        {
            IElement element = null;
            if (agriculturePromotionFund.Id != 0)
                CResult.Verify(FElements.GetElement(new CIdentifier(agriculturePromotionFund.Id), out element));
            if (element == null)
                element = new CElement { ElementKind = new CIdentifier(ElementKinds.AgriculturePromotionFundsDictionaryGuid) };
            element.Shortcut = agriculturePromotionFund.Shortcut;
            element.Description = agriculturePromotionFund.Description;
            CResult.Verify(FElements.SaveElement(element));
            agriculturePromotionFund.Id = element.Id.IntId;
        }

        public void Delete(int id) => CResult.Verify(FElements.RemoveElement(new CIdentifier(id)));
    }
}
