using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Reports.Model.ErpObjects
{
    /// <summary>A user's right to a warehouse (HM.UserRightsToWarehouses), written beside its HM.ZZ row.</summary>
    [Table("UserRightsToWarehouses", Schema = "HM")]
    public class UserInvnetoryPermission
    {
        [Key, Column(Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int UserId { get; set; }

        [Key, Column("WarehouseId", Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int InventoryId { get; set; }
    }
}
