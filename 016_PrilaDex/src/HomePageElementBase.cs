/*
 * Base for a titled home page section that holds a changeable list of items. The section counts as
 * visible only while at least one of its items is visible.
 */
using System.Collections.Generic;

using System.Windows.Forms;

namespace PrilaDex
{
    public abstract class HomePageElementBase : IHomePageElement
    {
        private string _title;
        private List<IHomePageItem> _list;

        protected HomePageElementBase(string title)
        {
            _title = title;
            _list = new List<IHomePageItem>();
        }


        #region IHomePageElement Members
        public virtual string Title { get { return _title; } }
        /// <summary>
        /// An empty item list makes the section invisible.
        /// </summary>
        public virtual bool Visible { get { foreach (IHomePageItem item in this.Items) if (item.Visible) return true; return false; } }
        public virtual IList<IHomePageItem> Items { get { return _list; } }
        #endregion
    }
}
