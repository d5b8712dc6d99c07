// Stand-in for DevExpress.Xpf.Scheduler, .Scheduler.Reporting and DevExpress.Xpf.Printing: the
// scheduler control (a WPF Control) with its appointment labels and statuses, and the printing
// settings and preview helper that the calendar module calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerControl : Control
    {
    }

    public class AppointmentLabel
    {
        public AppointmentLabel() { }
        public AppointmentLabel(Color color, string displayName) { Color = color; DisplayName = displayName; MenuCaption = displayName; }

        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
    }

    public class AppointmentStatus
    {
        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
    }

    public class AppointmentLabelCollection : Collection<AppointmentLabel>
    {
    }

    public class AppointmentStatusCollection : Collection<AppointmentStatus>
    {
    }
}

namespace DevExpress.Xpf.Scheduler.Reporting
{
    // Members of the scheduler's report printing wait for the WinForms scheduler types (S1).
    internal static class NamespaceAnchor { }
}

namespace DevExpress.Xpf.Printing
{
    internal static class NamespaceAnchor { }
}
