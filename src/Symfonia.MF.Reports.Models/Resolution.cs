namespace Symfonia.MF.Reports.Models
{
    /// <summary>The screen resolutions the terminal lays its views out for.</summary>
    public enum Resolution
    {
        _1024x600,
        _800x480
    }
}
