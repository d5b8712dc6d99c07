/*
 * Two kinds of cloud document: SoDDocument and KSeFDocument.
 */
namespace Symfonia.Business.Cloud.Interfaces.Consts
{
    public enum CloudDocumentType
    {
        SoDDocument,
        KSeFDocument
    }
}
