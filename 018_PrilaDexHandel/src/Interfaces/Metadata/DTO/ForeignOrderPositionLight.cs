namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System;
    using System.Collections.Generic;
    using PrilaDex.Common.Metadata.API.Services;

        /// <summary>
        /// Pozycje dokumentu Zamówienia obcego (takie z tutuł definiuje się w sekcji deklarowania atrybutów w części domeny, ogólniej mówiąc o morzliwości stosowania wybranych elementów domeny)
        /// Są to właściwości dodatkowe w stosunku do pozycji dokumntu handlowego, związane z wystawianiem zaliczek. 
        /// </summary>
    public class ForeignOrderPositionLight : SaleBasePositionLight
    {
        /// <summary>
        /// Wartość do rozliczenia w walucie dokumentu.
        /// </summary>
        public decimal ForSettlement
        {
            // ForSettlement is in the document currency and ForSettlementPLN is in the system
            // currency. The two are stored separately, so updating one does not change the other.
            get;
            set;
        }

        /// <summary>
        /// Wartość do rozliczenia w walucie systemowej. 
        /// </summary>
        public decimal ForSettlementPLN
        {
            get;
            set;
        }

        /// <summary>
        /// Czy istnieją zaliczkowe?
        /// </summary>
        public bool UsedInAdvanceInvoice
        {
            get;
            set;
        }

        /// <summary>
        /// Wartość brutto faktury zaliczkowej może być null, gdy na fakturze zaliczkowej uzycie brutto jest niewymagane.
        /// </summary>
        public Decimal? AdvanceInvoiceValueGross
        {
            // AdvanceInvoiceValueGross is nullable, so null means no gross value was given, and it
            // is not the same as zero. Code that reads it has to check HasValue.
            get;
            set;
        }

        /// <summary>
        /// Identyfikator pozycji odwołania (np. gdy pozycja FZ powstała z pozycji OZ).
        /// Zawiera identyfikator pozycji dokumentu, z której powstała ta pozycja dokumentu lub wydych, których ta pozycja dotyczy. 
        /// </summary>
        public int RelatedOfferPositionId
        {
            // RelatedOfferPositionId is a plain int and cannot be null, so a line that has no
            // related position still carries some integer value.
            get;
            set;
        }

        /// <summary>
        /// Lista pozycji rozliczenia zaliczek na te pozycje.
        /// </summary>
        public List<AdvanceInvoiceDivisionPositionLight> AdvanceInvoiceDivisionPositions
        {
            // AdvanceInvoiceDivisionPositions has no initializer, so it is null until a caller
            // assigns a list.
            get;
            set;
        }

        /// <summary>
        /// Zwraca definicję w postaci listy nazw właściwości (podstawowych i specjalistycznych).
        /// </summary>
        public new static string[] Props
        {
            get
            {
                // The five names listed here are merged with the base position Props.
                // AdvanceInvoiceDivisionPositions is left out, so the nested list is not treated
                // as a column.
                return PrilaDex.Common.Metadata.API.Services.LightDataRow.MergeProps(ForeignOrderPositionLight.LocalProps, SaleBasePositionLight.Props);
            }
        }

        /// <summary>
        /// Specjalistyczne właściwości klasy.
        /// </summary>
        protected static readonly string[] LocalProps =
            {
                "ForSettlement",
                "ForSettlementPLN",
                "UsedInAdvanceInvoice",
                "AdvanceInvoiceValueGross",
                "RelatedOfferPositionId"
            };
    }
}
