namespace PrilaDex.Handel.Interfaces
{
    public interface IModuleLicenceCodeProvider
    {
        /// <summary>
        /// The module code and the licence code are separate values.
        /// </summary>
        string ModuleCode { get; } // Kod modułu handlowego
        string ModuleLicenceCode { get; } // Kod licencji modułu handlowego
    }
}
