using PrilaDex.JPK.ApplicationLayer.Upload;
using System;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Dane dla automatu wysyłania plików JPK z wykorzystaniem danych autoryzacyjnych.
    /// </summary>
    [Serializable]
    public class SendWithAuthorizationDataJpkReportData
    {
        /// <summary>
        /// The report is read-only after construction, while DaneAutoryzujace has a public setter
        /// and can be replaced.
        /// </summary>
        IJpkReport document;

        /// <summary>
        /// Dane autoryzacyjne.
        /// </summary>
        public DaneAutoryzujace DaneAutoryzujace { get; set; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="document">Wysyłany dokument.</param>
        /// <param name="daneAutoryzujace">Dane autoryzacyjne.</param>
        public SendWithAuthorizationDataJpkReportData(IJpkReport document
            , DaneAutoryzujace daneAutoryzujace)
        {
            // Arguments are stored without null checks, so missing authorization data shows up
            // only when the job runs.
            this.document = document;
            this.DaneAutoryzujace = daneAutoryzujace;
        }

        /// <summary>
        /// Wysyłajny dokument.
        /// </summary>
        public IJpkReport Document
        {
            // Returns the report given to the constructor; there is no way to replace it
            // afterwards.
            get { return this.document; }
        }
    }
}
