namespace Accountancies.Interfaces.ApplicationModules
{
    /// <summary>
    /// One executable found for a module.
    /// </summary>
    public class ExecutablesScannerOutputItem
    {
        public string ShortName { get; set; }

        public string ExePath { get; set; }
    }
}
