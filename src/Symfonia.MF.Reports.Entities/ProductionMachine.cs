/*
 * Plain mapping classes that read the machine and machine-center tables in schema MF, with no
 * change tracking or validation of their own. A machine points to its center through
 * MachineCenterID, and the center lists its machines through the inverse navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    [Table("ProductionMachine", Schema = "MF")]
    public class ProductionMachine
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nullable, so a machine with no center has a null ID and a null MachineCenter navigation.
        /// </summary>
        public int? MachineCenterID { get; set; }

        [ForeignKey(nameof(MachineCenterID))]
        public ProductionMachineCenter MachineCenter { get; set; }
    }

    [Table("ProductionMachineCenter", Schema = "MF")]
    public class ProductionMachineCenter
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        [InverseProperty(nameof(ProductionMachine.MachineCenter))]
        public ICollection<ProductionMachine> Machines { get; set; } = new List<ProductionMachine>();
    }
}
