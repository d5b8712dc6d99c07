/*
 * Describes a marker choice together with a count of selected rows, as a wrapper-backed object and
 * as a flat light row where the marker is a plain string.
 */
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    
    public class MarkerSelection: ComplexTypeWrapper {


		[XmlElement("Marker")]
        public virtual IDictionaryTypeWrapper<string> Marker				
		{
            get
            {
                // The dictionary wrapper is built with a fixed string literal argument; how that
                // string is used is up to DictionaryTypeWrapper.
                return GetProp(() => new DictionaryTypeWrapper<string>(@"PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1puYWN6bmlraToga29udGFrdHknPC9SZWxhdGVkRGF0YUZpbHRlcj4NCiAgPC9GaWx0ZXJzPg0KICA8RGlzcGxheU1lbWJlcj5UaXRsZTwvRGlzcGxheU1lbWJlcj4NCjwvRGF0YVJlbGF0aW9uPg=="));
            }
        }
        [XmlElement("SelectedRows")]
        public virtual ISimpleTypeWrapper<int> SelectedRows				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<int>());
            }
        }
    }	
	
	public class MarkerSelectionLight: LightDataRow  {
        
        public string Marker { get; set; }

        public int SelectedRows { get; set; }

        /// <summary>
        /// Names the two light properties; Props returns this same array instance, not a copy.
        /// </summary>
        protected static readonly string[] LocalProps = new string[]  {
            "Marker", 
            "SelectedRows"
        };

        public static string[] Props
        {
            get { return LocalProps; }
        }        
    }
}
