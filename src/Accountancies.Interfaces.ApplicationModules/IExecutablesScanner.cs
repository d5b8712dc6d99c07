using System.Collections.Generic;

namespace Accountancies.Interfaces.ApplicationModules
{
    /// <summary>
    /// Finds the executables of modules from one kind of source (registry, shortcuts).
    /// </summary>
    public interface IExecutablesScanner<TInput>
    {
        IEnumerable<ExecutablesScannerOutputItem> Scan(TInput input);
    }
}
