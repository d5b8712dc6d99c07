using System.Windows.Media;
using DevExpress.Xpf.Scheduler;

namespace Accountancies.BusinessServices.Entities
{
    /// <summary>
    /// A stored reminder status, shown by the scheduler as one of its appointment statuses. The
    /// colour is stored as its text (#AARRGGBB).
    /// </summary>
    public class CustomAppointmentStatus : AppointmentStatus
    {
        public int Id { get; set; }

        public string ColorText
        {
            get { return Color.ToString(); }
            set { Color = string.IsNullOrEmpty(value) ? Colors.Transparent : (Color)ColorConverter.ConvertFromString(value); }
        }
    }
}
