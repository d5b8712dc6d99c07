namespace PrilaDex.OnlineLicencing.Interfaces
{
    public interface ILicencingManager
    {
    }
}
