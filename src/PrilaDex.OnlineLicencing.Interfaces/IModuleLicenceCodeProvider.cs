namespace PrilaDex.OnlineLicencing.Interfaces
{
    public interface IModuleLicenceCodeProvider
    {
    }
}
