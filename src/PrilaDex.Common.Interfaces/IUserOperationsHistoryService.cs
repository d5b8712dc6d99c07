namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Writes the history of the users' operations: who did what on which object, in which module
    /// and year.
    /// </summary>
    public interface IUserOperationsHistoryService
    {
        void AddNewRecord(string login, string area, string operation, string documentSymbol, string documentNumber,
            string contractorShortcut, string contractorName, string objectName, string description, string moduleCode,
            int objectId, string year, string computerName, object details);
    }
}
