/*
 * Default settings for a date feature column: not searchable but sortable, filterable and visible,
 * not fixed, left aligned, column width 0, and no element type.
 */
namespace PrilaDex
{
    public abstract class SimpleDateFeature
    {
        public virtual ListedDetailedElementFeatureType FeatureType { get { return ListedDetailedElementFeatureType.date; } }
        public virtual bool Searchable { get { return false; } }
        public virtual bool Sortable { get { return true; } }
        public virtual bool Filterable { get { return true; } }
        public virtual bool Visible { get { return true; } }
        public virtual bool Fixed { get { return false; } }
        /// <summary>
        /// This method is not virtual, so subclasses cannot override it, and it always returns
        /// null.
        /// </summary>
        public IListedDetailedElementType GetElementType() { return null; }
        public virtual int ColumnWidth { get { return 0; } }
        public virtual TextAlignment TextAlign { get { return TextAlignment.Left; } }
    }
}
