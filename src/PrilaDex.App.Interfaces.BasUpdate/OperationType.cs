namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// What happened to the records of a data change notification.
    /// </summary>
    public enum OperationType
    {
        Unknown = -1,
        Insert = 0,
        Update = 1,
        Delete = 2,
        Save = 3,
        Refresh = 4,
        ManyChanged = 5,
        All = 6,
        Add = 7,
    }
}
