/*
 * Holds basic report metadata: id, active and modified flags, catalog and IdComp links, last
 * modification time, shortcut and version text.
 */
using PrilaDex.Common.Interfaces.Serializable;

namespace PrilaDex.Handel.Interfaces.DTO.Reports
{

    public class AmBasicReport
    {

       public int Id { get; set; }
       public bool IsActive { get; set; }
       public bool IsModified { get; set; }
       public int? Catalog { get; set; }
       public int? IdComp { get; set; }
       public System.DateTime? Modified { get; set; }
       public string Shortcut { get; set; }
       public string Version { get; set; }
    }
}
