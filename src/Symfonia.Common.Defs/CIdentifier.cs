using System;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// Identifier compared by value: two identifiers are equal when their guids are equal, or, when
    /// either has no guid, when their integer keys are equal (an identifier with a guid is not the empty one).
    /// </summary>
    [Serializable]
    public class CIdentifier : IIdentifier
    {
        public static CIdentifier Empty => new CIdentifier();

        public CIdentifier() : this(0, Guid.Empty) { }

        public CIdentifier(int intId) : this(intId, Guid.Empty) { }

        public CIdentifier(Guid guidId) : this(0, guidId) { }

        public CIdentifier(string guidOrInt)
        {
            guidOrInt = guidOrInt?.Trim();
            if (Guid.TryParse(guidOrInt, out Guid g)) GuidId = g;
            else if (int.TryParse(guidOrInt, out int i)) IntId = i;
            else if (!string.IsNullOrEmpty(guidOrInt)) throw new FormatException("Niepoprawny identyfikator: " + guidOrInt);
        }

        public CIdentifier(int intId, Guid guidId)
        {
            IntId = intId;
            GuidId = guidId;
        }

        public CIdentifier(IIdentifier other) : this(other?.IntId ?? 0, other?.GuidId ?? Guid.Empty) { }

        public int IntId { get; set; }

        public Guid GuidId { get; set; }

        public IdentifierKind Kind =>
            (IntId != 0 ? IdentifierKind.Int : IdentifierKind.Undefined) | (GuidId != Guid.Empty ? IdentifierKind.Guid : IdentifierKind.Undefined);

        public bool IsEmpty => GuidId == Guid.Empty && IntId == 0;

        public static bool IsNullOrEmpty(IIdentifier id) => id == null || id.IsEmpty;

        public bool Equals(IIdentifier other)
        {
            if (other is null) return false;
            if (GuidId != Guid.Empty && other.GuidId != Guid.Empty) return GuidId == other.GuidId;
            return IntId == other.IntId && (IntId != 0 || IsEmpty == other.IsEmpty);
        }

        public override bool Equals(object obj) => obj is IIdentifier id && Equals(id);

        public override int GetHashCode() => GuidId != Guid.Empty ? GuidId.GetHashCode() : IntId.GetHashCode();

        public static bool operator ==(CIdentifier a, CIdentifier b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(CIdentifier a, CIdentifier b) => !(a == b);

        public override string ToString() => GuidId != Guid.Empty ? GuidId.ToString("B") : IntId.ToString();

        /// <summary>0 for equal identifiers (as <see cref="Equals(IIdentifier)"/>); else by guid when both have one, else by integer key.</summary>
        public int CompareTo(IIdentifier other)
        {
            if (other is null) return 1;
            if (Equals(other)) return 0;
            if (GuidId != Guid.Empty && other.GuidId != Guid.Empty) return GuidId.CompareTo(other.GuidId);
            return IntId.CompareTo(other.IntId);
        }
    }
}
