/*
 * Sort setting that names the feature to sort by and whether the order is descending. Ascending is
 * the default.
 */
namespace PrilaDex
{
    public class ListedDetailedSorter: IListedDetailedSorter
    {
        private IListedDetailedElementFeature _feat;
        private bool _desc;

        public ListedDetailedSorter(IListedDetailedElementFeature parentFeature, bool descending)
        {
            _feat = parentFeature;
            _desc = descending;
        }
        public ListedDetailedSorter(IListedDetailedElementFeature parentFeature) : this(parentFeature, false) { }
        /// <summary>
        /// The parameterless form leaves ParentFeature null, so no feature is named.
        /// </summary>
        public ListedDetailedSorter() : this(null, false) { }
        #region IListedDetailedSorter Members
        public IListedDetailedElementFeature ParentFeature { get { return _feat; } }
        public bool Descending { get { return _desc; } }
        #endregion
    }
}
