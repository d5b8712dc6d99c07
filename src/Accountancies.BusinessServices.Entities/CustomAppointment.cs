using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Accountancies.BusinessServices.Entities
{
    /// <summary>
    /// A reminder of one user. Every change is announced, so a binding list holding it reports
    /// ItemChanged (and the reminders view model saves it). An Id of zero marks one not stored yet.
    /// </summary>
    public class CustomAppointment : INotifyPropertyChanged
    {
        private int userId;
        private string subject;
        private string description;
        private DateTime start;
        private DateTime end;
        private int? statusId;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }

        public int UserId { get => userId; set => Set(ref userId, value); }

        public string Subject { get => subject; set => Set(ref subject, value); }

        public string Description { get => description; set => Set(ref description, value); }

        public DateTime Start { get => start; set => Set(ref start, value); }

        public DateTime End { get => end; set => Set(ref end, value); }

        public int? StatusId { get => statusId; set => Set(ref statusId, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
