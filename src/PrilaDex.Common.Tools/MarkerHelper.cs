namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// The value a marker shows and is stored as: the ".pusty" marker (no marker) is shown as empty text,
    /// as the marker presenter and the tag list draw it; any other marker is shown as it is named.
    /// </summary>
    public static class MarkerHelper
    {
        private const string EmptyMarker = ".pusty";

        public static string GetVisibleValue(string marker)
        {
            return marker == EmptyMarker ? string.Empty : marker;
        }
    }
}
