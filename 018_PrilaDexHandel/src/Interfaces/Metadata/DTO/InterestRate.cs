/*
 * Describes an interest rate entry as an XML-mapped wrapper with four simple values (Id, Date,
 * Yearly, Daily) and one dictionary reference. Each getter asks the inherited GetProp for its
 * value under a key equal to its XML element name. It passes a lambda that builds the wrapper.
 * InterestPeriodType is the only dictionary reference here, and unlike those in GroupCorrection,
 * its wrapper is typed on string rather than int.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class InterestRate : ComplexTypeWrapper
    {

        #region Atrybuty Xml

        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get
            {
                // Id is a plain int wrapper here, not a dictionary reference.
                return this.GetProp<SimpleTypeWrapper<int>>(
                    "Id",
                    () => new SimpleTypeWrapper<int>());
            }
        }

        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<DateTime> Date
        {
            get
            {
                // Date wraps a DateTime, and its factory takes no constructor argument.
                return this.GetProp<SimpleTypeWrapper<DateTime>>(
                    "Date",
                    () => new SimpleTypeWrapper<DateTime>());
            }
        }

        [XmlElement("Yearly")]
        public virtual ISimpleTypeWrapper<decimal> Yearly
        {
            get
            {
                // Yearly and Daily are separate decimal wrappers; nothing in this class derives
                // one from the other.
                return this.GetProp<SimpleTypeWrapper<decimal>>(
                    "Yearly",
                    () => new SimpleTypeWrapper<decimal>());
            }
        }

        [XmlElement("Daily")]
        public virtual ISimpleTypeWrapper<decimal> Daily
        {
            get
            {
                return this.GetProp<SimpleTypeWrapper<decimal>>(
                    "Daily",
                    () => new SimpleTypeWrapper<decimal>());
            }
        }

        [XmlElement("InterestPeriodType")]
        public virtual IDictionaryTypeWrapper<string> InterestPeriodType
        {
            get
            {
                // This wrapper is typed on string, which matches the string InterestPeriodType of
                // InterestRateLight. Every dictionary property in GroupCorrection uses int
                // instead.
                return this.GetProp<DictionaryTypeWrapper<string>>(
                    "InterestPeriodType",
                    () => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iVHJhZGVEaWN0aW9uYXJ5RWxlbWVudCIgRmllbGQ9IlNob3J0Y3V0Ij4NCiAgPEZpbHRlcnM+DQogICAgPFJlbGF0ZWREYXRhRmlsdGVyIERhdGFUeXBlPSJUcmFkZURpY3Rpb25hcnkiPlNob3J0Y3V0IGVxICdJbnRlcmVzdFBlcmlvZFR5cGVzJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSB0cnVlPC9GaWx0ZXI+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+U2hvcnRjdXQ8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        #endregion
    }
}
