namespace Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotToV3
{
    /// <summary>The status of the seller as taxpayer (liquidation, restructuring, bankruptcy, inheritance).</summary>
    public class TStatusPodatnikaV3
    {
        public bool WLikwidcji { get; set; }
        public bool WPostepowaniuRestr { get; set; }
        public bool WUpdalosci { get; set; }
        public bool WSpadku { get; set; }
    }
}
