namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// Where a task stands: created by the program, or finished by the helper well or with an error.
    /// </summary>
    public enum TaskStatusEnum
    {
        Creating,
        Completed,
        Error
    }
}
