/*
 * A flat contractor summary record implementing IServerModeRecord, with no logic of its own. Every
 * string property starts as null, and no value is checked.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Attributes;
using PrilaDex.Common.Metadata.API.Interfaces;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    public class ContractorsShort : IServerModeRecord
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string NIP { get; set; }
        public bool Active { get; set; }
        public int PriceType { get; set; }
        public string SalesPriceKind { get; set; }
        public string Registry { get; set; }
        /// <summary>
        /// Kept as a string, unlike the int Id, so it is neither parsed nor validated here.
        /// </summary>
        public string PaymentFormId { get; set; }
        public string Place { get; set; }
    }
}
