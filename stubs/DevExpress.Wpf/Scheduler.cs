// Stand-in for DevExpress.Xpf.Scheduler, .Scheduler.Reporting and DevExpress.Xpf.Printing: the
// scheduler control (a WPF Control) with its appointment labels and statuses, and the printing
// settings and preview helper that the calendar module calls; the scheduler's commands are routed
// commands that the view hosting the control handles.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerControl : Control
    {
        /// <summary>The time span of the selected cells (today until a selection is made).</summary>
        public TimeInterval SelectedInterval { get; set; } = new TimeInterval(DateTime.Today, DateTime.Today.AddDays(1));

        /// <summary>The appointments the control shows.</summary>
        public SchedulerStorage Storage { get; } = new SchedulerStorage();

        /// <summary>Raised when the edit form of an appointment is asked for; the hosting view shows it.</summary>
        public event EventHandler<Appointment> EditAppointmentFormShowing;

        public void ShowEditAppointmentForm(Appointment appointment)
        {
            EditAppointmentFormShowing?.Invoke(this, appointment);
        }
    }

    /// <summary>The storage of a scheduler: its appointments.</summary>
    public class SchedulerStorage
    {
        public AppointmentStorage AppointmentStorage { get; } = new AppointmentStorage();
    }

    /// <summary>The appointments of a scheduler storage; a created appointment is added when it is saved (Add).</summary>
    public class AppointmentStorage
    {
        public ObservableCollection<Appointment> Items { get; } = new ObservableCollection<Appointment>();

        public Appointment CreateAppointment(AppointmentType type) => new Appointment(type);

        public void Add(Appointment appointment) => Items.Add(appointment);
    }

    /// <summary>The scheduler's toolbar commands, run with the scheduler control as their parameter.</summary>
    public static class SchedulerUICommand
    {
        public static ICommand NewAppointment { get; } = Create(nameof(NewAppointment));
        public static ICommand SwitchToDayView { get; } = Create(nameof(SwitchToDayView));
        public static ICommand SwitchToWorkWeekView { get; } = Create(nameof(SwitchToWorkWeekView));
        public static ICommand SwitchToFullWeekView { get; } = Create(nameof(SwitchToFullWeekView));
        public static ICommand SwitchToMonthView { get; } = Create(nameof(SwitchToMonthView));
        public static ICommand SwitchToGroupByNone { get; } = Create(nameof(SwitchToGroupByNone));
        public static ICommand SwitchToGroupByResource { get; } = Create(nameof(SwitchToGroupByResource));

        private static RoutedUICommand Create(string name) => new RoutedUICommand(name, name, typeof(SchedulerControl));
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
        public DevExpress.XtraScheduler.TimeInterval TimeInterval { get; set; }
        public DevExpress.XtraScheduler.FirstDayOfWeek FirstDayOfWeek { get; set; }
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

