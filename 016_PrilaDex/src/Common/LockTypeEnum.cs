namespace PrilaDex.Common
{
    /// <summary>
    /// Lock kinds. The numeric value 2 is part of the contract, so it must not be renumbered.
    /// </summary>
    public enum LockTypeEnum
    {
        Exclusive = 2
    }
}
