namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// What happened to the records of a data change notification (the callers name some values in
    /// several ways: DELETE, Deleted, Remove ... for Delete).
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
        Reload = 8,
        Integrity = 9,
        Extended = 10,
        Update_Before = 11,
        Update_After = 12,
        Cancel = 13,
        Replace = 14,
        UNKNOWN = Unknown,
        insert = Insert,
        Append = Insert,
        UPDATE = Update,
        update = Update,
        Modify = Update,
        Modified = Update,
        DELETE = Delete,
        delete = Delete,
        Deleted = Delete,
        Remove = Delete,
        Any = All,
    }
}
