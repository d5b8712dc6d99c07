namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    public class JpkSubmittingPurpose
    {
    }
}
