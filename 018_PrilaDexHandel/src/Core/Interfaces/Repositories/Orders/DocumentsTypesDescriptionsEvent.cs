/*
 * Struct pairing a document character enum value with its description; each assignment copies both
 * values.
 */
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Orders
{
    public struct DocumentsTypesDescriptionsEvent
    {
        public DocumentsTypesDescriptionsEnum Character { get; set; }

        public string Description { get; set; }
    }
}
