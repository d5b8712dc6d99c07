/*
 * Flat plain-property counterpart of KsefRelatedParties. It holds OtherParties as a List of
 * KsefOtherPartyLight rows instead of a collection wrapper.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using PrilaDex.Common.Metadata.API.Services;	
	
	public class KsefRelatedPartiesLight : LightDataRow
	{
		public KsefRelatedPartiesLight() { }
		
		/// <summary>
		/// Lists the eleven scalar properties in declaration order; OtherParties is not in this
		/// list even though the class declares it.
		/// </summary>
		protected static readonly string[] LocalProps = new string[]
		{
			"DocumentId",
			"IsReadOnly",
			"DocumentNumber",
			"IsRoleDescriptionColumnVisible",
			"IsSharePercentageColumnVisible",
			"IsNipColumnVisible",
			"IsVatUeColumnVisible",
			"IsOtherTaxIdColumnVisible",
			"IsInternalIdColumnVisible",
			"IsEmailColumnVisible",
			"IsPhoneColumnVisible"
		};
		
		public static string[] Props
		{
			get
			{
				return LocalProps;
			}
		}
		public Int32 DocumentId { get; set; }
		public bool IsReadOnly { get; set; }
		public string DocumentNumber { get; set; }
		/// <summary>
		/// Has no initializer, so a new instance starts with OtherParties null until something
		/// assigns a list.
		/// </summary>
		public List<KsefOtherPartyLight> OtherParties { get; set; }
		public bool IsRoleDescriptionColumnVisible { get; set; }
		public bool IsSharePercentageColumnVisible { get; set; }
		public bool IsNipColumnVisible { get; set; }
		public bool IsVatUeColumnVisible { get; set; }
		public bool IsOtherTaxIdColumnVisible { get; set; }
		public bool IsInternalIdColumnVisible { get; set; }
		public bool IsEmailColumnVisible { get; set; }
		public bool IsPhoneColumnVisible { get; set; }
		
	}
}
