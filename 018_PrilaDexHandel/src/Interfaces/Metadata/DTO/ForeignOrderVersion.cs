/*
 * Describes one version of a foreign order (its number, comment, issuing person and date) as typed
 * wrappers kept by the ComplexTypeWrapper base under string keys. Each getter asks the base for
 * its entry and passes a factory for an empty wrapper. ForeignOrderVersions holds these objects in
 * its DocumentVersions collection.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

    /// <summary>
    /// Zawiera informację o wersji Zamówienia obcego
    /// </summary>
    public class ForeignOrderVersion : ComplexTypeWrapper
    {
        /// <summary>
        /// Numer wersji
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<System.Int32> Id
        {
            get
            {
                // The key "Id" matches both the property name and the XmlElement name, and the
                // lambda builds an empty int wrapper for the base to use.
                return base.GetProp<SimpleTypeWrapper<System.Int32>>("Id",
                    () => { return new SimpleTypeWrapper<System.Int32>(); });
            }
        }
        /// <summary>
        /// Komentarz do wersji
        /// </summary>
        [XmlElement("Version")]
        public virtual ISimpleTypeWrapper<System.String> Version
        {
            get
            {
                // Follows the same pattern as Id under the key "Version". Despite its name, this
                // property carries the version comment, while the version number is in Id.
                return base.GetProp<SimpleTypeWrapper<System.String>>("Version",
                    () => { return new SimpleTypeWrapper<System.String>(); });
            }
        }
        /// <summary>
        /// Osoba wystawiająca wersję
        /// </summary>
        [XmlElement("Person")]
        public virtual ISimpleTypeWrapper<System.String> Person
        {
            get
            {
                return base.GetProp<SimpleTypeWrapper<System.String>>("Person",
                    () => { return new SimpleTypeWrapper<System.String>(); });
            }
        }
        /// <summary>
        /// Data wystawienia wersji
        /// </summary>
        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<System.DateTime> Date
        {
            get
            {
                return base.GetProp<SimpleTypeWrapper<System.DateTime>>("Date",
                    () => { return new SimpleTypeWrapper<System.DateTime>(); });
            }
        }

    }
}
