using System.Diagnostics;
using Accountancies.BusinessServices.Enums;

namespace Accountancies.BusinessServices.DTO
{
    /// <summary>
    /// What a version check is given: the module, the task it is selected for and the version of
    /// its executable (null when the file does not exist).
    /// </summary>
    public class CompatibilityData
    {
        public string ModuleShortName { get; set; }

        public TaskTypeEnum TaskType { get; set; }

        public FileVersionInfo FileVersionInfo { get; set; }
    }
}
