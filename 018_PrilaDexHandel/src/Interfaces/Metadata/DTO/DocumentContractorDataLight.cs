using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using System;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Metadane LighDateRow klasy DocumentContractorData
    /// </summary>
    public class DocumentContractorDataLight : LightDataRow
    {
        #region Definicje właściwości
        /// <summary>
        /// Only the string properties below appear in LocalProps. The nested Address row is not one
        /// of the listed names.
        /// </summary>
        public AddressLight Address { get; set; }
        public global::System.String Name { get; set; }
        public global::System.String NIP { get; set; }
        /// <summary>
        /// Name, NIP and KsefDepartmentValue are plain strings with no format or length rule
        /// applied in this class. A null value stays null.
        /// </summary>
        public global::System.String KsefDepartmentValue { get; set; }
        /// <summary>
        /// Nazwisko os. kontaktowej spoza CDN
        /// </summary>
        public global::System.String SurnameThirdParty { get; set; }
        /// <summary>
        /// Imię os. kontaktowej spoza CDN
        /// </summary>
        public global::System.String FirstNameThirdParty { get; set; }
        /// <summary>
        /// Email os. kontaktowej spoza CDN
        /// </summary>
        public global::System.String EmailThirdParty { get; set; }
        /// <summary>
        /// Tel. os. kontaktowej spoza CDN
        /// </summary>
        public global::System.String TelThirdParty { get; set; }
        #endregion
        #region Instancja
        /// <summary>
        /// Lista właściwości naszej klasy.
        /// </summary>
        protected readonly static string[] LocalProps =
        {
            "Name",
            "NIP",
            "KsefDepartmentValue",
            "SurnameThirdParty",
            "FirstNameThirdParty",
            "EmailThirdParty",
            "TelThirdParty"
        };


        /// <summary>
        /// Właściwości naszej klasy.
        /// </summary>
        public static string[] Props
        {
            // Returns the same static array on every call, so the list is shared by all callers.
            get { return LocalProps; }
        }
        #endregion
    }
}
