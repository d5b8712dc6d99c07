/*
 * Holds a single foreign-code string in two forms: a wrapper property that GetProp reads by name,
 * and a plain row property. Props names just that one field.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class NewForeignCode: ComplexTypeWrapper
	{
        [XmlElement("ForeignCode")]
        public virtual ISimpleTypeWrapper<string> ForeignCode { get { return GetProp("ForeignCode", () => new SimpleTypeWrapper<string>()); } }

    }
	public class NewForeignCodeLight : LightDataRow
	{
		public string ForeignCode { get; set; }

		protected static readonly string[] LocalProps = { "ForeignCode" };
		public static string[] Props { get { return LocalProps; } }

	}
}
