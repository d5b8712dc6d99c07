/*
 * Text feature that is hidden from view and left out of searching.
 */
namespace PrilaDex
{
    public abstract class SimpleHiddenNonSearchableTextFeature : SimpleTextFeature
    {
        public override bool Searchable { get { return false; } }
        public override bool Visible { get { return false; } }
    }
}
