using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Models.Operation;
using PrilaDex.Reports.Services.Services.Machines;
using Symfonia.MF.Reports.Models.Machine;

namespace PrilaDex.Reports.Services.Interfaces.Machines
{
    /// <summary>
    /// Keeps machine centers together with machines merged into shared items.
    /// </summary>
    public interface IMachineCenterRepository
    {
        ObservableCollection<MachineCenter> MachineCenters { get; set; }

        /// <summary>
        /// Dla maszyn, które nie mają centrum pracy tworzy odpowiadające im centrum pracy. Dzięki temu łatwiej jest robić filtrowanie.
        /// </summary>
        ObservableCollection<MergedMachines> GetMachinesWithoutMachineCenter();

        ObservableCollection<MachineCenter> GetMachineCenters();
        ObservableCollection<MergedMachines> MergedMachinesCollection { get; set; }
        /// <summary>
        /// The merged item the user has currently selected.
        /// </summary>
        MergedMachines SelectedMergedMachines { get; set; }
    }
}
