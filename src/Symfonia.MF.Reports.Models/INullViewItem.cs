namespace Symfonia.MF.Reports.Models
{
    /// <summary>An item of a terminal list that may stand for no choice (a workstation of no work center ...).</summary>
    public interface INullViewItem
    {
    }
}
