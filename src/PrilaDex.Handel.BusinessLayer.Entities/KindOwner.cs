// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Classification of document kinds; a kind belongs to the owner whose value equals its Type.
    /// </summary>
    public class KindOwner
    {
        public enum OwnerName : short
        {
        }
    }
}
