using Accountancies.BusinessServices.Enums;

namespace Accountancies.BusinessServices.DTO
{
    /// <summary>
    /// The module and executable selected for a task.
    /// </summary>
    public class SelectionData
    {
        public string ModuleShortName { get; set; }

        public TaskTypeEnum TaskType { get; set; }

        public string ExecutablePath { get; set; }
    }
}
