using System;

namespace PrilaDex.SMFTools
{
    /// <summary>
    /// The security code the document exchange portal takes with documents sent beyond the paid package; it is
    /// issued for a verified online licence only.
    /// </summary>
    public static class SMFGuidGenerator
    {
        /// <summary>Refused: no licence can be verified here, so no code is issued.</summary>
        public static Guid GetOneGuid(string licence)
        {
            throw new UnauthorizedAccessException("Nie można zweryfikować licencji: brak usługi weryfikacji kluczy licencyjnych.");
        }
    }
}
