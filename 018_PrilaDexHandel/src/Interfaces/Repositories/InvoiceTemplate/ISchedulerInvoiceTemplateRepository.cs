/*
 * Keeps scheduler invoice template entries: adds and reads them in lists, updates one, and removes
 * draft entries of one document or the entries of several documents.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;

namespace PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;

public interface ISchedulerInvoiceTemplateRepository
{
  void AddSchedulerInvoiceTemplates(List<SchedulerInvoiceTemplateEntity> schedulerInvoiceTemplates);

  void RemoveSchedulerInvoiceDraftTemplates(int documentId);

  /// <summary>
  /// Removal takes a list of document ids, while GetSchedulerInvoiceTemplates takes a list of plain
  /// ids.
  /// </summary>
  void RemoveSchedulerInvoiceTemplates(List<int> documentIds);

  List<SchedulerInvoiceTemplateEntity> GetSchedulerInvoiceTemplatesForDocId(int docId);

  List<SchedulerInvoiceTemplateEntity> GetSchedulerInvoiceTemplates(List<int> ids);

  void UpdateSchedulerInvoiceTemplate(SchedulerInvoiceTemplateEntity schedulerInvoiceTemplateEntity);
}
