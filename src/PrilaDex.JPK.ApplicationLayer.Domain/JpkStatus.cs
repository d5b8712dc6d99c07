namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    public enum JpkStatus
    {
        SentPreviously,
    }
}
