using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Exception rzucany gdy nie wybrano certyfikatu i nastąpi próba podpisywania.
    /// </summary>
    public class SignatureNotChoosedException : Exception
    {
        /// <summary>
        /// The message names either the seal or the signature, depending on what was missing.
        /// </summary>
        public SignatureNotChoosedException(bool stamp) : base(string.Format("Nie wybrano {0}!", stamp ? "pieczęci" : "podpisu")) { }

        /// <summary>
        /// Used when it is unknown whether a signature or a seal was expected.
        /// </summary>
        public SignatureNotChoosedException() : base("Nie wybrano podpisu/pieczęci!") { }
    }

}
