using System;

namespace PrilaDex.Handel.Interfaces.DTO.Ksef
{
    /// <summary>
    /// Carries the KSeF state of one document; the two computed properties below read only its own
    /// fields.
    /// </summary>
    public class KsefDocumentDTO
    {
        public bool IsSaleDocument { get; set; }

        // Flaga (bit) Dokument z KSeF
        public bool IsKsefDocument { get; set; }

        // Status dokumentu w KSeF
        public int? KsefStatus { get; set; }

        // Numer dokumentu w KSeF (pole NumerKSeFDokumentu)
        public string KsefNumber { get; set; }

        // Data wystawienia dokumentu w KSeF (pole DataWystawieniaKSeF)
        public DateTime? KsefIssueDate { get; set; }

        // Flaga (bit) Wypełniony przy wysyłce do profesjonalnego archiwum dokumentów
        public bool IsGuidEarchFilled { get; set; }

        // Data wystawienia (pole DataWystawienia)
        public DateTime? IssueDate { get; set; }

        // NIP wystawcy (pole NIPPodmiotuWystawiajacego)
        public string SellerNip { get; set; }

        // NIP podmiotu, w kontekście którego została wykonana operacja w KSeF (pole NIPPodmiotuWKontekstu)
        public string ContextNip { get; set; }

        // String - skrót otrzymany od KSeF dla faktury w formacie Base64
        public string Hash { get; set; }

        /// <summary>
        /// True only when the document has the KSeF flag set and Hash, SellerNip and ContextNip are
        /// all non-empty; a null or empty string in any of them gives false.
        /// </summary>
        public bool HasKsefData
        {
            get
            {
                return IsKsefDocument && !string.IsNullOrEmpty(this.Hash) && !string.IsNullOrEmpty(this.SellerNip) && !string.IsNullOrEmpty(this.ContextNip);
            }
        }

        /// <summary>
        /// A document counts as sent when the archive flag is set or a KSeF number exists; either
        /// one is enough.
        /// </summary>
        public bool IsKsefDocumentSent
        {
            get
            {
                return this.IsGuidEarchFilled || !string.IsNullOrEmpty(this.KsefNumber);
            }
        }
    }
}
