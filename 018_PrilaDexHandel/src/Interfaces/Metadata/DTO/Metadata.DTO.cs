/*
 * Defines two records, each in two shapes: a wrapper class that exposes every value as a lazily
 * fetched ISimpleTypeWrapper tagged with an XML element name, and a flat LightDataRow class with
 * plain auto-properties holding the same values under the same names. The string keys, the
 * XmlElement names, the light property names and the LocalProps entries all match exactly, so
 * renaming or adding a value means editing all four places in both classes of a pair.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	#region CorrectedDocumentCandidate
	/// <summary>
	/// Wrapper form of a candidate document; every property is read-only and obtained through the
	/// base class's GetProp keyed by the property's own name.
	/// </summary>
	public class CorrectedDocumentCandidate : ComplexTypeWrapper
	{
				
		[XmlElement( "IsSelected" )]
		public virtual ISimpleTypeWrapper<bool> IsSelected {
			// Passes GetProp the key and a factory that builds an empty wrapper, so a caller gets
			// a wrapper object back rather than a bare bool.
			get { return GetProp<SimpleTypeWrapper<bool>>( "IsSelected", () => new SimpleTypeWrapper<bool>() ); }
		}
				
		[XmlElement( "Id" )]
		public virtual ISimpleTypeWrapper<int> Id {
			get { return GetProp<SimpleTypeWrapper<int>>( "Id", () => new SimpleTypeWrapper<int>() ); }
		}
				
		[XmlElement( "DocumentNumber" )]
		public virtual ISimpleTypeWrapper<string> DocumentNumber {
			get { return GetProp<SimpleTypeWrapper<string>>( "DocumentNumber", () => new SimpleTypeWrapper<string>() ); }
		}
				
		[XmlElement( "ForeignDocumentNumber" )]
		public virtual ISimpleTypeWrapper<string> ForeignDocumentNumber {
			get { return GetProp<SimpleTypeWrapper<string>>( "ForeignDocumentNumber", () => new SimpleTypeWrapper<string>() ); }
		}
				
		[XmlElement( "ForeignDocumentDate" )]
		public virtual ISimpleTypeWrapper<DateTime?> ForeignDocumentDate {
			get { return GetProp<SimpleTypeWrapper<DateTime?>>( "ForeignDocumentDate", () => new SimpleTypeWrapper<DateTime?>() ); }
		}
				
		[XmlElement( "PurchaseDate" )]
		public virtual ISimpleTypeWrapper<DateTime?> PurchaseDate {
			get { return GetProp<SimpleTypeWrapper<DateTime?>>( "PurchaseDate", () => new SimpleTypeWrapper<DateTime?>() ); }
		}
				
		[XmlElement( "IntroducedDate" )]
		public virtual ISimpleTypeWrapper<DateTime?> IntroducedDate {
			get { return GetProp<SimpleTypeWrapper<DateTime?>>( "IntroducedDate", () => new SimpleTypeWrapper<DateTime?>() ); }
		}
				
		[XmlElement( "ReceiptDate" )]
		public virtual ISimpleTypeWrapper<DateTime?> ReceiptDate {
			get { return GetProp<SimpleTypeWrapper<DateTime?>>( "ReceiptDate", () => new SimpleTypeWrapper<DateTime?>() ); }
		}
				
		[XmlElement( "ValueGross" )]
		public virtual ISimpleTypeWrapper<decimal> ValueGross {
			get { return GetProp<SimpleTypeWrapper<decimal>>( "ValueGross", () => new SimpleTypeWrapper<decimal>() ); }
		}
				
		[XmlElement( "ValueNet" )]
		public virtual ISimpleTypeWrapper<decimal> ValueNet {
			get { return GetProp<SimpleTypeWrapper<decimal>>( "ValueNet", () => new SimpleTypeWrapper<decimal>() ); }
		}
				
		[XmlElement( "ValueVat" )]
		public virtual ISimpleTypeWrapper<decimal> ValueVat {
			get { return GetProp<SimpleTypeWrapper<decimal>>( "ValueVat", () => new SimpleTypeWrapper<decimal>() ); }
		}
				
		[XmlElement( "ContractorName" )]
		public virtual ISimpleTypeWrapper<string> ContractorName {
			get { return GetProp<SimpleTypeWrapper<string>>( "ContractorName", () => new SimpleTypeWrapper<string>() ); }
		}
				
		[XmlElement( "DepartmentName" )]
		public virtual ISimpleTypeWrapper<string> DepartmentName {
			get { return GetProp<SimpleTypeWrapper<string>>( "DepartmentName", () => new SimpleTypeWrapper<string>() ); }
		}
		
	}
	#endregion CorrectedDocumentCandidate
	#region CorrectedDocumentCandidateLight
	/// <summary>
	/// Flat counterpart of CorrectedDocumentCandidate; unset amounts default to 0, unset dates and
	/// strings to null, and IsSelected to false.
	/// </summary>
	public class CorrectedDocumentCandidateLight : LightDataRow
	{
	
	    public bool IsSelected { get; set; }

	    public int Id { get; set; }

	    public string DocumentNumber { get; set; }

	    public string ForeignDocumentNumber { get; set; }

	    public DateTime? ForeignDocumentDate { get; set; }

	    public DateTime? PurchaseDate { get; set; }

	    public DateTime? IntroducedDate { get; set; }

	    public DateTime? ReceiptDate { get; set; }

	    public decimal ValueGross { get; set; }

	    public decimal ValueNet { get; set; }

	    public decimal ValueVat { get; set; }

	    public string ContractorName { get; set; }

	    public string DepartmentName { get; set; }

		/// <summary>
		/// Hides the base class's LocalProps with `new`; the thirteen names follow the declaration
		/// order of the properties above, so a new property must also be appended here to be
		/// listed.
		/// </summary>
		protected new static readonly string[] LocalProps = new string[] { "IsSelected","Id","DocumentNumber","ForeignDocumentNumber","ForeignDocumentDate","PurchaseDate","IntroducedDate","ReceiptDate","ValueGross","ValueNet","ValueVat","ContractorName","DepartmentName" };
		/// <summary>
		/// Because this is a static member hidden with `new` rather than overridden, the class it
		/// is read through decides which list is returned: reading it via LightDataRow gives the
		/// base list, not this one.
		/// </summary>
		public new static string[] Props { get { return LocalProps; } }
	}
	#endregion CorrectedDocumentCandidateLight
	#region ChangeDocumentKsefStatus
	/// <summary>
	/// Wrapper pairing an old and a new Ksef status value; both are nullable ints, so either may be
	/// absent.
	/// </summary>
	public class ChangeDocumentKsefStatus : ComplexTypeWrapper
	{
				
		[XmlElement( "OldStatusKsef" )]
		public virtual ISimpleTypeWrapper<int?> OldStatusKsef {
			get { return GetProp<SimpleTypeWrapper<int?>>( "OldStatusKsef", () => new SimpleTypeWrapper<int?>() ); }
		}
				
		[XmlElement( "NewStatusKsef" )]
		public virtual ISimpleTypeWrapper<int?> NewStatusKsef {
			get { return GetProp<SimpleTypeWrapper<int?>>( "NewStatusKsef", () => new SimpleTypeWrapper<int?>() ); }
		}
		
	}
	#endregion ChangeDocumentKsefStatus
	#region ChangeDocumentKsefStatusLight
	public class ChangeDocumentKsefStatusLight : LightDataRow
	{
	
	    public int? OldStatusKsef { get; set; }

	    public int? NewStatusKsef { get; set; }

		/// <summary>
		/// Lists only the two status names, matching the two properties declared above.
		/// </summary>
		protected new static readonly string[] LocalProps = new string[] { "OldStatusKsef","NewStatusKsef" };
		public new static string[] Props { get { return LocalProps; } }
	}
	#endregion ChangeDocumentKsefStatusLight
}
