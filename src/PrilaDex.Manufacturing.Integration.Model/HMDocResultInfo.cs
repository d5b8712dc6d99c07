using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Integration.Model
{
    /// <summary>
    /// A stock document issued in Handel, as handed to the order scripts: its header (HM.MG id) and
    /// the ids of its lines (HM.MZ).
    /// </summary>
    public class HMDocResultInfo
    {
        public int IdMG { get; set; }

        public List<int> IdsMZ { get; set; } = new List<int>();
    }
}
