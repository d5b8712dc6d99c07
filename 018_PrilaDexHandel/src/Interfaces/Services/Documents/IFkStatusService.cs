namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Forte.Dictionaries.Interfaces;
    using System;

    /// <summary>
    /// FK status of a document, looked up by Guid.
    /// </summary>
    public interface IFkStatusService
    {
        /// <summary>
        /// Metoda zwraca czy dokument jest zaimportowany do FK
        /// </summary>
        /// <param name="documentGuid">Dokument</param>
        /// <returns>Prawda, jeśli dokument bieżący (po Guid'zie) został zaimportowany do FK</returns>
        bool IsDocumentBookedInFk(Guid documentGuid);

        /// <summary>
        /// The buffer is a separate state from being booked.
        /// </summary>
        bool IsDocumentInFkBuffer(Guid documentGuid);
    }
}
