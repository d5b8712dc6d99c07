namespace PrilaDex.Administration.Interfaces
{
    /// <summary>What the server page of the company wizard is used for.</summary>
    public enum ServerDataType
    {
        /// <summary>A company is added to existing databases on a server.</summary>
        Add,

        /// <summary>A company's server data are edited.</summary>
        Edit,

        /// <summary>A demo company is created.</summary>
        Demo,

        /// <summary>A company is uninstalled from its server.</summary>
        Unistall,

        /// <summary>New databases are created for a new company.</summary>
        New,

        /// <summary>Existing databases are connected as a new company.</summary>
        Restore,

        /// <summary>A new company is created from a backup.</summary>
        CreateNewWithBackup
    }
}
