using System.Collections.ObjectModel;
using PrilaDex.Reports.Services.Services.Machines;
using Symfonia.MF.Reports.Models.Machine;

namespace Symfonia.MF.Reports.Interface.IObsoleteRepository
{
    /// <summary>The machine centers and their machines, merged into the items the worker picks from.</summary>
    public interface IMachineCenterRepository
    {
        ObservableCollection<MachineCenter> MachineCenters { get; set; }

        /// <summary>A center for every machine that has none, so that filtering by center covers all machines.</summary>
        ObservableCollection<MergedMachines> GetMachinesWithoutMachineCenter();

        ObservableCollection<MachineCenter> GetMachineCenters();

        ObservableCollection<MergedMachines> MergedMachinesCollection { get; set; }

        /// <summary>The merged item the worker has currently selected.</summary>
        MergedMachines SelectedMergedMachines { get; set; }
    }
}
