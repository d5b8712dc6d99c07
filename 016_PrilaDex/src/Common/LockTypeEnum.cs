namespace PrilaDex.Common
{
    /// <summary>
    /// Lock kinds. The numeric value 2 is part of the contract, so it must not be renumbered.
    /// </summary>
    public enum LockTypeEnum
    {
        Exclusive = 2,
        // Taken while a record is being edited (005's documents delete checks it is not held).
        Update = 3,
        // Taken while a record is being deleted (004's contractor delete).
        Delete = 4
    }
}
