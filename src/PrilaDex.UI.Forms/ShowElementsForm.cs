using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.UI.Controls;

namespace PrilaDex.UI.Forms
{
    /// <summary>
    /// A window showing the elements of a type (a documents list ...) with its details, narrowed by the given
    /// filters: a preview filter is shown to the user, user filters may be allowed and edited, a fixed filter
    /// cannot be taken off.
    /// </summary>
    public class ShowElementsForm : FormWithHelpCtrl
    {
        public ShowElementsForm(IListedDetailedElementType elementType, List<IListedDetailedElementFeatureGroupValue> filters, GetDetailedControlHandler details,
            bool previewFilter, bool allowUserFilters, bool allowUserFilterEdit, bool fixedFilter)
        {
            ElementType = elementType;
            PreviewFilter = previewFilter;
            AllowUserFilters = allowUserFilters;
            AllowUserFilterEdit = allowUserFilterEdit;
            FixedFilter = fixedFilter;
            Text = elementType.Name;
            HelpKeyWord = elementType.HelpKeyWordForList;
            ClientSize = new System.Drawing.Size(800, 500);
            Controls.Add(new ListedDetailedView(elementType, filters, details) { Dock = DockStyle.Fill });
        }

        public IListedDetailedElementType ElementType { get; }
        public bool PreviewFilter { get; }
        public bool AllowUserFilters { get; }
        public bool AllowUserFilterEdit { get; }
        public bool FixedFilter { get; }
    }
}
