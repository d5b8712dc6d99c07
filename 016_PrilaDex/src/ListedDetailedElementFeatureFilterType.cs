namespace PrilaDex
{
    /// <summary>
    /// Comparison operators a list filter can apply to a feature.
    /// </summary>
    public enum ListedDetailedElementFeatureFilterType
    {
        none,
        equal, // ==
        grater, // >
        graterOrEqual, // >=
        smaller,// <
        smallerOrEqual,// <=
        different, // !=
        like, // contains
        notLike, 
        startsWith,
        endsWith,
        between,
        inList,
        notInList,
        last
    }
}
