/*
 * User record holding a login name, flags and a type string, plus lists of the departments,
 * inventories and cash registries tied to the user.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Dal.Entities
{
    public class UserInfo
    {
        /// <summary>
        /// Each list starts empty, so a new instance never returns null from its getter; the setter
        /// swaps in a different list object, and null is accepted.
        /// </summary>
        private IList<PrilaDex.Handel.BusinessLayer.Entities.Department> departments = new List<PrilaDex.Handel.BusinessLayer.Entities.Department>();
        public IList<PrilaDex.Handel.BusinessLayer.Entities.Department> Departments { get => this.departments; set => departments = value; }
        private IList<Inventory> inventories = new List<Inventory>();
        public IList<Inventory> Inventories { get => this.inventories; set => inventories = value; }
        private IList<CashRegistry> cashRegistries = new List<CashRegistry>();
        public IList<CashRegistry> CashRegistries { get => this.cashRegistries; set => cashRegistries = value; }
        public int Id { get; set; }
        public string LoginName { get; set; }
        public bool Disabled { get; set; }
        public string UserType { get; set; }
        public bool Hidden { get; set; }
    }
}
