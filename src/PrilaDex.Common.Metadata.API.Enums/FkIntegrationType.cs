namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>Which accounting program the trade module hands its documents to.</summary>
    public enum FkIntegrationType
    {
        eDokumenty,
        Personal,
        SymfoniaFKw2013,
        Optima
    }
}
