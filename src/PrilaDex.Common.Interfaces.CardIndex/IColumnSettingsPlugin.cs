namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Prepares the grid columns whose cell template bears its registered name.
    /// </summary>
    public interface IColumnSettingsPlugin
    {
        string RegisteredName { get; }

        /// <summary>Sets the column up; true when the column was prepared.</summary>
        bool PreapereColumn(object column);
    }

    public interface IColumnSettingsPlugin<T> : IColumnSettingsPlugin
    {
    }
}
