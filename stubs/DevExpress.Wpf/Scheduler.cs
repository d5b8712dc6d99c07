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
    using DevExpress.XtraReports.UI;

    /// <summary>Feeds a scheduler report with the appointments of a scheduler control over a time interval.</summary>
    public class DXSchedulerControlPrintAdapter
    {
        public SchedulerControl SchedulerControl { get; set; }
        // Typed loosely until the WinForms scheduler stand-in declares TimeInterval and FirstDayOfWeek.
        public object TimeInterval { get; set; }
        public object FirstDayOfWeek { get; set; }
    }

    public class SchedulerPrintingSettings
    {
        public XtraReport ReportInstance { get; set; }
        public DXSchedulerControlPrintAdapter SchedulerPrintAdapter { get; set; }
    }

    /// <summary>Builds the document of the settings' report.</summary>
    public class SchedulerReportConfigurator
    {
        public void Configure(SchedulerPrintingSettings settings) => settings.ReportInstance.CreateDocument();
    }
}

