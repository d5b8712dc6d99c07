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
        Objection,

        // Names the documents import (005) reads the same states under: receiving is on, off (objection), not
        // accepted (no consent) or not set (consent presumed); sending is by an agreement or by hand without one.
        On = Consent,
        Off = Objection,
        UnAccepted = NoAgreementAndNoPresumedConsent,
        NotSet = NoAgreementAndPresumedConsent,
        PresumedAgreementForContractor = Consent,
        ManualActivedAndNoAgrementForContractor = NoAgreementAndPresumedConsent
    }

}
