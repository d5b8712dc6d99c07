/*
 * Manages relations between elements such as documents, contractors and products, each identified
 * by an id plus a RelatedElementType. Relations can be added, removed, listed and checked for
 * existence.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IRelatedElementsRepository
    {
        void AddRelatedElements(int id, RelatedElementType type1, IEnumerable<int> ids, RelatedElementType type2);
        void RemoveRelatedElements(int id, RelatedElementType type, IEnumerable<RelatedElementDTO> relatedElements);
        IEnumerable<RelatedElementDTO> GetRelatedElements(int id, RelatedElementType type);
        bool CheckIfExist(int id, RelatedElementType type);
    }

    /// <summary>
    /// Backed by short with explicit values, so reordering the members keeps their numbers; casting
    /// a short that matches no member still yields a value, just an unnamed one.
    /// </summary>
    public enum RelatedElementType : short
    {
        SaleDocument = 16,
        Contractor = 20,
        Product = 22,
        PaymentDocument = 32,
        InventoryDocument = 33,
        PurchaseDocument = 34,
        ForeignOrder = 45,
        OwnOrder = 46,
        Employee = 97,
        TaxOffice = 98,
        Commission = 158,
        Offer = 667
    }
}
