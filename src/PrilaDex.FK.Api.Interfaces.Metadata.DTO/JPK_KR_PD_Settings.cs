using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>JPK_KR_PD settings of one financial year in their metadata form: the balance and
    /// profit-and-loss arrangements, the unit type and the flat-rate (EST) taxpayer flag.</summary>
    public class JPK_KR_PD_Settings : ComplexTypeWrapper
    {
        [XmlElement("BalanceArrangement")]
        public virtual IDictionaryTypeWrapper<int> BalanceArrangement => GetProp(nameof(BalanceArrangement), () => new DictionaryTypeWrapper<int>());

        [XmlElement("ProfitAndLossArrangement")]
        public virtual IDictionaryTypeWrapper<int> ProfitAndLossArrangement => GetProp(nameof(ProfitAndLossArrangement), () => new DictionaryTypeWrapper<int>());

        /// <summary>A JPK_KR_PD_UnitType member name.</summary>
        [XmlElement("UnitType")]
        public virtual IDictionaryTypeWrapper<string> UnitType => GetProp(nameof(UnitType), () => new DictionaryTypeWrapper<string>());

        [XmlElement("FlatRateTaxPayer")]
        public virtual ISimpleTypeWrapper<bool> FlatRateTaxPayer => GetProp(nameof(FlatRateTaxPayer), () => new SimpleTypeWrapper<bool>());
    }
}
