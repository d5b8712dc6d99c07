using System;
using System.Dynamic;
using System.Linq;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// An element of a dictionary served to the forms (shortcut, title, activity) with the extended
    /// attributes of its dictionary; read dynamically, an attribute is a member named like it with
    /// '_' for '.' (kraj.czyUE as kraj_czyUE).
    /// </summary>
    [Serializable]
    public class DictionaryElement : DynamicObject
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Shortcut { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public int Position { get; set; }

        public IExAttribute[] ExtendedAttributes { get; set; }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var attribute = ExtendedAttributes?.FirstOrDefault(a => a.Name == binder.Name || a.Name?.Replace('.', '_') == binder.Name);
            result = attribute?.Value;
            return attribute != null;
        }
    }

    /// <summary>An element of a trade dictionary, with the attributes of the trade lists.</summary>
    [Serializable]
    public class TradeDictionaryElement : DictionaryElement
    {
        public int DictionaryId { get; set; }

        public int DocumentTypeId { get; set; }

        public string DocumentTypeShortcut { get; set; }

        public int ProductId { get; set; }

        public int ContractorId { get; set; }

        public int RegistryType { get; set; }

        public DateTime Date { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public int CurrencyId { get; set; }

        public DateTime CurrencyDate { get; set; }

        public double CurrencyValue { get; set; }

        public decimal CurrencyValue2 { get; set; }

        public bool IsNp { get; set; }

        public bool IsRR { get; set; }

        public bool IsZero { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>The document type releases goods from the inventory.</summary>
        public bool IsRelease { get; set; }

        public string City { get; set; }

        public string UserOrdinalNumber { get; set; }

        /// <summary>Payment term in days (payment forms).</summary>
        public int Days { get; set; }

        /// <summary>The payment form of a payment registry.</summary>
        public int? PaymentFormId { get; set; }

        /// <summary>The sale kind of a selling price type.</summary>
        public int SaleKindId { get; set; }

        /// <summary>The client-side id of a payment form.</summary>
        public int Client { get; set; }

        /// <summary>The territorial codes of a province, district or commune (GUS register).</summary>
        public string GUSCode { get; set; }

        public string ProvinceCode { get; set; }

        public string DistrictCode { get; set; }

        public string CommuneCode { get; set; }

        public string CommuneKind { get; set; }

        /// <summary>The logged-on user may use the element (departments).</summary>
        public bool UserHasAccess { get; set; }
    }
}
