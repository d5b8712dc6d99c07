// Stand-in for the view services of DevExpress.Mvvm.UI that a view hands to its view model (through
// the view model's ServiceContainer): message box, open/save file dialogs and the UI dispatcher,
// each on the matching WPF facility.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Mvvm.UI
{
    public class MessageBoxService : IMessageBoxService
    {
        public MessageResult ShowMessage(string messageBoxText, string caption, MessageButton button, MessageIcon icon)
        {
            var result = MessageBox.Show(messageBoxText, caption,
                button == MessageButton.OK ? MessageBoxButton.OK : button == MessageButton.OKCancel ? MessageBoxButton.OKCancel
                : button == MessageButton.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.YesNoCancel,
                icon == MessageIcon.Error ? MessageBoxImage.Error : icon == MessageIcon.Question ? MessageBoxImage.Question
                : icon == MessageIcon.Warning ? MessageBoxImage.Warning : icon == MessageIcon.Information ? MessageBoxImage.Information : MessageBoxImage.None);
            switch (result)
            {
                case MessageBoxResult.OK: return MessageResult.OK;
                case MessageBoxResult.Cancel: return MessageResult.Cancel;
                case MessageBoxResult.Yes: return MessageResult.Yes;
                case MessageBoxResult.No: return MessageResult.No;
                default: return MessageResult.None;
            }
        }
    }

    public class OpenFileDialogService : IOpenFileDialogService
    {
        public string Filter { get; set; }
        public int FilterIndex { get; set; } = 1;
        public string Title { get; set; }
        public FileInfo File { get; private set; }

        public bool ShowDialog() => ShowDialog(null);

        public bool ShowDialog(string directoryName)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Filter ?? string.Empty, FilterIndex = FilterIndex, Title = Title ?? string.Empty, InitialDirectory = directoryName ?? string.Empty };
            if (dialog.ShowDialog() != true) return false;
            File = new FileInfo(dialog.FileName);
            return true;
        }
    }

    public class SaveFileDialogService : ISaveFileDialogService
    {
        public string Filter { get; set; }
        public int FilterIndex { get; set; } = 1;
        public string Title { get; set; }
        public string DefaultExt { get; set; }
        public string DefaultFileName { get; set; }
        public FileInfo File { get; private set; }

        public bool ShowDialog() => ShowDialog(null);

        public bool ShowDialog(string directoryName)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = Filter ?? string.Empty, FilterIndex = FilterIndex, Title = Title ?? string.Empty, InitialDirectory = directoryName ?? string.Empty,
                DefaultExt = DefaultExt ?? string.Empty, FileName = DefaultFileName ?? string.Empty };
            if (dialog.ShowDialog() != true) return false;
            File = new FileInfo(dialog.FileName);
            return true;
        }
    }

    /// <summary>Runs actions on the dispatcher of the thread that made the service (the UI thread).</summary>
    public class DispatcherService : IDispatcherService
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public Task BeginInvoke(Action action) => dispatcher.BeginInvoke(action).Task;
    }
}
