/*
 * Defines a serializable header element. XmlSerializer writes its four string fields as XML
 * attributes and its Value field as the element's text content.
 */
using System.Xml.Serialization;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO
{
    public class TNaglowekKodFormularza
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string kodPodatku;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string kodSystemowy;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rodzajZobowiazania;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wersjaSchemy;

        /// <summary>
        /// Written as element text rather than an attribute, so the element carries a body
        /// alongside its attributes.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
}
