using PrilaDex.JPK.ApplicationLayer.Upload;
using System;
using System.Security.Cryptography.X509Certificates;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłania plików JPK z podpisem kwalifikowanym.
    /// </summary>
    [Serializable]
    public class SendQualifiedSignatureJpkReportData
    {
        /// <summary>
        /// The report is held in a field with only a getter, so it is fixed at construction while
        /// Certificate stays settable.
        /// </summary>
        IJpkReport document;

        /// <summary>
        /// Certyfikat podpisu.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="document">Wysyłany dokument.</param>
        /// <param name="certificate">KWalifikowany certyfikat.</param>
        public SendQualifiedSignatureJpkReportData(IJpkReport document
            , X509Certificate2 certificate)
        {
            // Neither argument is checked for null, so a missing report or certificate is only
            // detected when the job uses it.
            this.document = document;
            this.Certificate = certificate;
        }

        /// <summary>
        /// Wysyłajny dokument.
        /// </summary>
        public IJpkReport Document
        {
            // Exposes the report passed to the constructor; there is no setter, so it cannot be
            // swapped later.
            get { return this.document; }
        }
    }
}
