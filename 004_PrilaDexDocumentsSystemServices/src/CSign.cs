/*
 * Holds the data of one signature or stamp entry together with its X.509 certificate, and exposes
 * it through ISign. Most members are plain get/set storage. OwnerName can only be filled by a
 * constructor. The Certificate setter converts the value to X509Certificate2 and narrows the
 * stored validity range to the certificate's own. The copying constructor assigns through that
 * setter, so a copy built from another ISign gets the same narrowing.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Klasa reprezentujaca podpis.
    /// </summary>
    public class CSign : ISign
    {

        private Guid _identifier;
        /// <summary>
        /// Identyfikator podpisu.
        /// </summary>
        public Guid Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        private string _name;
        /// <summary>
        /// Nazwa.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private DateTime _validfrom;
        /// <summary>
        /// Moment wystawienia podpisu.
        /// </summary>
        public DateTime Validfrom
        {
            get { return _validfrom; }
            set { _validfrom = value; }
        }

        /// <summary>
        /// End of validity. The Certificate setter can only move it earlier. With the parameterless
        /// constructor it stays DateTime.MinValue, and assigning a certificate then leaves it
        /// unchanged, because no NotAfter is earlier than MinValue.
        /// </summary>
        private DateTime _validto;
        /// <summary>
        /// Moment zakończenia obowiązywania podpisu.
        /// </summary>
        public DateTime Validto
        {
            get { return _validto; }
            set { _validto = value; }
        }

        private bool _isActive;
        /// <summary>
        /// Czy aktywny.
        /// </summary>
        public bool Active
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        private bool _isDefault;
        /// <summary>
        /// Czy domyślny.
        /// </summary>
        public bool Default
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        private bool _isQualified;
        /// <summary>
        /// Czy kwalifikowany.
        /// </summary>
        public bool Qualified
        {
            get { return _isQualified; }
            set { _isQualified = value; }
        }

        /// <summary>
        /// There is no setter, so the value given to a constructor is kept for the object's
        /// lifetime; with the parameterless constructor it is null.
        /// </summary>
        private string _ownerName;
        /// <summary>
        /// Nazwa właściciela.
        /// </summary>
        public string OwnerName
        {
            get { return _ownerName; }
        }

        private Guid _ownerIdentifier;
        /// <summary>
        /// Identyfikator właściciela.
        /// </summary>
        public Guid OwnerIdentifier
        {
            get { return _ownerIdentifier; }
            set { _ownerIdentifier = value; }
        }

        private string _source;
        /// <summary>
        /// Ścieżka pliku lub nazwa certyfikatu.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        /// <summary>
        /// Kept as X509Certificate2 so that RawData, NotBefore and NotAfter are available even when
        /// callers pass the base X509Certificate type.
        /// </summary>
        private X509Certificate2 _cert;
        /// <summary>
        /// Certyfikat.
        /// </summary>
        public X509Certificate Certificate
        {
            get { return _cert; }
            set 
            {
                // A null value is ignored, so the previous certificate and validity range stay as
                // they were; a certificate cannot be cleared through this setter.
                if (value != null)
                {
                    // An X509Certificate2 is stored as given. Any other X509Certificate is wrapped
                    // in a new X509Certificate2 built from it.
                    if (value is X509Certificate2)
                        _cert = value as X509Certificate2;
                    else
                        _cert = new X509Certificate2(value);

                    // The stored range becomes its overlap with the certificate's range. For
                    // example, if the entry starts before the certificate's NotBefore, Validfrom
                    // moves up to NotBefore. Likewise, Validto moves down to NotAfter when the
                    // certificate expires sooner.
                    if (_cert.NotBefore > _validfrom) _validfrom = _cert.NotBefore;
                    if (_cert.NotAfter < _validto) _validto = _cert.NotAfter;
                }
            }
        }

        public byte[] CertificateData
        {
            // Reads straight from the stored certificate, so it throws NullReferenceException if
            // no certificate has been assigned.
            get { return _cert.RawData; }
        }

        private bool _isOwn;
        /// <summary>
        /// Czy nasz. Tzn. czy certyfikat bazuje na podpisaniu tokenu pozanym przez jeden z naszych serwerów.
        /// </summary>
        public bool Own
        {
            get { return _isOwn; }
            set { _isOwn = value; }
        }

        private bool _isStamp;
        /// <summary>
        /// Czy certyfikat służy do znaczenia (stempelkiem).
        /// </summary>
        public bool Stamp
        {
            get { return _isStamp; }
            set { _isStamp = value; }
        }

        public CSign()
        {
        }

        public CSign(Guid identifier, string name, DateTime validfrom, DateTime validto, bool isActive, bool isDefault, bool isQualified, Guid ownerId, string ownerName, string source, bool isOwn, bool isStamp)
        {
            _identifier = identifier;
            _name = name;
            _validfrom = validfrom;
            _validto = validto;
            _isActive = isActive;
            _isDefault = isDefault;
            _isQualified = isQualified;
            _source = source;
            _isOwn = isOwn;
            _isStamp = isStamp;
            _ownerIdentifier = ownerId;
            _ownerName = ownerName;
        }

        /// <summary>
        /// Tworzenie podpisu.
        /// </summary>
        public CSign(ISign sig, X509Certificate2 cert)
        {
            _identifier = sig.Identifier;
            _name = sig.Name;
            _validfrom = sig.Validfrom;
            _validto = sig.Validto;
            _isActive = sig.Active;
            _isDefault = sig.Default;
            _isQualified = sig.Qualified;
            _source = sig.Source;
            _isOwn = sig.Own;
            _isStamp = sig.Stamp;
            _ownerIdentifier = sig.OwnerIdentifier;
            _ownerName = sig.OwnerName;

            // Assigned through the property after the range has been copied, so the certificate
            // narrows the range taken from sig rather than default values. A null cert leaves the
            // copied range untouched.
            Certificate = cert;
        }
    }
}
