/*
 * Describes an attachment link in two shapes: a wrapper-backed object whose URL and name are each
 * returned by GetProp with a factory for a string wrapper, and a flat light row holding the same
 * two values as plain strings.
 */
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    
    public class AddAttachmentLink: ComplexTypeWrapper {


		[XmlElement("UrlLink")]
        public virtual ISimpleTypeWrapper<string> UrlLink				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
    }	
	
	public class AddAttachmentLinkLight: LightDataRow  {
        
        public string UrlLink { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Lists this light row's property names; Props hands out this same static array instance,
        /// not a copy.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]  {
            "UrlLink", 
            "Name"
        };

        public static string[] Props
        {
            get { return LocalProps; }
        }        
    }
}
