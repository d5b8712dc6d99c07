/*
 * Read-only contractor data, used as CurrentContractorInfo in IContractorData, covering identity,
 * NIP, contact and address parts, and payment and price settings. Every member is get-only.
 * Nullable members such as PaymentFormId or SplitPayment may be empty, while PriceKind always
 * holds an enum value.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Contractors
{
    public interface IDocumentContractorInfoDTO
    {
        int Id { get; }
        string Name { get; }
        string Code { get; }
        bool CanNegotiatePrice { get; }
        string Nip { get; }
        string ContactPerson { get; }
        string City { get; }
        string CountryName { get; }
        string PostCode { get; }
        string HouseNumber { get; }
        string FlatNumber { get; }
        int? ElementId { get; }
        Guid? ElementGuid { get; }
        int? PaymentFormId { get; }
        int? PaymentRegistryId { get; }
        short? SplitPayment { get; }
        PriceKind PriceKind { get; }
        short? PriceTypeId { get; }
        byte? NaturalPerson { get; }
    }
}
