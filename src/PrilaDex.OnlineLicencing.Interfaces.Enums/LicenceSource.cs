namespace PrilaDex.OnlineLicencing.Interfaces.Enums
{
    /// <summary>
    /// Where licences are read from.
    /// </summary>
    public enum LicenceSource
    {
        Local,
        Online,
    }
}
