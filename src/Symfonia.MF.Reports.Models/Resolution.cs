namespace Symfonia.MF.Reports.Models
{
    /// <summary>The screen resolutions the terminal lays its views out for (the older screens name
    /// them WXGA, 1280x800, and XGA, 1024x768).</summary>
    public enum Resolution
    {
        _1024x600,
        _800x480,
        WXGA,
        XGA
    }
}
