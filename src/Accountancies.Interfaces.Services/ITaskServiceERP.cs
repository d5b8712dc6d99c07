using PrilaDex.Accountancies.ComponentERP.Data;

namespace Accountancies.Interfaces.Services
{
    /// <summary>
    /// Hands tasks to the administration helpers.
    /// </summary>
    public interface ITaskServiceERP
    {
        /// <summary>The id given to the task; negative when the service refuses it.</summary>
        int AddTask(TaskERP task);
    }
}
