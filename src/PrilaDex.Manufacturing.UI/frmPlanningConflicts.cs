using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// The list of a plan's schedule conflicts (the allocations of other orders and plans that overlap the
    /// plan's, ProductionPlan.ScheduleConflicts), opened beside the plan while the user decides whether to go on.
    /// </summary>
    public class frmPlanningConflicts : UIBaseTemplate
    {
        readonly GridControl grid = new GridControl { Dock = DockStyle.Fill };

        public frmPlanningConflicts(XPDataView conflicts, string caption)
        {
            Text = caption;
            var view = new GridView(grid);
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            grid.DataSource = conflicts;
            Controls.Add(grid);
        }
    }
}
