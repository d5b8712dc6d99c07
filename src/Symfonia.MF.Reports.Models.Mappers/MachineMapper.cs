/*
 * Builds workstation and work-center models from their rows, and a work center's machines are each
 * mapped with ToMachine into a new collection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Machine;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the machine rows into the terminal's workstations and work centers.</summary>
    public static class MachineMapper
    {
        /// <summary>
        /// The row itself must not be null, but a machine whose work center was not loaded gets a
        /// null MachineCenterName.
        /// </summary>
        public static Machine.Machine ToMachine(this ProductionMachine entity) =>
            new Machine.Machine { ID = entity.ID, Code = entity.Code, Name = entity.Name, MachineCenterName = entity.MachineCenter?.Name };

        /// <summary>
        /// The row and its Machines must be non-null, because Select runs over Machines.
        /// </summary>
        public static MachineCenter ToMachineCenter(this ProductionMachineCenter entity) =>
            new MachineCenter
            {
                ID = entity.ID,
                Code = entity.Code,
                Name = entity.Name,
                Machines = new ObservableCollection<Machine.Machine>(entity.Machines.Select(ToMachine))
            };
    }
}
