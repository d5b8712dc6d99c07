namespace PrilaDex
{
    /// <summary>
    /// An element whose feature values also come with display data.
    /// </summary>
    public interface IListedDetailedElementDetails : IListedDetailedElement
    {
        /// <summary>
        /// Zwraca wartość cechy połączoną z jej odpowiednikiem na liście.
        /// </summary>
        /// <param name="featureId"></param>
        /// <returns></returns>
        IDisplayFeatureValue GetDisplayFeatureValue(System.Guid featureId);
    }
}
