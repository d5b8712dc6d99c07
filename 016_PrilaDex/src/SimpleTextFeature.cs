/*
 * Default settings for a text feature column: searchable, sortable, filterable and visible, not
 * fixed, left aligned, column width 0. Most are virtual, so derived features change only what
 * differs.
 */
namespace PrilaDex
{
    public abstract class SimpleTextFeature
    {
        public virtual ListedDetailedElementFeatureType FeatureType { get { return ListedDetailedElementFeatureType.text; } }
        public virtual bool Searchable { get { return true; } }
        public virtual bool Sortable { get { return true; } }
        public virtual bool Filterable { get { return true; } }
        public virtual bool Visible { get { return true; } }
        public virtual bool Fixed { get { return false; } }
        /// <summary>
        /// This method is not virtual and always returns null.
        /// </summary>
        public IListedDetailedElementType GetElementType() { return null; }
        public virtual int ColumnWidth { get { return 0; } }
        public virtual TextAlignment TextAlign { get { return TextAlignment.Left; } }
    }
}
