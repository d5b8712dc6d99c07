/*
 * Lists result statuses for creating a new document: OK, Failed or Access.
 */
namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public enum NewDocumentStatus
    {
        OK,
        Failed,
        Access,
    }
}
