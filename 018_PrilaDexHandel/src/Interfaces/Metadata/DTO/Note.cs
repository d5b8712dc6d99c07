/*
 * Carries note data in two forms: a plain-text note, an RTF note and three flags. One form is a
 * wrapper whose properties GetProp resolves by name, and the other is a plain row with matching
 * property names.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.API.Services;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
	public class Note : ComplexTypeWrapper
	{
        /// <summary>
        /// Each getter passes GetProp the same key as its XML element name, along with a factory
        /// that builds an empty wrapper of the right value type.
        /// </summary>
        [XmlElement("TextNote")]
        public virtual ISimpleTypeWrapper<string> TextNote { get { return GetProp("TextNote", () => new SimpleTypeWrapper<string>()); } }

        [XmlElement("KindHasNote")]
        public virtual ISimpleTypeWrapper<bool> KindHasNote { get { return GetProp("KindHasNote", () => new SimpleTypeWrapper<bool>()); } }

        [XmlElement("HasRtfNote")]
        public virtual ISimpleTypeWrapper<bool> HasRtfNote { get { return GetProp("HasRtfNote", () => new SimpleTypeWrapper<bool>()); } }

        [XmlElement("HasNote")]
        public virtual ISimpleTypeWrapper<bool> HasNote { get { return GetProp("HasNote", () => new SimpleTypeWrapper<bool>()); } }

        [XmlElement("RtfNote")]
        public virtual ISimpleTypeWrapper<string> RtfNote { get { return GetProp("RtfNote", () => new SimpleTypeWrapper<string>()); } }
    }

	public class NoteLight : LightDataRow
	{
		public string TextNote { get; set; }
		public bool KindHasNote { get; set; }
		public bool HasRtfNote { get; set; }
		public bool HasNote { get; set; }
		public string RtfNote { get; set; }

		/// <summary>
		/// Unlike the VAT-rate row, this row lists every property, in declaration order.
		/// </summary>
		protected static readonly string[] LocalProps = { "TextNote", "KindHasNote", "HasRtfNote", "HasNote", "RtfNote" };
		public static string[] Props { get { return LocalProps; } }

	}
}
