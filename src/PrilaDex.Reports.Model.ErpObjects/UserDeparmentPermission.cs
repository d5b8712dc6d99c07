using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Reports.Model.ErpObjects
{
    /// <summary>A user's right to a department (HM.UserRightsToDepartments), written beside its HM.ZZ row.</summary>
    [Table("UserRightsToDepartments", Schema = "HM")]
    public class UserDeparmentPermission
    {
        [Key, Column(Order = 0), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int UserId { get; set; }

        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int DepartmentId { get; set; }
    }
}
