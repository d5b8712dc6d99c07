namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// The contractor's agreement to electronic invoices as the contractors list filters it.
    /// </summary>
    public static class ContractorAgreements
    {
        /// <summary>
        /// Values of the agreement column (the codes of the list's combo box: 0 consent, 1 objection, 2 none).
        /// </summary>
        public enum AgreementToSendValue
        {
            Consent = 0,
            Objection = 1,
            None = 2
        }
    }
}
