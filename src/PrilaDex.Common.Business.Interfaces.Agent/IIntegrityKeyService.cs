namespace PrilaDex.Common.Business.Interfaces.Agent
{
    /// <summary>
    /// Holds the integrity key of the company database: the company's archive id that binds the
    /// database to its cloud configuration; null when the company is disconnected.
    /// </summary>
    public interface IIntegrityKeyService
    {
        string IntegrityKey { get; set; }
    }
}
