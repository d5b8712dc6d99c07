using System.Windows;
using System.Windows.Controls;
using Contacts.Interfaces.ViewsInterfaces;
using DevExpress.Xpf.Scheduler;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The calendar of the Contact Manager (navigation "Kalendarz", the status-bar calendar): its scheduler control.
    /// </summary>
    public class CalendarCardIndexView : UserControl, IGlobalCalendar
    {
        public CalendarCardIndexView()
        {
            Content = Control;
        }

        public bool IsSingleton { get; set; }

        public SchedulerControl Control { get; } = new SchedulerControl();

        public void SetIvisible()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
