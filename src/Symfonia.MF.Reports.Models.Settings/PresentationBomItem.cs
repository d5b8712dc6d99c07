namespace Symfonia.MF.Reports.Models.Settings
{
    /// <summary>How a BOM material is labelled on the terminal (panel setting PresentationBomItem: Code, Name).</summary>
    public enum PresentationBomItem
    {
        All,
        Code,
        Name
    }
}
