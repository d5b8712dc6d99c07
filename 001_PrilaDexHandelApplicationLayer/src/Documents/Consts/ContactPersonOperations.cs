namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    /// <summary>
    /// Klasa zawierająca stałe odpowiadające operacjom typu PrilaDex.Common.Application.Operation w ContactPersonViewModel
    /// </summary>
    public static class ContactPersonOperations
    {
        /// <summary>
        /// ShowContractorDetails has the same text as the constant in BaseDocumentOperations, so
        /// both keys resolve to the same name.
        /// </summary>
        public const string CreateOffer = nameof(CreateOffer);
        public const string ShowContractorDetails = nameof(ShowContractorDetails);
    }
}
