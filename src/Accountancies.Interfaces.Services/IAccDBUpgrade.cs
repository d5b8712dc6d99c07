namespace Accountancies.Interfaces.Services
{
    /// <summary>
    /// Brings the program's database up to the current model.
    /// </summary>
    public interface IAccDBUpgrade
    {
        void RunMigration();
    }
}
