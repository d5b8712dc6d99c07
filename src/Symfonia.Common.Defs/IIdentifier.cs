using System;

namespace Symfonia.Common.Defs
{
    /// <summary>Which parts of an identifier are set (a flag set).</summary>
    [Flags]
    public enum IdentifierKind
    {
        Undefined = 0, NotDefinedId = Undefined,
        Int = 1, IntegerId = Int,
        Guid = 2, GuidId = Guid,
        AssignedGuid = 4,
        Virtual = 8
    }

    public static class IdentifierKindExtensions
    {
        /// <summary>Whether the kind lacks the flag (an identifier not of that kind).</summary>
        public static bool IsNot(this IdentifierKind kind, IdentifierKind flag) => (kind & flag) != flag;
    }

    /// <summary>The kinds of <see cref="IIdentifier.Kind"/> under the names the element lists use.</summary>
    public static class SSIDKind
    {
        public const IdentifierKind NoId = IdentifierKind.Undefined;
        public const IdentifierKind ById = IdentifierKind.Int;
    }

    public static class SSElementsKinds
    {
        public const IdentifierKind None = IdentifierKind.Undefined;
    }

    /// <summary>The identifier of a stored object: its integer key, its guid, or both.</summary>
    public interface IIdentifier : IEquatable<IIdentifier>, IComparable<IIdentifier>
    {
        int IntId { get; set; }
        Guid GuidId { get; set; }
        IdentifierKind Kind { get; }
        bool IsEmpty { get; }
    }
}
