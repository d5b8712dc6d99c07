namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Marks a view that sets its own zoom areas, so the host frame that shows it does not zoom it
    /// as a whole.
    /// </summary>
    public interface ICustomZoomAreas
    {
    }
}
