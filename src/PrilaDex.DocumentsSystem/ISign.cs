/*
 * Contract for a stored signature or stamp: its validity range, flags, owner and X.509
 * certificate. OwnerName and CertificateData have only getters, so implementations supply them
 * themselves.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// Podpis lub pieczęć (certyfikat) zapisany w systemie dokumentów; realizuje go CSign.
    /// </summary>
    public interface ISign
    {
        Guid Identifier { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so every sign carries both bounds.
        /// </summary>
        DateTime Validfrom { get; set; }
        DateTime Validto { get; set; }
        bool Active { get; set; }
        bool Default { get; set; }
        bool Qualified { get; set; }
        string OwnerName { get; }
        Guid OwnerIdentifier { get; set; }
        string Source { get; set; }
        X509Certificate Certificate { get; set; }
        byte[] CertificateData { get; }
        bool Own { get; set; }
        bool Stamp { get; set; }
    }
}
