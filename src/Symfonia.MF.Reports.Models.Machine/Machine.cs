using System.Collections.ObjectModel;

namespace Symfonia.MF.Reports.Models.Machine
{
    /// <summary>A workstation on which the jobs of an operation are done.</summary>
    public class Machine
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>The name of the work center the workstation belongs to.</summary>
        public string MachineCenterName { get; set; }
    }

    /// <summary>A group of workstations (a work center).</summary>
    public class MachineCenter
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public ObservableCollection<Machine> Machines { get; set; } = new ObservableCollection<Machine>();
    }
}
