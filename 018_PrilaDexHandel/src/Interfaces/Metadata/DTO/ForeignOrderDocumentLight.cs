namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using PrilaDex.Common.Metadata.API.Services;
    using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
    using PrilaDex.Common.Metadata.API.Tools;

    /// <summary >
    /// Lekka wersja dokumentu typu "Zamówienie obce","Przyjęcie z zamówienia krajowego".
    /// Zawiera własności specjalistyczne (dodadkowe flagi, używana do wycen itd.). 
    /// </summary>
    public class ForeignOrderDocumentLight : SaleBaseDocumentLight
    {
        /// <summary>
        /// Rozliczenie ręczne dokumentu (w walucie dokumentu) zaliczki (dla Zamówienia obcego (FZ), który powstał przez przekształcenie z dokumentu Zamówienia krajowego (OZ)
        /// oraz gdy użyto procedury usuwającej z niego pozycje z ceną 0).
        /// </summary>
        public short ManualSettlement
        {
            // ManualSettlement is a short value and not a bool, so a caller can store more than
            // two states here.
            get;
            set;
        }

        /// <summary>
        /// Czy można utworzyć dokument sprzedaży na bazie dokumentu (stan pozwla na utworzenie dok. sprzedaży (brak dokumentu sprzedaży, ilość pokrycia dokumentu zakupu nie jest pełna))?
        /// </summary>
        public bool MayCreateSaleDocument
        {
            // MayCreateSaleDocument and the flags after it are plain settable values that hold a
            // state computed elsewhere. Nothing in this class keeps them consistent with each
            // other.
            get;
            set;
        }

        /// <summary>
        /// Czy można utworzyć dokument pw_pz na bazie dokumentu (stan pozwla na utworzenie dok. pw_pz (brak dokumentu pw pz, ilość pokrycia dokumentu sprzedaży nie jest pełna))?
        /// </summary>
        public bool MayCreateInventoryDocument
        {
            get;
            set;
        }

        /// <summary>
        /// Czy można wystawić fakturę zaliczkową w tym dokumencie?
        /// </summary>
        public bool MayCreateAdvanceInvoice
        {
            get;
            set;
        }

        /// <summary>
        /// Czy istnieje wystawiona na bazie tego dokumentu zaliczkowa?
        /// </summary>
        public bool AdvanceInvoiceExists
        {
            get;
            set;
        }

        /// <summary>
        /// Czy istnieje na bazie tego dokumentu wystawiony dokument sprzedaży?
        /// </summary>
        public bool SaleDocumentExists
        {
            get;
            set;
        }

        /// <summary>
        /// Czy w tym dokumencie stosowup rozliczenie zaliczek w dokumentach dokumentu sprzedaży lub na wydaniu (przepływ sprzedaży)?
        /// </summary>
        public bool UseAdvanceInvoice
        {
            get;
            set;
        }

        /// <summary>
        /// Czy flaga rozliczenia zaliczek w dokumentach dokumentu sprzedaży lub na wydaniu jest tylko do odczytu?
        /// </summary>
        public bool UseAdvanceInvoiceIsReadOnly
        {
            // UseAdvanceInvoiceIsReadOnly only reports whether UseAdvanceInvoice may be edited.
            // The setter of UseAdvanceInvoice does not check it.
            get;
            set;
        }

        /// <summary>
        /// Rozróżnienie wersji dokumentów zamówienia obcego (zwykłe zamówienia obce lub zamówienia obce na podstawie ofert importowych).
        /// </summary>
        public bool IsForeignOrderVersion
        {
            // IsForeignOrderVersion tells the two kinds of order apart. ForeignOrderVersionExists,
            // which follows, says whether versions were issued from this document.
            get;
            set;
        }

        /// <summary>
        /// Czy wystawiono co najmniej 1 wersję zamówienia na podstawie tego dokumentu?
        /// </summary>
        public bool ForeignOrderVersionExists
        {
            get;
            set;
        }

        /// <summary>
        /// Order lines are held outside LocalProps, so the names from Props never include this list
        /// and it is not handled as a flat field.
        /// </summary>
        public List<ForeignOrderPositionLight> DocumentPositions
        {
            get;
            set;
        }

        /// <summary>
        /// Zwraca definicję w postaci listy nazw właściwości (podstawowych i specjalistycznych).
        /// </summary>
        public new static string[] Props
        {
            // This is declared "new static", so code typed as SaleBaseDocumentLight gets the base
            // list and not this merged one.
            get
            {
                // LocalProps is merged with the base class Props, so these names and the base
                // names come back together. Adding a property here without also listing it in
                // LocalProps leaves it out of generic data handling.
                return PrilaDex.Common.Metadata.API.Services.LightDataRow.MergeProps(ForeignOrderDocumentLight.LocalProps, SaleBaseDocumentLight.Props);
            }
        }

        /// <summary>
        /// Specjalistyczne właściwości klasy.
        /// </summary>
        protected static readonly string[] LocalProps =
            {
                "ManualSettlement",
                "MayCreateSaleDocument",
                "MayCreateInventoryDocument",
                "MayCreateAdvanceInvoice",
                "AdvanceInvoiceExists",
                "SaleDocumentExists",
                "UseAdvanceInvoice",
                "UseAdvanceInvoiceIsReadOnly",
                "IsForeignOrderVersion",
                "ForeignOrderVersionExists",
            };

       
    }
}
