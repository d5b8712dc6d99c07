/*
 * Persists and queries scheduler invoice template rows, addressed either by their own Id or by the
 * DocId they belong to. Each method creates and disposes its own TradeDbContext, so its changes
 * are saved within that call and nothing is tracked between calls. The list-based methods turn the
 * given Id list into a single query, and the add method saves the whole batch with one
 * SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;

namespace PrilaDex.Handel.Dal.Repositories.InvoiceTemplate
{
    public class SchedulerInvoiceTemplateRepository : ISchedulerInvoiceTemplateRepository
    {
        public void AddSchedulerInvoiceTemplates(List<SchedulerInvoiceTemplateEntity> schedulerInvoiceTemplates)
        {
            using (var context = new TradeDbContext())
            {
                // All entities are queued first and then written by the one SaveChanges below, so
                // the batch is saved together; an empty list saves nothing.
                foreach (var entity in schedulerInvoiceTemplates)
                {
                    context.SchedulerInvoiceTemplate.Add(entity);
                }

                context.SaveChanges();
            }
        }

        public void RemoveSchedulerInvoiceDraftTemplates(int documentId)
        {
            using (var context = new TradeDbContext())
            {
                // Only rows of this DocId whose StateDoc is 0 are removed; rows of the same DocId
                // in any other state stay.
                var schedulerInvoiceTemplates = (from s in context.SchedulerInvoiceTemplate
                                                 where s.DocId == documentId && s.StateDoc == 0
                                                 select s
                                                ).ToList();
                context.SchedulerInvoiceTemplate.RemoveRange(schedulerInvoiceTemplates);
                context.SaveChanges();
            }
        }

        public void RemoveSchedulerInvoiceTemplates(List<int> documentIds)
        {
            using (var context = new TradeDbContext())
            {
                // The list is matched against each row's own Id, not against DocId.
                var schedulerInvoiceTemplates = (from s in context.SchedulerInvoiceTemplate
                                                 where documentIds.Contains(s.Id)
                                                 select s
                                                ).ToList();
                context.SchedulerInvoiceTemplate.RemoveRange(schedulerInvoiceTemplates);
                context.SaveChanges();
            }
        }

        public List<SchedulerInvoiceTemplateEntity> GetSchedulerInvoiceTemplates(List<int> ids)
        {
            using (var context = new TradeDbContext())
            {
                // Entity Framework sends the Contains call to the database as a set membership
                // test; an empty id list returns an empty list.
                return context.SchedulerInvoiceTemplate.Where(s => ids.Contains(s.Id)).ToList();
            }
        }

        public void UpdateSchedulerInvoiceTemplate(SchedulerInvoiceTemplateEntity schedulerInvoiceTemplateEntity)
        {
            using (var context = new TradeDbContext())
            {
                SchedulerInvoiceTemplateEntity oldInvoiceTemplate =
                    context.SchedulerInvoiceTemplate.FirstOrDefault(i => i.Id == schedulerInvoiceTemplateEntity.Id);
                if (oldInvoiceTemplate != null)
                {
                    // Overwrites the tracked row's values with those of the incoming entity; if no
                    // row has that Id, the call does nothing.
                    context.Entry(oldInvoiceTemplate).CurrentValues.SetValues(schedulerInvoiceTemplateEntity);
                    context.SaveChanges();
                }
            }
        }

        public List<SchedulerInvoiceTemplateEntity> GetSchedulerInvoiceTemplatesForDocId(int docId)
        {
            using (var context = new TradeDbContext())
            {
                return context.SchedulerInvoiceTemplate.Where(s => s.DocId == docId).ToList();
            }
        }
    }
}
