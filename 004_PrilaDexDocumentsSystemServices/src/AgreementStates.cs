namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Stany określające ewentualną zgodę odbiorcy dokumentu na wysyłkę określoną metodą.
    /// </summary>
    public enum AgreementStates
    {
        /// <summary>
        /// Brak umowy - domniemanie zgody.
        /// </summary>
        NoAgreementAndPresumedConsent,
        /// <summary>
        /// Brak umowy - brak zgody.
        /// </summary>
        NoAgreementAndNoPresumedConsent,
        /// <summary>
        /// Umowa istnieje - jest to zgoda.
        /// </summary>
        Consent,
        /// <summary>
        /// Umowa istnieje - jest to sprzeciw.
        /// </summary>
        Objection
    }

}
