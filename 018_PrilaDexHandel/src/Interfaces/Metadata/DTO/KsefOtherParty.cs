/*
 * Describes one KSeF other-party record as a set of named, typed value wrappers for the metadata
 * layer, mirroring the flat KsefOtherPartyLight row field for field. Every property getter asks
 * the inherited GetProp for the slot whose key equals both the property name and its XmlElement
 * name, and supplies a factory that builds an empty wrapper of the matching type. Plain values use
 * SimpleTypeWrapper, while Role, IdentifierType and CountryCode use DictionaryTypeWrapper, each
 * built from its own encoded relation string.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class KsefOtherParty : ComplexTypeWrapper
	{
		/// <summary>
		/// The GetProp key, the XmlElement name and the property name are the same text for every
		/// member; keep all three in step so the serialized element and the wrapper lookup refer to
		/// the same value.
		/// </summary>
		[XmlElement("Id")]
		public virtual ISimpleTypeWrapper<int> Id { get { return GetProp("Id", () => new SimpleTypeWrapper<int>()); } }
		[XmlElement("PartyType")]
		public virtual ISimpleTypeWrapper<int> PartyType { get { return GetProp("PartyType", () => new SimpleTypeWrapper<int>()); } }
		/// <summary>
		/// BranchId, ContractorId and EmployeeId use nullable int wrappers so they can stay empty,
		/// unlike Id and PartyType, which are plain int.
		/// </summary>
		[XmlElement("BranchId")]
		public virtual ISimpleTypeWrapper<int?> BranchId { get { return GetProp("BranchId", () => new SimpleTypeWrapper<int?>()); } }
		[XmlElement("ContractorId")]
		public virtual ISimpleTypeWrapper<int?> ContractorId { get { return GetProp("ContractorId", () => new SimpleTypeWrapper<int?>()); } }
		[XmlElement("EmployeeId")]
		public virtual ISimpleTypeWrapper<int?> EmployeeId { get { return GetProp("EmployeeId", () => new SimpleTypeWrapper<int?>()); } }
		[XmlElement("Name")]
		public virtual ISimpleTypeWrapper<string> Name { get { return GetProp("Name", () => new SimpleTypeWrapper<string>()); } }
		/// <summary>
		/// Role holds an int code tied to a dictionary; the encoded relation definition is handed
		/// unchanged to DictionaryTypeWrapper, and the Light row keeps only the int.
		/// </summary>
		[XmlElement("Role")]
		public virtual IDictionaryTypeWrapper<int> Role { get { return GetProp("Role", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0tzZWZPdGhlclBhcnR5Um9sZSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+")); } }
		[XmlElement("RoleDescription")]
		public virtual ISimpleTypeWrapper<string> RoleDescription { get { return GetProp("RoleDescription", () => new SimpleTypeWrapper<string>()); } }
		/// <summary>
		/// SharePercentage is a nullable decimal, so a missing share stays distinct from a share of
		/// zero.
		/// </summary>
		[XmlElement("SharePercentage")]
		public virtual ISimpleTypeWrapper<decimal?> SharePercentage { get { return GetProp("SharePercentage", () => new SimpleTypeWrapper<decimal?>()); } }
		/// <summary>
		/// IdentifierType follows the same DictionaryTypeWrapper&lt;int&gt; pattern as Role but
		/// passes a different encoded relation string, so the two codes come from separate
		/// definitions.
		/// </summary>
		[XmlElement("IdentifierType")]
		public virtual IDictionaryTypeWrapper<int> IdentifierType { get { return GetProp("IdentifierType", () => new DictionaryTypeWrapper<int>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJJZCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iTWVtb3J5RGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1BhcnR5SWRlbnRpZmllclR5cGUnPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
		[XmlElement("Nip")]
		public virtual ISimpleTypeWrapper<string> Nip { get { return GetProp("Nip", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("NipUE")]
		public virtual ISimpleTypeWrapper<string> NipUE { get { return GetProp("NipUE", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("OtherTaxId")]
		public virtual ISimpleTypeWrapper<string> OtherTaxId { get { return GetProp("OtherTaxId", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("InternalId")]
		public virtual ISimpleTypeWrapper<string> InternalId { get { return GetProp("InternalId", () => new SimpleTypeWrapper<string>()); } }
		/// <summary>
		/// CountryCode is the only dictionary wrapper keyed by string, which matches the string
		/// CountryCode in the Light row.
		/// </summary>
		[XmlElement("CountryCode")]
		public virtual IDictionaryTypeWrapper<string> CountryCode { get { return GetProp("CountryCode", () => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0tyYWplJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPEZpbHRlcj5Jc0FjdGl2ZSBlcSAndHJ1ZSc8L0ZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5TaG9ydGN1dDwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg==")); } }
		[XmlElement("Eori")]
		public virtual ISimpleTypeWrapper<string> Eori { get { return GetProp("Eori", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("Address")]
		public virtual ISimpleTypeWrapper<string> Address { get { return GetProp("Address", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("Gln")]
		public virtual ISimpleTypeWrapper<string> Gln { get { return GetProp("Gln", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("Email")]
		public virtual ISimpleTypeWrapper<string> Email { get { return GetProp("Email", () => new SimpleTypeWrapper<string>()); } }
		[XmlElement("Phone")]
		public virtual ISimpleTypeWrapper<string> Phone { get { return GetProp("Phone", () => new SimpleTypeWrapper<string>()); } }
		/// <summary>
		/// The two bool flags end the list, matching the last two entries of LocalProps in the
		/// Light row.
		/// </summary>
		[XmlElement("AddedByUser")]
		public virtual ISimpleTypeWrapper<bool> AddedByUser { get { return GetProp("AddedByUser", () => new SimpleTypeWrapper<bool>()); } }
		[XmlElement("IsAutomaticRowDeleted")]
		public virtual ISimpleTypeWrapper<bool> IsAutomaticRowDeleted { get { return GetProp("IsAutomaticRowDeleted", () => new SimpleTypeWrapper<bool>()); } }
	}
}
