/*
 * Holds interest-charging settings in two shapes: a wrapper-backed object whose properties are
 * each returned by GetProp with a factory for the matching wrapper type, and a flat light row with
 * plain values. The wrapper side adds two derived getters. One reads the stored integer method as
 * the ChargingInterestMethod enum. The other turns the statutory rate collection into a list of
 * light rows, using that light row's property names.
 */
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Common.Business.Interfaces.ChargingInterest.Enums;
    using PrilaDex.Common.Business.Interfaces.Metadata.DTO.Subjects;
    using System.Collections.Generic;
    
    public class ChargingInterest: ComplexTypeWrapper {

        /// <summary>
        /// Casts the raw integer without checking it; an integer with no named enum member still
        /// converts and yields an unnamed enum value.
        /// </summary>
        public ChargingInterestMethod SuggestedChargingInterestMethodE
        {
            get
            {
                return (ChargingInterestMethod)this.SuggestedChargingInterestMethod.Value;
            }
        }

        public IList<StatutoryInterestRateLight> InterestRates        
        {
            get
            {
                // Passes StatutoryInterestRateLight.Props as the names of the values to read from
                // each collection item.
                return this.StatutoryInterestRatesData.GetItems<StatutoryInterestRateLight>(StatutoryInterestRateLight.Props);
            }
        }

		[XmlElement("StatutoryInterestRatesData")]
        [XmlArrayItem("StatutoryInterestRate", typeof(StatutoryInterestRate))]
        public virtual ICollectionTypeWrapper StatutoryInterestRatesData				
		{
            get
            {
                // Unlike the simple properties, this passes its element name and the item type
                // StatutoryInterestRate, matching the XmlArrayItem attribute above.
                return GetProp(() => new CollectionTypeWrapper(), "StatutoryInterestRatesData", typeof(StatutoryInterestRate));
            }
        }
        [XmlElement("ShowAdditionalSettings")]
        public virtual ISimpleTypeWrapper<bool> ShowAdditionalSettings				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<bool>());
            }
        }
        [XmlElement("SuggestedPaymentDate")]
        public virtual ISimpleTypeWrapper<int> SuggestedPaymentDate				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<int>());
            }
        }
        [XmlElement("SuggestedChargingInterestMethod")]
        public virtual ISimpleTypeWrapper<int> SuggestedChargingInterestMethod				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<int>());
            }
        }
        [XmlElement("SuggestedInterestRate")]
        public virtual ISimpleTypeWrapper<decimal> SuggestedInterestRate				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<decimal>());
            }
        }
    }	
	
	public class ChargingInterestLight: LightDataRow  {

        public List<StatutoryInterestRateLight> StatutoryInterestRatesData { get; set; }

        public bool ShowAdditionalSettings { get; set; }

        public int SuggestedPaymentDate { get; set; }

        public int SuggestedChargingInterestMethod { get; set; }

        public decimal SuggestedInterestRate { get; set; }

        /// <summary>
        /// StatutoryInterestRatesData is not in this list, so only the four scalar properties are
        /// named; Props returns this same array instance.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]  {
            "ShowAdditionalSettings", 
            "SuggestedPaymentDate", 
            "SuggestedChargingInterestMethod", 
            "SuggestedInterestRate"
        };

        public static string[] Props
        {
            get { return LocalProps; }
        }        
    }
}
