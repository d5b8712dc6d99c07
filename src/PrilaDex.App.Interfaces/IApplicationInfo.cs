namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// What the running program is: its module code ("ADM", "KIP" ...), product name and product line.
    /// </summary>
    public interface IApplicationInfo
    {
        string ModuleCode { get; }

        string ProductName { get; }

        string ProductNameWithLine { get; }

        ProductLineType ProductLine { get; }
    }
}
