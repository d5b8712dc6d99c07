namespace PrilaDex.Common.Metadata.API.Repositories
{
    public enum FkIntegrationType
    {
        None = 0,
        Personal,
        Automatic
    }
}
