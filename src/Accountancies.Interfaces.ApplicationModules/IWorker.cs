using Accountancies.BusinessServices.Enums;

namespace Accountancies.Interfaces.ApplicationModules
{
    /// <summary>
    /// Description of one detectable module: its key, codes, product line and executable name.
    /// </summary>
    public interface IWorker
    {
        string Key { get; }

        string AppCode { get; set; }

        string ShortName { get; set; }

        ModuleProductLineEnum ProductLine { get; set; }

        string FullName { get; set; }

        string ExeFileName { get; set; }

        void Normalize();
    }
}
