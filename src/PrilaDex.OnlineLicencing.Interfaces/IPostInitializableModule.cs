namespace PrilaDex.OnlineLicencing.Interfaces
{
    public interface IPostInitializableModule
    {
    }
}
