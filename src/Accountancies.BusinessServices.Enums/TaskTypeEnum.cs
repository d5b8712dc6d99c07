namespace Accountancies.BusinessServices.Enums
{
    /// <summary>
    /// The kind of work a module is selected for when its version is checked.
    /// </summary>
    public enum TaskTypeEnum
    {
        ModeleniaWutopia = 0
    }
}
