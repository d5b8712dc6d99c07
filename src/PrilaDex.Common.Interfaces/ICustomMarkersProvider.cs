namespace PrilaDex.Common.Interfaces
{
    /// <summary>Gives the pictures that stand for row markers in place of their predefined colours.</summary>
    public interface ICustomMarkersProvider
    {
        /// <summary>The picture of the marker <paramref name="markerName"/>; null when it has none.</summary>
        object GetBitmapSource(string markerName);
    }
}
