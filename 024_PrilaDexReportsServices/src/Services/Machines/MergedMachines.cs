/*
 * Pairs a machine with its machine center as one view item. Its operation state and display brush
 * raise change notifications, so bound views update when either is reassigned; MachineCenter and
 * Machine themselves do not notify.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Models.Machine;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Operation;
using System.Windows.Media;

namespace PrilaDex.Reports.Services.Services.Machines
{
    public class MergedMachines : NotifyPropertyChanged, INullViewItem
    {
        private OperationState? _operationState;
        private SolidColorBrush _brush;

        public MachineCenter MachineCenter { get; set; }

        public Machine Machine { get; set; }

        public OperationState? OperationState
        {
            get => _operationState;
            set
            {
                _operationState = value;
                OnPropertyChanged(nameof(OperationState));
            }
        }

        public SolidColorBrush Brush
        {
            get => _brush;
            set
            {
                _brush = value;
                OnPropertyChanged(nameof(Brush));
            }
        }
    }
}
