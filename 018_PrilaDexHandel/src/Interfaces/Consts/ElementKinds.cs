/*
 * Holds readonly Guid keys for dictionaries such as countries, cities, provinces, CN and PKWiU
 * codes, contractor kinds and units of measurement. Each is parsed once when the class is first
 * used and cannot be reassigned.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Consts
{
    public static class ElementKinds
    {
        /// <summary>
        /// Braced, mixed-case literals parse to the same Guid as unbraced uppercase ones, and Guid
        /// equality ignores the letter case of the literal.
        /// </summary>
        public static readonly Guid CountriesDictionaryGuid = new Guid("{B4B8932D-E1DC-4150-9604-6DA76F492970}");
        public static readonly Guid CitiesDictionaryGuid = new Guid("{a1d37fc1-a851-411a-94e9-4924cd0e4ed1}");
        public static readonly Guid CnCodesDictionaryGuid = new Guid("{AD28B93D-9986-42e3-9F26-5FE8849CB7B7}");
        public static readonly Guid AgriculturePromotionFundsDictionaryGuid = new Guid("{B0495178-45CA-45C3-880F-3E0579A17AE1}");
        public static readonly Guid ContractorKindsDictionaryGuid = new Guid("{0CE26851-5729-4533-99B0-37E08B06D68B}");

        public static readonly Guid PKWiUCodesDictionaryGuid = new Guid("{57291CE5-EC2A-4b53-A283-674D4717A443}");
        public static readonly Guid ProvincesDictionaryGuid = new Guid("{9628EDDA-2DA6-4052-82F5-EA8D3B639E97}");
        public static readonly Guid UnitOfMeasurementsDictionaryGuid = new Guid("{C4C56D52-BF50-4344-8B23-E7A41160DC06}");
        /// <summary>
        /// Unlike the others, this name carries no DictionaryGuid suffix.
        /// </summary>
        public static readonly Guid ExtraCountries4Intrastat = new Guid("{8006B30D-427C-4041-B385-2B6184488918}");
    }
}
