/*
 * Manages contractor kinds, which are elements of a dictionary in the Symfonia element store
 * reached through the static FElements API, and assigns those kinds to contractors through
 * FContractors. The kind whose shortcut is "Kontrahenci" is the predefined one: Delete refuses it,
 * GetAll lists it first and GetDefaultKindId returns its Id. Deletes and kind assignments are
 * followed by a change notification for "KH" through the injected IBasUpdateSubscription. Delete
 * also writes directly to the HM schema through a new TradeDbContext.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Handel.Dal;

using Symfonia.Common.Defs;
using Symfonia.Common.StructTree;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.Contractors;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorTypeRepository : IContractorKindRepository, ICardIndexKindRepository<ContractorKind>
    {
        /// <summary>
        /// Shortcut of the predefined kind, compared in Delete, GetAll and GetDefaultKindId.
        /// </summary>
        public const string staticKindName = "Kontrahenci";
        private readonly IBasUpdateSubscription basUpdate;
        private IDispatcherWrapper dispatcherWrapper;
        private readonly ICardIndexIdentifiersRepository identifiersRepository;

        public ContractorTypeRepository(IBasUpdateSubscription basUpdate, IDispatcherWrapper dispatcherWrapper, ICardIndexIdentifiersRepository identifiersRepository)
        {
            this.basUpdate = basUpdate;
            this.dispatcherWrapper = dispatcherWrapper;
            this.identifiersRepository = identifiersRepository;
        }

        public void Delete(int id)
        {
            IElement anElement = new CElement();
            FElements.GetElement(new CIdentifier(id), out anElement);
            // The predefined kind is refused before any change is made; a DeleteElement result
            // with Error set also stops the method before the database rows are touched.
            if (anElement.Shortcut == staticKindName)
            {
                throw new Exception("Bieżący rodzaj kontrahenta jest nieusuwalny.");
            }
            if (FElements.DeleteElement(anElement).Error)
            {
                throw new Exception("Nie można usunąć rodzaju.");
            }
            using (TradeDbContext db = new TradeDbContext())
            {
                // After the element is gone, the HM.KH rows with typ 110 and Kod equal to the id
                // are deleted, a row for the same id is added to HM.LOG_BASE, and subscribers are
                // told that this KH record was deleted.
                db.Database.ExecuteSqlCommand("DELETE [HM].[KH] WHERE [typ] = 110 AND[Kod] = @p0", id);
                db.Database.ExecuteSqlCommand("INSERT HM.LOG_BASE (baseName, rec_id, operation, term) VALUES ('KH', @p0, 4, @@SPID)", id);
                basUpdate.Publish("KH", Convert.ToInt32(id), OperationType.Delete);
            }
        }

        public List<ContractorKind> GetAll()
        {
            List<ContractorKind> kindsList= new List<ContractorKind>();
            DREnumerable<CElement> kinds;

            FElements.GetElements(new CIdentifier(PrilaDex.Handel.Interfaces.Consts.ElementKinds.ContractorKindsDictionaryGuid), out kinds);

            foreach (CElement kind in kinds)
            {
                kindsList.Add(new ContractorKind
                {
                    Shortcut = kind.Shortcut,
                    Name = kind.Title,
                    Id = kind.Id.IntId
                });
            }
            // Shortcuts are trimmed before comparing, so padded values still match. Example: kinds
            // Kontrahenci, B and A come back as Kontrahenci followed by the rest ordered by
            // CardName; without the predefined kind the whole list is ordered by CardName.
            ContractorKind predefiniedKind = kindsList.FirstOrDefault(x => x.Shortcut.Trim() == staticKindName);
            if (predefiniedKind != null)
            {
                var lst = kindsList.Where(x => x.Id != predefiniedKind.Id)
                                   .OrderBy(x => x.CardName)
                                   .ToList();
                lst.Insert(0, predefiniedKind);
                return lst;
            }
            return kindsList.OrderBy(x => x.CardName).ToList();
        }

        public int? GetDefaultKindId()
        {
            IElement rodzajKh;
            // Looks up the predefined kind by its shortcut in the contractor kinds dictionary; a
            // null result means no such element exists.
            FElements.GetElementByShortcut(staticKindName, new CIdentifier(PrilaDex.Handel.Interfaces.Consts.ElementKinds.ContractorKindsDictionaryGuid), false, out rodzajKh);

            if(rodzajKh == null)
            {
                return null;
            }

            return (rodzajKh.Id.IntId);
        }

        public ContractorKind GetById(int id)
        {
            IElement rodzajKh = new CElement();
            FElements.GetElement(new CIdentifier(id.ToString()), out rodzajKh);
            if (rodzajKh == null)
                return null;
            return new ContractorKind() { Id = rodzajKh.Id.IntId, Name = rodzajKh.Title, Shortcut = rodzajKh.Shortcut };
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            // An empty SQL text selects nothing, so no contractor is changed and no notification
            // is sent.
            var sql = query.PrepareSqlQueryForIdentifiers();

            if (!string.IsNullOrEmpty(sql))
            {
                var ids = identifiersRepository.GetIdentifiers(sql);
                SetKinds(ids, kindId);
            }
        }

        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            IElement rodzajKh = new CElement();
            // The kind is read once, and its shortcut is then applied to each contractor in turn.
            FElements.GetElement(new CIdentifier(kindId), out rodzajKh);
            foreach (int KHId in CardItemIds)
            {
                IContractor khElement;
                FContractors.GetContractor(new CIdentifier(KHId), out khElement);
                FContractors.SetRodzajKh(khElement, rodzajKh.Shortcut);
            }
            // A single notification covering all ids is published through the dispatcher wrapper
            // after every contractor has been updated.
            dispatcherWrapper.Invoke(() => { 
                basUpdate.Publish("KH", CardItemIds.ToList(), OperationType.All); 
            });
        }
    }
}
