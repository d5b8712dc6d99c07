using System;

namespace Symfonia.Common.Defs
{
    /// <summary>How an identifier names its object.</summary>
    public enum IdentifierKind
    {
        NotDefinedId,
        IntegerId,
        GuidId,
        AssignedGuid,
        Virtual
    }

    /// <summary>The identifier of a stored object: its integer key, its guid, or both.</summary>
    public interface IIdentifier : IEquatable<IIdentifier>
    {
        int IntId { get; }
        Guid GuidId { get; }
        IdentifierKind Kind { get; }
        bool IsEmpty { get; }
    }
}
