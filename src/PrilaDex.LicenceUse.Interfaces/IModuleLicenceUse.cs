namespace PrilaDex.LicenceUse.Interfaces
{
    public interface IModuleLicenceUse
    {
    }
}
