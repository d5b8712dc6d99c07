using System.Windows.Forms;
using KS.Gantt;

namespace PrilaDex.Manufacturing.UI
{
    public partial class UIScheduler
    {
        /// <summary>The options the DevExpress gantt's layout is saved and restored with (the whole layout).</summary>
        private readonly DevExpress.Utils.OptionsLayoutBase opts = new DevExpress.Utils.OptionsLayoutBase();

        /// <summary>
        /// The schedule's controls: the KS gantt fills the window's panel (the DevExpress gantt is added
        /// beside it, hidden, when the schedule loads); the saved layout files are named after dxucGantt.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ucGantt1 = new ucGantt { Name = "ucGantt1", Dock = DockStyle.Fill };
            dxucGantt.Name = "dxucGantt";
            UserPanel.Controls.Add(ucGantt1);
            Name = "UIScheduler";
            Text = "Harmonogram";
        }
    }
}
