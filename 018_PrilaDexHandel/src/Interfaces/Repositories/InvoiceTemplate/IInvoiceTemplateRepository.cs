/*
 * Adds, reads, updates and removes the invoice template of a document, keyed by document id, and
 * tells whether a document is a recurring invoice.
 */
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;

namespace PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;

public interface IInvoiceTemplateRepository
{
  void AddInvoiceTemplate(InvoiceTemplateEntity invoiceTemplate);

  InvoiceTemplateEntity GetInvoiceTemplateEntity(int documentId);

  void UpdateInvoiceTemplate(InvoiceTemplateEntity invoiceTemplate);

  void RemoveInvoiceTemplate(int documentId);

  bool IsDocumentReccuringInvoice(int documentId);
}
