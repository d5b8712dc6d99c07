namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Common.Metadata.API.Tools;

    /// <summary>
    /// This is the flat row form of ForeignOrderVersion. It has the same four fields, held as plain
    /// values instead of wrappers.
    /// </summary>
    public class ForeignOrderVersionLight : LightDataRow
    {
        /// <summary>
        /// Numer wersji.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Komentarz do wersji.
        /// </summary>
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// Osoba wystawiająca wersję.
        /// </summary>
        public string Person
        {
            get;
            set;
        }

        /// <summary>
        /// Data wystawienia wersji.
        /// </summary>
        public System.DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// These names have to match the property names exactly, because they are the field names
        /// used for generic data handling.
        /// </summary>
        protected static readonly string[] LocalProps =
           {
                "Id",
                "Version",
                "Person",
                "Date"
            };

        /// <summary>
        /// Zwraca definicję w postaci listy nazw właściwości (podstawowych i specjalistycznych).
        /// </summary>
        public new static string[] Props
        {
            get
            {
                // This class has no merge with a parent list, so Props returns only these four
                // names. It hands back the same static array each time, so a caller that changes
                // the array changes it for everyone.
                return ForeignOrderVersionLight.LocalProps;
            }
        }

    }
}
