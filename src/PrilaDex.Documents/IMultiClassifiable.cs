using System.Collections.Generic;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document type classified by several classifications: its own and those it takes over from its
    /// parent type. Their dimensions are the extended features of the type's documents.
    /// </summary>
    public interface IMultiClassifiable
    {
        IList<IClasification> Classifications { get; }
        IList<IClasification> ParentClassifications { get; }
    }
}
