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
        last,
        // Names the documents list (005) uses for the same filters.
        Equals = equal, NotEquals = different, Contains = like, DoesNotContain = notLike, StartsWith = startsWith, EndsWith = endsWith,
        Between = between, GreaterOrEquals = graterOrEqual, LessOrEquals = smallerOrEqual, In = inList, NotIn = notInList, Last = last, LastXDays = last,
        // and the names the users list (005) filters its login by.
        Equal = equal, DiffEqual = different, Greater = grater, GreaterEqual = graterOrEqual, Less = smaller, LessEqual = smallerOrEqual, Like = like
    }
}
