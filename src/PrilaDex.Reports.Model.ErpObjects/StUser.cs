/*
 * Maps the users table for Entity Framework, keyed by an id that is set in code rather than by the
 * database.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Reports.Model.ErpObjects
{
    /// <summary>A user of the programs (SSCommon.STUsers).</summary>
    [Table("STUsers", Schema = "SSCommon")]
    public class StUser
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None, any inserted user must carry its Id already.
        /// </summary>
        [Key, Column("Id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string LoginName { get; set; }
    }
}
