/*
 * Holds the same eleven bank account values as plain auto-properties on a LightDataRow. A static
 * list of their names is exposed through Props.
 */
using PrilaDex.Common.Metadata.API.Services;

using System;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    public class BankAccountLight : LightDataRow
    {
        public Guid Guid { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string AccountNo { get; set; }

        public string BankName { get; set; }

        public string SwiftBicNumber { get; set; }

        public bool IsActive { get; set; }

        public bool IsInTaxPayerRegistry { get; set; }

        public string IsInTaxPayerRegistryStatus { get; set; }

        public DateTime VerificationDate { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// The names match the property names exactly and follow declaration order. Adding a
        /// property means adding its name here as well.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]
        {
            "Guid",
            "Id",
            "Name",
            "AccountNo",
            "BankName",
            "SwiftBicNumber",
            "IsActive",
            "IsInTaxPayerRegistry",
            "IsInTaxPayerRegistryStatus",
            "VerificationDate",
            "IsDefault"
        };

        /// <summary>
        /// Returns this same array object.
        /// </summary>
        public static string[] Props => LocalProps;
    }
}
