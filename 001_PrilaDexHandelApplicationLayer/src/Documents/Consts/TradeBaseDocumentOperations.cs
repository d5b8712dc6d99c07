namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    public static class TradeBaseDocumentOperations
    {
        public const string ShowReceiverAddress = nameof(ShowReceiverAddress);
        public const string ShowNonPayerContractorAddress = nameof(ShowNonPayerContractorAddress);
        public const string ShowNonPayerContractorDetails = nameof(ShowNonPayerContractorDetails);
        /// <summary>
        /// The underscore in the name carries into the key, so the value is "ChangeJPK_V7".
        /// </summary>
        public const string ChangeJPK_V7 = nameof(ChangeJPK_V7);

        public const string ShowPayment = nameof(ShowPayment);
        public const string AddPayment = nameof(AddPayment);
        /// <summary>
        /// Pokazanie/edycja rozrachunku powiązanego z dokumentem.
        /// </summary>
        public const string ShowSettlement = nameof(ShowSettlement);
        /// <summary>
        /// Skopiowanie numeru faktury KSeF do schowka.
        /// </summary>
        public const string CopyNumberKsefToClipboard = nameof(CopyNumberKsefToClipboard);
        /// <summary>
        /// Otwarcie szczegółów danego dokumentu w RDF.
        /// </summary>
        public const string DocumentDetailsInRDF = nameof(DocumentDetailsInRDF);
        /// <summary>
        /// Otwarcie formantki ewidencji odpowiadającej danemu dokumentowi w FK.
        /// </summary>
        public const string DocumentInFK = nameof(DocumentInFK);
        /// <summary>
        /// Otwarcie formantki ewidencji VAT odpowiadającej danemu dokumentowi.
        /// </summary>
        public const string ShowVatRegisters = nameof(ShowVatRegisters);
        public const string ClearReceiverId = nameof(ClearReceiverId);
        public const string ClearNonPayerContractorId = nameof(ClearNonPayerContractorId);
        /// <summary>
        /// Zmiana statusu dokumentu KSeF.
        /// </summary>
        public const string ChangeKsefStatus = nameof(ChangeKsefStatus);
        /// <summary>
        /// Historia faktury wysłanej do KSeF.
        /// </summary>
        public const string KSeFSendingHistory = nameof(KSeFSendingHistory);
        /// <summary>
        /// Operacja wysłania dokumentu do Ksef.
        /// </summary>
        public const string SendToKsef = nameof(SendToKsef);
    }
}
