using System.Collections.Generic;

namespace PrilaDex.DocumentsSystem.EDeclarations
{
    /// <summary>
    /// A document's information as the e-declarations API lists it (documents/all): its id and the
    /// type (state) the service gives it.
    /// </summary>
    public class DocumentInfoDto
    {
        public string Id { get; set; }

        public string DocumentType { get; set; }

        private static readonly Dictionary<string, string> _plDocumentTypes = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "Draft", "Robocza" },
            { "Sent", "Wysłana" },
            { "Accepted", "Przyjęta" },
            { "Rejected", "Odrzucona" },
        };

        /// <summary>The Polish name of the service's document type; a type without one is shown as the service gives it.</summary>
        public static string TranslatePlDocumentType(string documentType)
        {
            string pl;
            if (documentType != null && _plDocumentTypes.TryGetValue(documentType, out pl)) return pl;
            return documentType;
        }
    }
}
