namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// Purpose of a JPK file (its header's CelZlozenia): 1 the first submission, 2 a correction.
    /// </summary>
    public enum JpkSubmittingPurpose
    {
        FirstTime = 1,
        Update = 2
    }
}
