namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    public interface IMoveLicencesUIService
    {
    }
}
