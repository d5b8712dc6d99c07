using System.ComponentModel;

namespace PrilaDex.OnlineLicencing.ViewLayer.Views
{
    /// <summary>
    /// The warning that the licence move dialog shows and the user's answer (true: move).
    /// </summary>
    public class MoveLicencesViewModel : INotifyPropertyChanged
    {
        private string warningText;

        public event PropertyChangedEventHandler PropertyChanged;

        public string WarningText
        {
            get => warningText;
            set
            {
                warningText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WarningText)));
            }
        }

        public bool? DialogResult { get; set; }
    }
}
