/*
 * Holds an editable address as a set of wrapped fields, each reached through GetProp with a
 * factory for its wrapper, and keeps a derived one-line FullAddress in step with them. Fields are
 * filled by Clear or by one of three CopyFrom overloads, which take a contractor address, another
 * Address or a taxpayer address. Each of these ends by rebuilding FullAddress through
 * GetFullAddress, so that call must follow the field assignments. PostalCodeValidate checks the
 * postal code format only for the country code PL and attaches a warning either to PostalCode or
 * to FullAddress.
 */
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using System;
using System.Security;
using System.Text.RegularExpressions;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;

namespace PrilaDex.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Place, Province and Country use dictionary wrappers, while every other field uses a simple
    /// wrapper holding a Guid, an int or a string.
    /// </summary>
    public class Address : ComplexTypeWrapper
    {
        [XmlElement]
        public virtual ISimpleTypeWrapper<Guid> Guid
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<Guid>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<int> Id
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<int>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> Name
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> Shortcut
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> Street
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> HouseNo
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> ApartmentNo
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual IDictionaryTypeWrapper<string> Place
        {
            get
            {
                // The encoded string given to the dictionary wrapper is passed through unchanged;
                // Province and Country each supply their own.
                return GetProp(() => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJUaXRsZSI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ01pZWpzY293b5xjaSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> PostalCode
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> Post
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        [XmlElement]
        public virtual IDictionaryTypeWrapper<string> Province
        {
            get
            {
                return GetProp(() => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJUaXRsZSI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ1Jlam9ueSc8L1JlbGF0ZWREYXRhRmlsdGVyPg0KICAgIDwhLS08UmVsYXRlZERhdGFGaWx0ZXIgRGF0YVR5cGU9IkRpY3Rpb25hcnkiPkd1aWQgZXEgJzk2MjhFRERBLTJEQTYtNDA1Mi04MkY1LUVBOEQzQjYzOUU5Nyc8L1JlbGF0ZWREYXRhRmlsdGVyPi0tPg0KICAgIDxGaWx0ZXI+SXNBY3RpdmUgZXEgdHJ1ZTwvRmlsdGVyPg0KICA8L0ZpbHRlcnM+DQogIDxEaXNwbGF5TWVtYmVyPlRpdGxlPC9EaXNwbGF5TWVtYmVyPg0KPC9EYXRhUmVsYXRpb24+"));
            }
        }

        [XmlElement]
        public virtual IDictionaryTypeWrapper<string> Country
        {
            get
            {
                return GetProp(() => new DictionaryTypeWrapper<string>("PERhdGFSZWxhdGlvbiBEYXRhVHlwZT0iRGljdGlvbmFyeUVsZW1lbnQiIEZpZWxkPSJTaG9ydGN1dCI+DQogIDxGaWx0ZXJzPg0KICAgIDxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+U2hvcnRjdXQgZXEgJ0tyYWplJzwvUmVsYXRlZERhdGFGaWx0ZXI+DQogICAgPCEtLTxSZWxhdGVkRGF0YUZpbHRlciBEYXRhVHlwZT0iRGljdGlvbmFyeSI+R3VpZCBlcSAnQjRCODkzMkQtRTFEQy00MTUwLTk2MDQtNkRBNzZGNDkyOTcwJzwvUmVsYXRlZERhdGFGaWx0ZXI+LS0+DQogIDwvRmlsdGVycz4NCiAgPERpc3BsYXlNZW1iZXI+VGl0bGU8L0Rpc3BsYXlNZW1iZXI+DQo8L0RhdGFSZWxhdGlvbj4="));
            }
        }

        [XmlElement]
        public virtual ISimpleTypeWrapper<string> FullAddress
        {
            get
            {
                return GetProp(() => new SimpleTypeWrapper<string>());
            }
        }

        /// <summary>
        /// Country code used as the default by Clear and by the taxpayer CopyFrom, and the only
        /// code for which PostalCodeValidate checks the format.
        /// </summary>
        private const string CountryPL = "PL";

        /// <summary>
        /// A non-null message replaces the default warning text; the flag moves the warning from
        /// PostalCode to FullAddress.
        /// </summary>
        public bool PostalCodeValidate(string message = null, bool showMessageInFullAdrressField = false)
        {
            var postalCodeError = message ?? "Kod pocztowy: Dozwolony format to 00-000.";
            // Accepts an empty string or two digits, a hyphen and three digits: "" and "00-950"
            // pass, while "00950" and "0-0950" fail.
            var regex = new Regex(@"^$|^[0-9]{2}-[0-9]{3}$");

            // A null Country counts as empty, and the comparison is case-sensitive, so "pl" skips
            // the check entirely.
            if ((Country.Value ?? "") == CountryPL)
            {   //kontrola dla Polski
                // A null postal code becomes empty and therefore matches the pattern.
                var postCode = PostalCode.Value ?? "";

                if (!regex.IsMatch(postCode))
                {
                    if (showMessageInFullAdrressField)
                    {
                        FullAddress.AddWarning(postalCodeError, null);
                    }
                    else
                    {
                        PostalCode.AddWarning(postalCodeError, null);
                    }
                }
            }
            // The result comes from IsDataValidationError on the whole object, so it reflects that
            // call rather than only the postal code check above.
            return !this.IsDataValidationError();
        }

        public void Clear()
        {
            // Resets to the PL default and empties the address lines; Post, Province, Shortcut,
            // Guid and Id keep their values. FullAddress is rebuilt last from the emptied fields,
            // which yields an empty string.
            Country.Value = CountryPL;
            ApartmentNo.Value = null;
            HouseNo.Value = null;
            PostalCode.Value = null;
            Street.Value = null;
            Place.Value = null;
            Name.Value = null;
            FullAddress.Value = GetFullAddress();
        }
        /// <summary>
        /// Maps a contractor address onto the wrappers, with its PostOffice going into Post.
        /// FullAddress is recomputed rather than copied.
        /// </summary>
        public void CopyFrom(PrilaDex.Subjects.Interfaces.Contractors.DTO.Address address)
        {
            Country.Value = address.Country;
            ApartmentNo.Value = address.ApartmentNo;
            HouseNo.Value = address.HouseNo;
            PostalCode.Value = address.PostalCode;
            Street.Value = address.Street;
            Place.Value = address.Place;
            Name.Value = address.Name;
            Post.Value = address.PostOffice;
            Province.Value = address.Province;
            FullAddress.Value = GetFullAddress();
        }

        /// <summary>
        /// Copies the wrapped values of another Address; unlike the contractor overload, Name is
        /// not copied, and Shortcut, Guid and Id are left as they are.
        /// </summary>
        public void CopyFrom(Address address)
        {
            Country.Value = address.Country.Value;
            ApartmentNo.Value = address.ApartmentNo.Value;
            HouseNo.Value = address.HouseNo.Value;
            PostalCode.Value = address.PostalCode.Value;
            Street.Value = address.Street.Value;
            Place.Value = address.Place.Value;
            Post.Value = address.Post.Value;
            Province.Value = address.Province.Value;
            FullAddress.Value = GetFullAddress();
        }

        /// <summary>
        /// Tolerates a null source: every field then becomes null except Post, which is set to
        /// empty, and Country, which is set to PL.
        /// </summary>
        public void CopyFrom( TaxPayerAddressDTO addressFrom)
        {
            // When IsAddressMatched is true the separate Street is used; when it is false or null,
            // the whole Address text goes into Street instead.
            Street.Value = addressFrom?.IsAddressMatched == true ? addressFrom?.Street : addressFrom?.Address;
			HouseNo.Value = addressFrom?.HouseNumber;
            ApartmentNo.Value = addressFrom?.ApartmentNumber;
            PostalCode.Value = addressFrom?.PostalCode;
            Post.Value = string.Empty;
            Place.Value = addressFrom?.City;
            Province.Value = addressFrom?.Province;
            // A null or empty CountryCode falls back to PL, so PostalCodeValidate will apply the
            // Polish format to such addresses.
            Country.Value = string.IsNullOrEmpty(addressFrom?.CountryCode) ? CountryPL : addressFrom?.CountryCode;
            FullAddress.Value = GetFullAddress();
        }

        /// <summary>
        /// Joins the fields as "street house/apartment, postal code place", leaving out Post,
        /// Province and Country. Each part is trimmed only at its ends, so missing pieces drop
        /// their separators there. Example: Street "Main", HouseNo "5", no apartment, PostalCode
        /// "00-950", Place "Town" gives "Main 5/" trimmed to "Main 5", then "Main 5, 00-950 Town".
        /// </summary>
        public string GetFullAddress()
        {
            // Null parts concatenate as empty strings, and separators in the middle survive:
            // Street "Main", no HouseNo, ApartmentNo "3" gives "Main /3".
            var fullStreet = (Street.Value + " " + HouseNo.Value + "/" + ApartmentNo.Value).Trim(' ', '/');
            var fullPlace = (PostalCode.Value + " " + Place.Value).Trim();
            // With no street part the string starts with ", ", which this trim removes, leaving
            // just "00-950 Town".
            var fullAddress = (fullStreet + ", " + fullPlace).Trim(' ', ',');

            return fullAddress;
        }
    }
}
