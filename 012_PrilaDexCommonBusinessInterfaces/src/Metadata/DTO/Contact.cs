/*
 * Models a contact person with name, phone, fax, email, web and social fields, each a string
 * wrapper returned by GetProp. CopyFrom merges one ContactDetail into these fields by its numeric
 * type code, filling only fields that are still empty. Calling it once per detail in turn
 * therefore gathers several details into one contact without overwriting earlier values. Tlf,
 * Facebook and the name fields are never set by CopyFrom.
 */
using System.Xml.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    using System;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    
    public class Contact: ComplexTypeWrapper {

        /// <summary>
        /// Kopiuje dane typu email, tel do odpowiednich pol
        /// </summary>
        public void CopyFrom(ContactDetail dto)
        {
            var content = dto.Content.Value;
            // A null or empty detail changes nothing, even when its type code maps to a field.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            // Codes 1 and 2 share the two phone slots, 3 is email, 4 fax and 6 website; any other
            // code, such as 5, matches no case and is ignored.
            switch(dto.Type.Value)
            {
                // telefon prywatny lub służbowy
                case 1:
                case 2:
                    // First free slot wins: three phone details in a row fill Telephone1, then
                    // Telephone2, and the third is dropped.
                    if (string.IsNullOrEmpty(this.Telephone1.Value))
                    {
                        this.Telephone1.Value = content;
                        // This break leaves the switch so the same number is not also written into
                        // Telephone2.
                        break;
                    }

                    if (string.IsNullOrEmpty(this.Telephone2.Value))
                    {
                        this.Telephone2.Value = content;
                    }
                    break;
                case 4:
                    // Fax, email and website keep only the first non-empty value; a later detail
                    // with the same code is dropped.
                    if (string.IsNullOrEmpty(this.Fax.Value))
                    {
                        this.Fax.Value = content;
                    }
                    break;
                case 3:
                    if (string.IsNullOrEmpty(this.Email.Value))
                    {
                        this.Email.Value = content;
                    }
                    break;
                case 6:
                    if (string.IsNullOrEmpty(this.Website.Value))
                    {
                        this.Website.Value = content;
                    }
                    break;
            }         
        }
		[XmlElement("FirstName")]
        public virtual ISimpleTypeWrapper<string> FirstName				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("SurName")]
        public virtual ISimpleTypeWrapper<string> SurName				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Telephone1")]
        public virtual ISimpleTypeWrapper<string> Telephone1				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Telephone2")]
        public virtual ISimpleTypeWrapper<string> Telephone2				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Tlf")]
        public virtual ISimpleTypeWrapper<string> Tlf				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Fax")]
        public virtual ISimpleTypeWrapper<string> Fax				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Email")]
        public virtual ISimpleTypeWrapper<string> Email				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Website")]
        public virtual ISimpleTypeWrapper<string> Website				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
        [XmlElement("Facebook")]
        public virtual ISimpleTypeWrapper<string> Facebook				
		{
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }
    }	
}
