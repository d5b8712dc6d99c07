namespace PrilaDex.Dimensioning.Services
{
    public class DimensioningHMService
    {
    }
}
