/*
 * Flat row form of a foreign order's version list, built on LightDataRow: the document number,
 * operation date, contractor name and a list of ForeignOrderVersionLight rows.
 */
namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Common.Metadata.API.Tools;

    public class ForeignOrderVersionsLight : LightDataRow
    {
        /// <summary>
        /// Numer dokumentu.
        /// </summary>
        public string DocumentNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Data wystawienia dokumentu.
        /// </summary>
        public System.DateTime OperationDate
        {
            // OperationDate is a non-nullable DateTime, so a value that was never set reads as
            // DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        ///  Kontrahent powiązany z dokumentem.
        /// </summary>
        public string ContractorName
        {
            get;
            set;
        }

        /// <summary>
        /// This list is null until assigned, and it is left out of LocalProps, so its name is
        /// absent from Props.
        /// </summary>
        public List<ForeignOrderVersionLight> DocumentVersions
        {
            get;
            set;
        }

        protected static readonly string[] LocalProps =
           {
                "DocumentNumber",
                "OperationDate",
                "ContractorName"
            };

        /// <summary>
        /// Zwraca definicję w postaci listy nazw właściwości (podstawowych i specjalistycznych).
        /// </summary>
        public new static string[] Props
        {
            get
            {
                // Unlike ForeignOrderDocumentLight, this makes no MergeProps call, so Props
                // returns only the three local names and none from LightDataRow.
                return ForeignOrderVersionsLight.LocalProps;
            }
        }
    }
}
