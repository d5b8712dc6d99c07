namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    /// <summary>
    /// Tells a plain line apart from a set header and from an element belonging to a set.
    /// </summary>
    public enum PositionType
    {
        Default = 0,
        Set = 1,
        ElementOfSet = 2
    }

    /// <summary>
    /// Describes how the elements of a set are present on a line.
    /// </summary>
    public enum SetElementStatus
    {
        Default = 0,
        SetWithoutPositions,
        SetWithSelectedPositions,
        // The statuses the set copy and paste of 001 gives a copied line (kept in memory with the clipboard).
        AllElementsHasEqualQuantity = 3,
        AtLeastOneElementHasEmptyProduct = 4,
        SetIsElement = 5,
        SetIsElementOfSet = 6,
        None = Default
    }
}
