/*
 * Text feature that is only shown: it cannot be searched, sorted or filtered.
 */
namespace PrilaDex
{
    public abstract class SimpleJustVisibleTextFeature : SimpleTextFeature
    {
        public override bool Searchable { get { return false; } }
        public override bool Sortable { get { return false; } }
        public override bool Filterable { get { return false; } }
    }
}
