namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// Whether the running program is the licence administration program.
    /// </summary>
    public interface ILicencesAdminApp
    {
        bool IsAdministrationApp { get; }
    }
}
