/*
 * Stores, reads, updates and deletes invoice template rows keyed by the document identifier IdDK.
 * Every method opens its own TradeDbContext and disposes it before returning, so no tracked state
 * is shared between calls and returned entities are no longer attached to a live context.
 */
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories.InvoiceTemplate
{
    public class InvoiceTemplateRepository : IInvoiceTemplateRepository
    {
        public void AddInvoiceTemplate(InvoiceTemplateEntity invoiceTemplate)
        {
            using (var context = new TradeDbContext())
            {
                context.InvoiceTemplate.Add(invoiceTemplate);
                context.SaveChanges();
            }
        }

        public InvoiceTemplateEntity GetInvoiceTemplateEntity(int documentId)
        {
            using (var context = new TradeDbContext())
            {
                // Returns the first row whose IdDK equals the argument, or null when there is
                // none.
                return context.InvoiceTemplate.FirstOrDefault(i => i.IdDK == documentId);
            }
        }

        public void UpdateInvoiceTemplate(InvoiceTemplateEntity invoiceTemplateEntity)
        {
            using (var context = new TradeDbContext())
            {
                InvoiceTemplateEntity oldInvoiceTemplate =
                    context.InvoiceTemplate.FirstOrDefault(i => i.IdDK == invoiceTemplateEntity.IdDK);
                if (oldInvoiceTemplate != null)
                {
                    // Copies the incoming values onto the tracked row so SaveChanges writes an
                    // update; when no row has that IdDK, nothing is written and no error is
                    // raised.
                    context.Entry(oldInvoiceTemplate).CurrentValues.SetValues(invoiceTemplateEntity);
                    context.SaveChanges();
                }
            }
        }

        public void RemoveInvoiceTemplate(int documentId)
        {
            using (var context = new TradeDbContext())
            {
                // Loads every row with the given IdDK, so repeated rows are removed as well; with
                // no match, SaveChanges has nothing to delete.
                var invoiceTemplates = context.InvoiceTemplate.Where(s => s.IdDK == documentId).ToList();
                context.InvoiceTemplate.RemoveRange(invoiceTemplates);
                context.SaveChanges();
            }
        }

        public bool IsDocumentReccuringInvoice(int documentId)
        {
            using (var context = new TradeDbContext())
            {
                return context.InvoiceTemplate.Any(i => i.IdDK == documentId);
            }
        }
    }
}
