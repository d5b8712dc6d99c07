namespace PrilaDex
{
    /// <summary>
    /// What the user chose to sign.
    /// </summary>
    public enum SigningSelection
    {
        Data,
        Visualisation,
        VisualisationOrData,
        NotChoosed
    }
}
