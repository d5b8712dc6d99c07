/*
 * Default settings for a single-choice list feature: searchable, sortable, filterable and visible,
 * not fixed, left aligned, column width 0. All of these are virtual, so subclasses can change
 * them.
 */
namespace PrilaDex
{
    public abstract class SimpleListFeature
    {
        public virtual ListedDetailedElementFeatureType FeatureType { get { return ListedDetailedElementFeatureType.listSingle; } }
        public virtual bool Searchable { get { return true; } }
        public virtual bool Sortable { get { return true; } }
        public virtual bool Filterable { get { return true; } }
        public virtual bool Visible { get { return true; } }
        public virtual bool Fixed { get { return false; } }
        public virtual int ColumnWidth { get { return 0; } }
        public virtual TextAlignment TextAlign { get { return TextAlignment.Left; } }
    }
}
