namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// A contractor's split payment setting, kept as an Int16 extended attribute of the contractor
    /// (ContractorService.SplitPaymentAttrName); without the attribute it is Disabled.
    /// </summary>
    public enum SplitPayment : short
    {
        Disabled = 0,
        Enabled = 1
    }
}

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>A yes/no answer that may also be left out of account (kept as its number).</summary>
    public enum Yn : short
    {
        No = 0,
        Yes = 1,
        Ignore = 2
    }

    /// <summary>How contractors are chosen for a caller: all or the active only, with or without a list to pick from.</summary>
    [System.Flags]
    public enum GetElementsBehaviour
    {
        Default = 0,
        /// <summary>Inactive contractors too.</summary>
        AllElements = 1,
        /// <summary>Leaves out the contractors marked as sub-complainants.</summary>
        VisibleSubskarzyciel = 2,
        /// <summary>Includes the contractors of the register of entities.</summary>
        VisibleRejestrPodmiotow = 4,
        /// <summary>Shows the list for work on many contractors; nothing is returned.</summary>
        AllowBatch = 8,
        /// <summary>Without a list when at most one contractor matches.</summary>
        NoUIRequestMaxOneElement = 16,
        /// <summary>The user picks from a list.</summary>
        AllowSingleSelect = 32,
        /// <summary>The user picks one only.</summary>
        NoMultiSelect = 64
    }
}
