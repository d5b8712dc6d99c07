using Symfonia.Common.StructTree.Struct;

namespace Symfonia.Common.Subjects
{
    /// <summary>A subject kept with an element of a dictionary, which carries the subject's extended attributes.</summary>
    public interface IDataTargetFasade4Subjects
    {
        IElement Element { get; set; }
    }
}
