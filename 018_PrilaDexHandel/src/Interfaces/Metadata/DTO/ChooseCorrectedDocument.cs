/*
 * Wraps one document record for XML exchange: its id, contractor name and NIP, gross, net and VAT
 * amounts, currency, foreign document number, purchase date and description, plus a collection of
 * CorrectedDocumentCandidate entries. Each getter returns the wrapper GetProp holds under the
 * property's own name and passes a factory that makes an empty wrapper of the matching type.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class ChooseCorrectedDocument : ComplexTypeWrapper
	{
		[XmlElement("Id")]
		public virtual ISimpleTypeWrapper<int> Id
		{
			get
			{
				return GetProp<SimpleTypeWrapper<int>>("Id", () => new SimpleTypeWrapper<int>());
			}
		}

		[XmlElement("ContractorName")]
		public virtual ISimpleTypeWrapper<string> ContractorName
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("ContractorName", () => new SimpleTypeWrapper<string>());
			}
		}

		/// <summary>
		/// The GetProp key, the XML element name and the property name share one spelling,
		/// including the upper-case NIP.
		/// </summary>
		[XmlElement("ContractorNIP")]
		public virtual ISimpleTypeWrapper<string> ContractorNIP
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("ContractorNIP", () => new SimpleTypeWrapper<string>());
			}
		}

		/// <summary>
		/// Gross, net and VAT are three independent decimal wrappers; nothing in this class sums
		/// them or checks them against each other.
		/// </summary>
		[XmlElement("ValueGross")]
		public virtual ISimpleTypeWrapper<decimal> ValueGross
		{
			get
			{
				return GetProp<SimpleTypeWrapper<decimal>>("ValueGross", () => new SimpleTypeWrapper<decimal>());
			}
		}

		[XmlElement("ValueNet")]
		public virtual ISimpleTypeWrapper<decimal> ValueNet
		{
			get
			{
				return GetProp<SimpleTypeWrapper<decimal>>("ValueNet", () => new SimpleTypeWrapper<decimal>());
			}
		}

		[XmlElement("ValueVat")]
		public virtual ISimpleTypeWrapper<decimal> ValueVat
		{
			get
			{
				return GetProp<SimpleTypeWrapper<decimal>>("ValueVat", () => new SimpleTypeWrapper<decimal>());
			}
		}

		[XmlElement("Currency")]
		public virtual ISimpleTypeWrapper<string> Currency
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("Currency", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("ForeignDocumentNumber")]
		public virtual ISimpleTypeWrapper<string> ForeignDocumentNumber
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("ForeignDocumentNumber", () => new SimpleTypeWrapper<string>());
			}
		}

		/// <summary>
		/// Wraps a non-nullable DateTime, unlike the nullable dates on BaseDocumentLight.
		/// </summary>
		[XmlElement("PurchaseDate")]
		public virtual ISimpleTypeWrapper<DateTime> PurchaseDate
		{
			get
			{
				return GetProp<SimpleTypeWrapper<DateTime>>("PurchaseDate", () => new SimpleTypeWrapper<DateTime>());
			}
		}

		[XmlElement("Description")]
		public virtual ISimpleTypeWrapper<string> Description
		{
			get
			{
				return GetProp<SimpleTypeWrapper<string>>("Description", () => new SimpleTypeWrapper<string>());
			}
		}

		[XmlElement("Candidates")]
		[XmlArrayItem("CorrectedDocumentCandidate", typeof(CorrectedDocumentCandidate))]
		public virtual ICollectionTypeWrapper Candidates
		{
			get
			{
				// The item name and element type passed here match the pair named in the
				// XmlArrayItem attribute above.
				return GetProp<CollectionTypeWrapper>("Candidates", "CorrectedDocumentCandidate", typeof(CorrectedDocumentCandidate), () => new CollectionTypeWrapper());
			}
		}
	}
}
