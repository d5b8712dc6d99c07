namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Kind of a declaration attached to another (CIT/EZ, ORD-ZU).</summary>
    public enum DeclarationType
    {
        CIT_EZ,
        ORDZU
    }
}
