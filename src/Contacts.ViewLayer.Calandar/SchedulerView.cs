using System.Windows.Controls;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The calendar's scheduler view (its toolbar commands are the ICommandPlugin<SchedulerView> registrations).
    /// </summary>
    public class SchedulerView : UserControl
    {
    }
}
