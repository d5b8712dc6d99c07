namespace Symfonia.MF.Reports.Models
{
    /// <summary>Marks a class as the view model of a view (a dialog's DataContext).</summary>
    public interface IViewModel
    {
    }
}
