namespace PrilaDex
{
    /// <summary>
    /// Rules for when an e-invoice feature value may be updated.
    /// </summary>
    public enum EInvoiceFeatureUpdateOptions
    {
        /// <summary>
        /// Wymuszona wartość false
        /// </summary>
        ForceValueToFalse,
        /// <summary>
        /// Aktualizacja wyłączona
        /// </summary>
        DisableUpdate,
        /// <summary>
        /// Aktualizuj jeżeli wymagamy
        /// </summary>
        UpdateIfNeed,
        /// <summary>
        /// Aktualizuj zawsze
        /// </summary>
        AlwaysUpdate
    }
}
