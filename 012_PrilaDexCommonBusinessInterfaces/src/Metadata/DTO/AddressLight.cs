/*
 * Flat row of plain Guid, int and string properties mirroring the Address fields, built on
 * LightDataRow, with a static list of its property names.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
	public class AddressLight : LightDataRow
	{
		public Guid Guid { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public string Shortcut { get; set; }
		public string Street { get; set; }
		public string HouseNo { get; set; }
		public string ApartmentNo { get; set; }
		public string Place { get; set; }
		public string PostalCode { get; set; }
		public string Post { get; set; }
		public string Province { get; set; }
		public string Country { get; set; }
		public string FullAddress { get; set; }

		/// <summary>
		/// Names are in declaration order; Props returns this same static array on every call, not
		/// a copy.
		/// </summary>
		protected static readonly string[] LocalProps = { "Guid", "Id", "Name", "Shortcut", "Street", "HouseNo", "ApartmentNo", "Place", "PostalCode", "Post", "Province", "Country", "FullAddress" };
		public static string[] Props
		{
			get { return LocalProps; }
		}
	}
}
