/*
 * Text feature that is hidden from view and left out of filtering.
 */
namespace PrilaDex
{
    public abstract class SimpleHiddenNonFilterableTextFeature : SimpleTextFeature
    {
        public override bool Filterable { get { return false; } }
        public override bool Visible { get { return false; } }
    }
}
