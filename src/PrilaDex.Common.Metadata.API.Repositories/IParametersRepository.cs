namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>The program parameters the common forms read.</summary>
    public interface IParametersRepository
    {
        int MaxContractorShortcutLength();
    }
}
