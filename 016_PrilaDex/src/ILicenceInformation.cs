/*
 * Read-only licence details for one module, all given as strings except the LicenceHardKey flag.
 */
namespace PrilaDex
{
    public interface ILicenceInformation
    {
        string ModuleName { get; }
        string Licence { get; }
        string LicenceNumber { get; }
        string LicenceDataCode { get; }
        string LicenceDescription { get; }
        string LicenceModuleLimits { get; }
        string LicenceComponents { get; }
        bool LicenceHardKey { get; }
    }
}
