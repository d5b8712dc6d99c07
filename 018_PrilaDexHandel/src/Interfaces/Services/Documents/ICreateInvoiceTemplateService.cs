/*
 * Declares invoice templates keyed by document id. Add and edit take a CreateInvoiceTemplate, a
 * read returns an InvoiceTemplateEntity, and removal needs only the id.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface ICreateInvoiceTemplateService
    {
        void AddCreateInvoiceTemplate(CreateInvoiceTemplate invoiceTemplate);

        InvoiceTemplateEntity GetInvoiceTemplate(int documentId);

        void EditInvoiceTemplate(CreateInvoiceTemplate invoiceTemplate);

        void RemoveInvoiceTemplate(int documentId);
    }
}
