using System.Windows.Forms;
using DevExpress.XtraGantt;

namespace PrilaDex.Manufacturing.UI.Schedule
{
    /// <summary>
    /// The schedule window's second chart: a DevExpress gantt control filling the panel. The scheduler maps
    /// its tree and chart fields to the KS.Gantt tasks it shows, and saves and restores its layout per window
    /// layout.
    /// </summary>
    public class dxGantt : UserControl
    {
        public dxGantt()
        {
            ganttControl1 = new GanttControl { Dock = DockStyle.Fill, Name = nameof(ganttControl1) };
            Controls.Add(ganttControl1);
        }

        public GanttControl ganttControl1;
    }
}
