/*
 * Manages a recurring-invoice pattern for a document. It turns the pattern's start date, end date,
 * interval and sale-date rule into scheduled Draft entries, one per generated date, and stores
 * them next to the pattern record. Adding stores the pattern only when at least one date was
 * generated, and it skips entries the comparer finds already saved for the same document. Editing
 * and removing ask the user first. They then update or delete the pattern and have the repository
 * remove the document's draft schedule entries, and editing regenerates them. All date arithmetic
 * is left to IInvoiceTemplateDatesService; this class only chooses which of its methods applies.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class CreateInvoiceTemplateService : ICreateInvoiceTemplateService
    {
        private readonly IInvoiceTemplateRepository invoiceTemplateRepository;
        private readonly ISchedulerInvoiceTemplateRepository schedulerInvoiceTemplateRepository;
        private readonly IInvoiceTemplateDatesService invoiceTemplateDatesService;
        private readonly IShowMessage showMessage;

        public CreateInvoiceTemplateService(IInvoiceTemplateRepository invoiceTemplateRepository, ISchedulerInvoiceTemplateRepository schedulerInvoiceTemplateRepository, IInvoiceTemplateDatesService invoiceTemplateDatesService, IShowMessage showMessage)
        {
            this.invoiceTemplateRepository = invoiceTemplateRepository;
            this.schedulerInvoiceTemplateRepository = schedulerInvoiceTemplateRepository;
            this.invoiceTemplateDatesService = invoiceTemplateDatesService;
            this.showMessage = showMessage;
        }

        /// <summary>
        /// Maps the input to a pattern entity without an Id. OtherSaleDate is filled only when the
        /// sale-date type is InSpecifiedDate and is null otherwise. Every .Value read assumes the
        /// wrapped field is set.
        /// </summary>
        private InvoiceTemplateEntity CreateInvoiceTemplateEntity(CreateInvoiceTemplate invoiceTemplate)
        {
            InvoiceTemplateEntity entity = new InvoiceTemplateEntity
            {
                IdDK = invoiceTemplate.IdDk.Value,
                StartDate = invoiceTemplate.StartDate.Value,
                ExpiredDate = invoiceTemplate.EndDate.Value,
                Interval = (InvoiceTemplateIntervalEnum)((ISimpleTypeWrapper<int>)invoiceTemplate.Interval).Value,
                SaleDateType = (InvoiceTemplateSaleDateTypeEnum)invoiceTemplate.SaleDateType.Value,
                OtherSaleDate = invoiceTemplate.SaleDateType.Value == (int)InvoiceTemplateSaleDateTypeEnum.InSpecifiedDate ? (DateTime?)invoiceTemplate.SaleDate.Value : null
            };

            return entity;
        }

        /// <summary>
        /// Chooses the date generator from the Interval value. An interval outside the five handled
        /// cases yields an empty list, and AddCreateInvoiceTemplate then stores neither schedule
        /// entries nor the pattern.
        /// </summary>
        private List<DateTime> FindDates(CreateInvoiceTemplate invoiceTemplate)
        {
            var startDate = invoiceTemplate.StartDate.Value;
            var endDate = invoiceTemplate.EndDate.Value;
            switch ((InvoiceTemplateIntervalEnum)((ISimpleTypeWrapper<int>)invoiceTemplate.Interval).Value)
            {
                case InvoiceTemplateIntervalEnum.EveryMonth: return invoiceTemplateDatesService.GetDatesEveryMonth(startDate, endDate);
                case InvoiceTemplateIntervalEnum.FirstDayOfEveryMonth: return invoiceTemplateDatesService.GetDatesFirstDayOfEveryMonth(startDate, endDate);
                case InvoiceTemplateIntervalEnum.LastDayOfEveryMonth: return invoiceTemplateDatesService.GetDatesLastDayOfEveryMonth(startDate, endDate);
                case InvoiceTemplateIntervalEnum.EveryWeek: return invoiceTemplateDatesService.GetDatesEveryWeek(startDate, endDate);
                case InvoiceTemplateIntervalEnum.EveryYear: return invoiceTemplateDatesService.GetDatesEveryYear(startDate, endDate);
                default: return new List<DateTime>();
            }
        }

        /// <summary>
        /// Resolves the sale date for one generated date. It is either that same date, whatever
        /// GetDateLastDayOfPreviousMonth returns for it, or the fixed SaleDate of the pattern. An
        /// unknown type gives default(DateTime), i.e. DateTime.MinValue.
        /// </summary>
        private DateTime GetSaleDate(DateTime date, CreateInvoiceTemplate invoiceTemplate)
        {
            switch ((InvoiceTemplateSaleDateTypeEnum)invoiceTemplate.SaleDateType.Value)
            {
                case InvoiceTemplateSaleDateTypeEnum.OnCreateDay: return date;
                case InvoiceTemplateSaleDateTypeEnum.OnLastDayOfCreateDayMonth: return invoiceTemplateDatesService.GetDateLastDayOfPreviousMonth(date);
                case InvoiceTemplateSaleDateTypeEnum.InSpecifiedDate: return invoiceTemplate.SaleDate.Value;
                default: return new DateTime();
            }
        }

        /// <summary>
        /// Builds one Draft schedule entry per generated date, all tied to IdDk, in the order
        /// FindDates returned the dates.
        /// </summary>
        private List<SchedulerInvoiceTemplateEntity> CreateInvoiceTemplateEntities(CreateInvoiceTemplate invoiceTemplate)
        {
            List<DateTime> dates = FindDates(invoiceTemplate);

            List<SchedulerInvoiceTemplateEntity> entities = new List<SchedulerInvoiceTemplateEntity>();
            foreach (DateTime date in dates)
            {
                SchedulerInvoiceTemplateEntity entity = new SchedulerInvoiceTemplateEntity
                {
                    DocId = invoiceTemplate.IdDk.Value,
                    CreateDate = date,
                    SaleDate = GetSaleDate(date, invoiceTemplate),
                    StateDoc = SchedulerInvoiceDocStateEnum.Draft
                };

                entities.Add(entity);
            }

            return entities;
        }

        /// <summary>
        /// Schedule entries are written before the pattern. The pattern itself is stored only if
        /// AddSchedulerInvoiceTemplate reports that dates were generated.
        /// </summary>
        public void AddCreateInvoiceTemplate(CreateInvoiceTemplate invoiceTemplate)
        {
            if (AddSchedulerInvoiceTemplate(invoiceTemplate)) { invoiceTemplateRepository.AddInvoiceTemplate(CreateInvoiceTemplateEntity(invoiceTemplate)); }
        }

        /// <summary>
        /// Returns true whenever at least one date was generated, even if every entry was filtered
        /// out as already saved and nothing new was written.
        /// </summary>
        private bool AddSchedulerInvoiceTemplate(CreateInvoiceTemplate invoiceTemplate)
        {
            List<SchedulerInvoiceTemplateEntity> entities = CreateInvoiceTemplateEntities(invoiceTemplate);
            if (entities != null && entities.Count != 0)
            {
                // Loads the entries already saved for this document so that overlapping date
                // ranges do not insert duplicates. Matching is done by
                // SchedulerInvoiceTemplateEntityComparer, not by reference.
                List<SchedulerInvoiceTemplateEntity> issuedTemplates = schedulerInvoiceTemplateRepository.GetSchedulerInvoiceTemplatesForDocId(invoiceTemplate.IdDk.Value);
                List<SchedulerInvoiceTemplateEntity> filteredEntities = entities.Where(s => !issuedTemplates.Contains(s, new SchedulerInvoiceTemplateEntityComparer())).ToList();
                schedulerInvoiceTemplateRepository.AddSchedulerInvoiceTemplates(filteredEntities);
                return true;
            }

            return false;
        }

        /// <summary>
        /// An id of 0 returns null without a repository call.
        /// </summary>
        public InvoiceTemplateEntity GetInvoiceTemplate(int documentId)
        {
            return documentId != 0 ? invoiceTemplateRepository.GetInvoiceTemplateEntity(documentId) : null;
        }

        /// <summary>
        /// Builds the same entity as CreateInvoiceTemplateEntity plus its Id. If it equals the
        /// stored pattern, the method returns before asking the user or rewriting anything.
        /// </summary>
        public void EditInvoiceTemplate(CreateInvoiceTemplate invoiceTemplate)
        {
            InvoiceTemplateEntity entity = new InvoiceTemplateEntity
            {
                Id = invoiceTemplate.Id.Value,
                IdDK = invoiceTemplate.IdDk.Value,
                StartDate = invoiceTemplate.StartDate.Value,
                ExpiredDate = invoiceTemplate.EndDate.Value,
                Interval = (InvoiceTemplateIntervalEnum)((ISimpleTypeWrapper<int>)invoiceTemplate.Interval).Value,
                SaleDateType = (InvoiceTemplateSaleDateTypeEnum)invoiceTemplate.SaleDateType.Value,
                OtherSaleDate = invoiceTemplate.SaleDateType.Value == (int)InvoiceTemplateSaleDateTypeEnum.InSpecifiedDate ? (DateTime?)invoiceTemplate.SaleDate.Value : null
            };

            InvoiceTemplateEntity newEntity = entity;

            // The stored pattern is looked up by IdDk and compared through its Equals, so a
            // pattern must already exist for this document.
            if (invoiceTemplateRepository.GetInvoiceTemplateEntity(invoiceTemplate.IdDk.Value).Equals(newEntity))
            {
                return;
            }

            // Any answer other than Yes leaves both the pattern and its schedule untouched.
            if (showMessage.ShowQuestion($"Na podstawie wzorca zostały wygenerowane szablony faktur cyklicznych. \nZmiana danych wzorca spowoduje nadpisanie wygenerowanych szablonów faktur cyklicznych. \nCzy kontynuować ?", "Nadpisanie wzorca") != MessageResult.Yes)
            {
                return;
            }

            // The order matters: the pattern is updated, the document's draft entries are removed,
            // and then entries are regenerated from the new values. The duplicate filter compares
            // them against whatever entries remain.
            invoiceTemplateRepository.UpdateInvoiceTemplate(newEntity);
            schedulerInvoiceTemplateRepository.RemoveSchedulerInvoiceDraftTemplates(newEntity.IdDK);
            AddSchedulerInvoiceTemplate(invoiceTemplate);
        }

        /// <summary>
        /// An id of 0 means there is nothing to remove. Otherwise, after confirmation, the pattern
        /// and the document's draft schedule entries are both removed.
        /// </summary>
        public void RemoveInvoiceTemplate(int documentId)
        {
            if (documentId == 0)
            {
                return;
            }

            if (showMessage.ShowQuestion($"Na podstawie wzorca zostały wygenerowane szablony faktur cyklicznych. \nUsuniecie wzorca spowoduje usuniecie wygenerowanych szablonów faktur cyklicznych. \nCzy kontynuować ?", "Usuwanie wzorca") != MessageResult.Yes)
            {
                return;
            }

            invoiceTemplateRepository.RemoveInvoiceTemplate(documentId);
            schedulerInvoiceTemplateRepository.RemoveSchedulerInvoiceDraftTemplates(documentId);
        }
    }
}
