namespace Symfonia.Common.Subjects.Contractors
{
    /// <summary>
    /// A contractor's split payment (MPP) mark, kept as a 16-bit number in the contractor's extended attribute
    /// "splitPayment" (004 CEdsContractor reads and writes it); an absent mark reads as Disabled.
    /// </summary>
    public enum SplitPayment : short
    {
        Disabled = 0
    }
}
