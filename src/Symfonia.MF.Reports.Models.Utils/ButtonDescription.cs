namespace Symfonia.MF.Reports.Models.Utils
{
    /// <summary>
    /// A button that a plug-in module adds to the terminal's main view or top bar
    /// (<c>IPmfViewRegistry.AddMainViewButton</c>, <c>ExtraButtonOnTopBar</c>).
    /// </summary>
    public class ButtonDescription
    {
    }
}
