namespace PrilaDex.Manufacturing.Core.Enums
{
    using PrilaDex.Common.Enums;

    /// <summary>
    /// How an item's numbers are given (item card, "Numeracja"): by hand, or generated from the item's
    /// numbering template (SequencePattern).
    /// </summary>
    public enum NumerationType
    {
        [EnumDescription("Ręczna")]
        Manual = 0,

        [EnumDescription("Według szablonu")]
        Automatic = 1,
    }
}
