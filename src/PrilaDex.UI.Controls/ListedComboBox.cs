/*
 * A drop-down that holds the elements of one listed element type, fetched by Reload through
 * type.GetElements with the stored filters. The elements themselves are the items, so each is
 * shown by its own text, and with allowEmpty an empty string entry comes first. Reload keeps the
 * chosen element by Identifier, and it also runs each time the list opens when reloadOnDropDown is
 * set. SelectionChanged follows every index change, including those made by Reload, preselection
 * and SelectedElement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Symfonia.Common.Defs;

namespace PrilaDex.UI.Controls
{
    /// <summary>
    /// A drop-down list of the elements of one listed element type (read through the type with the
    /// given filters), shown by their own text. SelectedElement is the chosen element, or null.
    /// </summary>
    public class ListedComboBox : ComboBox
    {
        private IListedDetailedElementType _type;
        private List<IListedDetailedElementFeatureGroupValue> _filters;
        private bool _allowEmpty;
        private bool _reloadOnDropDown;

        public ListedComboBox()
        {
            // DropDownList stops typing, so only listed items can be chosen.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>Raised when the chosen element changes.</summary>
        public event EventHandler SelectionChanged;

        public IListedDetailedElementType ElementType
        {
            get { return _type; }
        }

        public void InitializeByType(IListedDetailedElementType type, bool allowEmpty, bool reloadOnDropDown)
        {
            // Both shorter overloads pass null filters and no preselection.
            InitializeByType(type, null, allowEmpty, reloadOnDropDown, null);
        }

        public void InitializeByType(IListedDetailedElementType type, List<IListedDetailedElementFeatureGroupValue> filters, bool allowEmpty, bool reloadOnDropDown)
        {
            InitializeByType(type, filters, allowEmpty, reloadOnDropDown, null);
        }

        /// <summary>
        /// Reads the elements of the type passing the filters. When preselectFilters are given, the
        /// first listed element that also passes them is chosen.
        /// </summary>
        public void InitializeByType(IListedDetailedElementType type, List<IListedDetailedElementFeatureGroupValue> filters, bool allowEmpty, bool reloadOnDropDown,
            List<IListedDetailedElementFeatureGroupValue> preselectFilters)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            _type = type;
            _filters = filters;
            _allowEmpty = allowEmpty;
            _reloadOnDropDown = reloadOnDropDown;
            // Reload runs first so that preselection picks from the filtered list. On a first call
            // nothing is selected yet.
            Reload();

            if (preselectFilters != null)
            {
                List<IListedDetailedElement> preferred;
                SCTUtility.Verify(type.GetElements(out preferred, preselectFilters));
                if (preferred != null)
                {
                    // The match is by Identifier, and the first one in the order of the filtered
                    // list wins. An element outside the main filters is never chosen here.
                    var first = Elements.FirstOrDefault(e => preferred.Any(p => p.Identifier == e.Identifier));
                    if (first != null)
                        SelectedElement = first;
                }
            }
        }

        /// <summary>The elements listed now (without the empty entry).</summary>
        public IList<IListedDetailedElement> Elements
        {
            // OfType skips the empty string entry.
            get { return Items.OfType<IListedDetailedElement>().ToList(); }
        }

        /// <summary>Reads the elements again, keeping the chosen one when it is still listed.</summary>
        public void Reload()
        {
            if (_type == null)
                return;
            // The Identifier is taken before Items.Clear drops the current selection.
            Guid? selected = SelectedElement != null ? SelectedElement.Identifier : (Guid?)null;
            List<IListedDetailedElement> elements;
            SCTUtility.Verify(_type.GetElements(out elements, _filters));

            BeginUpdate();
            try
            {
                Items.Clear();
                // The empty entry is an empty string at index 0, so SelectedElement reads it as
                // null.
                if (_allowEmpty)
                    Items.Add(string.Empty);
                if (elements != null)
                    foreach (var element in elements)
                        Items.Add(element);
            }
            finally
            {
                EndUpdate();
            }
            // If the old element is gone, PreselectElement returns false and nothing is selected,
            // not even the empty entry.
            if (selected.HasValue)
                PreselectElement(selected.Value);
        }

        public IListedDetailedElement SelectedElement
        {
            get { return SelectedItem as IListedDetailedElement; }
            set
            {
                if (value == null)
                {
                    // Null picks the empty entry when allowEmpty is set and the list has items,
                    // and picks nothing otherwise.
                    SelectedIndex = _allowEmpty && Items.Count > 0 ? 0 : -1;
                    return;
                }
                int index = IndexOfElement(value.Identifier);
                // An element that is not listed is appended and chosen. It stays only until a
                // Reload whose results leave it out.
                if (index < 0)
                {
                    Items.Add(value);
                    index = Items.Count - 1;
                }
                SelectedIndex = index;
            }
        }

        /// <summary>Chooses the listed element with the identifier; false when it is not listed.</summary>
        public bool PreselectElement(Guid identifier)
        {
            int index = IndexOfElement(identifier);
            if (index < 0)
                return false;
            SelectedIndex = index;
            return true;
        }

        private int IndexOfElement(Guid identifier)
        {
            // A linear search that skips the empty entry and returns the first match.
            for (int i = 0; i < Items.Count; i++)
            {
                var element = Items[i] as IListedDetailedElement;
                if (element != null && element.Identifier == identifier)
                    return i;
            }
            return -1;
        }

        protected override void OnDropDown(EventArgs e)
        {
            // Reloading before the base call means DropDown listeners and the opened list see
            // fresh items.
            if (_reloadOnDropDown)
                Reload();
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The base call comes first, so SelectedIndexChanged listeners run before
            // SelectionChanged ones.
            base.OnSelectedIndexChanged(e);
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
