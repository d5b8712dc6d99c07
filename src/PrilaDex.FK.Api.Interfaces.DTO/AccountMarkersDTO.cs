/*
 * Holds one account's JPK_KR markers and note for a year, with value equality, so two separately
 * loaded copies compare field by field and not by reference.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>JPK_KR markers (KR1, KR2, PD) and note of one account in one year. Two markers are equal when all
    /// their stored values are equal, which is what the save check compares.</summary>
    public class AccountMarkersDTO : IEquatable<AccountMarkersDTO>
    {
        public int YearId { get; set; }
        public int AccountId { get; set; }
        public string JpkMarkerKR1 { get; set; }
        public string JpkMarkerKR2 { get; set; }
        public string JpkMarkerPD { get; set; }
        public bool IsImportantNote { get; set; }
        public string Note { get; set; }
        public bool Inherited { get; set; }

        public bool Equals(AccountMarkersDTO other)
        {
            // A null argument gives false, and so does any object that is not an AccountMarkersDTO
            // once it passes through Equals(object); strings compare by value, and two null
            // markers count as equal.
            return other != null
                && YearId == other.YearId
                && AccountId == other.AccountId
                && JpkMarkerKR1 == other.JpkMarkerKR1
                && JpkMarkerKR2 == other.JpkMarkerKR2
                && JpkMarkerPD == other.JpkMarkerPD
                && IsImportantNote == other.IsImportantNote
                && Note == other.Note
                && Inherited == other.Inherited;
        }

        public override bool Equals(object obj) => Equals(obj as AccountMarkersDTO);

        public override int GetHashCode()
        {
            // unchecked lets hash * 31 wrap past int.MaxValue instead of throwing.
            unchecked
            {
                // Only the two ids and the three markers feed the hash, so equal objects still
                // hash alike; two copies that differ only in Note hash alike but are unequal.
                int hash = YearId;
                hash = hash * 31 + AccountId;
                hash = hash * 31 + (JpkMarkerKR1?.GetHashCode() ?? 0);
                hash = hash * 31 + (JpkMarkerKR2?.GetHashCode() ?? 0);
                hash = hash * 31 + (JpkMarkerPD?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
