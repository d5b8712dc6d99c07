// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers.
namespace PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.Enums.Fa.v3
{
    /// <summary>The cargo stored with a document's transport order; its numbers are those of the e-invoice DTO's
    /// KsefTransportV2Ladunek (the services cast one to the other), 21 being the other cargo.</summary>
    public enum KsefTransportV2Ladunek
    {
        Inny = 21
    }
}
