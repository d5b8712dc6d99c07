namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// What the e-PUAP gate does with a report sent through it: nothing yet, the send of the
    /// authorising document (epuap), or the send after the office has the metadata (WyslanyUrzMat).
    /// </summary>
    public enum JpkEpuapAction
    {
        Empty,
        epuap,
        WyslanyUrzMat
    }
}
