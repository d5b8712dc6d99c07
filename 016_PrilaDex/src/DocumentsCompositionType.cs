/*
 * Abstract description of a document composition. It names the document type and the parent and
 * child link type identifiers, lists the constraint dimensions with their allowed values, and
 * tests for composite constraints per feature and parent value. Subclasses supply every member.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using Symfonia.Common.Users;

namespace PrilaDex
{
    public abstract class DocumentsCompositionType
    {
        public abstract IIdentifier DocumentTypeId { get; }
        public abstract IIdentifier ParentLinkTypeId { get; }
        public abstract IIdentifier ChildLinkTypeId { get; }
        public abstract IEnumerable<Guid> ConstraintDimensions { get; }
        public abstract IEnumerable<object> ConstraintValues(Guid dimensionGuid);
        public abstract bool IsItCompositeConstraint(Guid featureGuid, object parentValue);
        public abstract bool HasAnyCompositeConstraints { get; }
        public abstract string Name { get; }
    }
}
