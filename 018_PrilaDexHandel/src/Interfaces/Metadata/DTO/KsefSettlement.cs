/*
 * Describes one settlement record in two shapes, each carrying an integer Id and Source, a text
 * Reason and a decimal Amount: an XML-serializable wrapper whose properties come from GetProp, and
 * a plain row with settable values plus a static list of its property names.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Database.Interfaces;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class KsefSettlement : ComplexTypeWrapper
	{

		[System.Xml.Serialization.XmlElement("Id")]
		public virtual ISimpleTypeWrapper<int> Id
		{
			// Passes the property name and a factory for an empty int wrapper to GetProp; the
			// other getters do the same with their own types.
			get { return GetProp(nameof(Id), () => new SimpleTypeWrapper<int>()); }
		}

		[System.Xml.Serialization.XmlElement("Reason")]
		public virtual ISimpleTypeWrapper<string> Reason
		{
			get { return GetProp(nameof(Reason), () => new SimpleTypeWrapper<string>()); }
		}

		[System.Xml.Serialization.XmlElement("Amount")]
		public virtual ISimpleTypeWrapper<decimal> Amount
		{
			get { return GetProp(nameof(Amount), () => new SimpleTypeWrapper<decimal>()); }
		}

		[System.Xml.Serialization.XmlElement("Source")]
		public virtual ISimpleTypeWrapper<int> Source
		{
			get { return GetProp(nameof(Source), () => new SimpleTypeWrapper<int>()); }
		}

	}

	public class KsefSettlementLight : LightDataRow
	{
		public int Id { get; set; }
		public string Reason { get; set; }
		public decimal Amount { get; set; }
		public int Source { get; set; }

		public static string[] Props
		{
			get { return LocalProps; }
		}

		/// <summary>
		/// nameof keeps these names in step with renamed properties; Props returns this same array
		/// instance.
		/// </summary>
		protected static readonly string[] LocalProps =
		{
			nameof(Id),
			nameof(Reason),
			nameof(Amount),
			nameof(Source)
		};

	}
}
