/*
 * Adapts the trade program's offer document kinds repository to the Contact Manager's
 * IOfferKindsRepository. Reads come back as OfferKind objects built field by field, while deletes
 * and kind assignments pass straight through. The class keeps no state of its own beyond the
 * wrapped repository.
 */
using System.Collections.Generic;
using System.Linq;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Repositories.NewOffer;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal.Repositories;

namespace Contacts.DAL.Repositories.NewOffer
{
    /// <summary>
    /// Kinds of the offer documents: the trade program's offer document kinds ([HM].[OfferDocumentKinds]),
    /// read and set through its repository.
    /// </summary>
    public class OfferKindsRepository : IOfferKindsRepository
    {
        /// <summary>
        /// The single collaborator; every public member delegates to it.
        /// </summary>
        private readonly OfferDocumentKindsRepository documentKinds;

        public OfferKindsRepository(OfferDocumentKindsRepository documentKinds)
        {
            this.documentKinds = documentKinds;
        }

        public List<OfferKind> GetAll()
        {
            return documentKinds.GetAll().Select(ToOfferKind).ToList();
        }

        public OfferKind GetById(int id)
        {
            var kind = documentKinds.GetById(id);
            // A missing kind yields null instead of reaching ToOfferKind, which would throw on
            // kind.Id.
            return kind == null ? null : ToOfferKind(kind);
        }

        public void Delete(int id)
        {
            documentKinds.Delete(id);
        }

        /// <summary>
        /// One overload assigns the kind to explicit card item ids, the other to whatever rows a
        /// card index query selects.
        /// </summary>
        public void SetKinds(IEnumerable<int> CardItemIds, int kindId)
        {
            documentKinds.SetKinds(CardItemIds, kindId);
        }

        public void SetKinds(ICardIndexQueryFilter query, int kindId)
        {
            documentKinds.SetKinds(query, kindId);
        }

        /// <summary>
        /// Only Id, DocumentBaseType, DocumentType and CardName are carried over; other fields of
        /// the entity are dropped.
        /// </summary>
        private static OfferKind ToOfferKind(OfferDocumentKind kind)
        {
            return new OfferKind
            {
                Id = kind.Id,
                DocumentBaseType = kind.DocumentBaseType,
                DocumentType = kind.DocumentType,
                CardName = kind.CardName
            };
        }
    }
}
