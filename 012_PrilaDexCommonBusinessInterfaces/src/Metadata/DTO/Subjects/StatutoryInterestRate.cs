/*
 * Declares a statutory interest rate as wrapper properties: an integer id, a date, yearly and
 * daily decimal rates, a dictionary-backed period type and a 16-bit InterestSubject value. Each
 * getter asks the inherited GetProp for the property by its nameof key and passes a factory that
 * builds an empty wrapper of the matching type.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO.Subjects
{
	public class StatutoryInterestRate : ComplexTypeWrapper
	{
        /// <summary>
        /// Each XML element name equals its property name, but the two are set separately; renaming
        /// a property changes the nameof key passed to GetProp and leaves the element name as
        /// written.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<System.Int32> Id
        {
            get { return GetProp<SimpleTypeWrapper<System.Int32>>(nameof(Id), () => new SimpleTypeWrapper<System.Int32>()); }
        }
        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<System.DateTime> Date
        {
            get { return GetProp<SimpleTypeWrapper<System.DateTime>>(nameof(Date), () => new SimpleTypeWrapper<System.DateTime>()); }
        }
        [XmlElement("Yearly")]
        public virtual ISimpleTypeWrapper<System.Decimal> Yearly
        {
            get { return GetProp<SimpleTypeWrapper<System.Decimal>>(nameof(Yearly), () => new SimpleTypeWrapper<System.Decimal>()); }
        }
        [XmlElement("Daily")]
        public virtual ISimpleTypeWrapper<System.Decimal> Daily
        {
            get { return GetProp<SimpleTypeWrapper<System.Decimal>>(nameof(Daily), () => new SimpleTypeWrapper<System.Decimal>()); }
        }
        [XmlElement("InterestPeriodType")]
        public virtual IDictionaryTypeWrapper<System.String> InterestPeriodType
        {
            // Like SearchPanelParseMode in SearchFilterForm, this dictionary wrapper is built from
            // its own encoded string; copy it unchanged if the property moves.
            get { return GetProp<DictionaryTypeWrapper<System.String>>(nameof(InterestPeriodType), () => new DictionaryTypeWrapper<System.String>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJEaWN0aW9uYXJ5Ij5TaG9ydGN1dCBlcSAnSW50ZXJlc3RQZXJpb2RUeXBlcyc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlNob3J0Y3V0PC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); }
        }
        [XmlElement("InterestSubject")]
        public virtual ISimpleTypeWrapper<System.Int16> InterestSubject
        {
            // Int16 here should stay in step with InterestSubject in StatutoryInterestRateLight.
            get { return GetProp<SimpleTypeWrapper<System.Int16>>(nameof(InterestSubject), () => new SimpleTypeWrapper<System.Int16>()); }
        }
    }
}
