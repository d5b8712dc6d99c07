namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// Builds data contexts for tables known only at run time.
    /// </summary>
    public interface IDynamicDataRepository
    {
        /// <summary>The table (data class) that the next context reads.</summary>
        string DataClassName { get; set; }

        /// <summary>Takes the table of the grid description.</summary>
        void Initialize(GridDescriptionDTO gridDescription);

        IDynamicDbBase GetDynamicDb();
    }
}
