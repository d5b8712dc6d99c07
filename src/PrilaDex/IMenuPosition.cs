namespace PrilaDex
{
    /// <summary>
    /// Text and look of a menu button (see MenuPosition).
    /// </summary>
    public interface IMenuPosition : IImageAndTitle
    {
    }
}
