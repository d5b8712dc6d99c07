using System;
using System.Collections.Generic;
using System.Linq;
using Accountancies.Interfaces.Services;
using PrilaDex.Accountancies.ComponentERP.Data;

namespace AccountanciesWebServiceERP
{
    /// <summary>
    /// The task service between the program and its administration helpers. The program adds
    /// tasks that carry its secret (<see cref="ApiSecret"/>, also given to each helper on its
    /// command line); a helper takes the next task of its run and sends back the result, which is
    /// announced to the program through <see cref="CompletedTaskEventHandler"/>.
    /// </summary>
    public class AccServiceERP : ITaskServiceERP
    {
        private static readonly List<TaskERP> Tasks = new List<TaskERP>();
        private static int lastId;

        /// <summary>The secret of this run of the program.</summary>
        public static Guid ApiSecret { get; } = Guid.NewGuid();

        public static event EventHandler<Tuple<TaskERP, SetCompletedTaskRequest>> CompletedTaskEventHandler;

        /// <summary>Refuses (-1) a task that does not carry this run's secret.</summary>
        public int AddTask(TaskERP task)
        {
            if (task == null || task.AccId != ApiSecret)
            {
                return -1;
            }

            lock (Tasks)
            {
                task.Id = ++lastId;
                Tasks.Add(task);
                return task.Id;
            }
        }

        /// <summary>The oldest task not yet done for the helper run; null when there is none.</summary>
        public TaskERP GetTask(Guid accId, Guid moduleId)
        {
            if (accId != ApiSecret)
            {
                return null;
            }

            lock (Tasks)
            {
                return Tasks.FirstOrDefault(t => t.ModuleId == moduleId && t.Status == TaskStatusEnum.Creating);
            }
        }

        /// <summary>Records how the task ended and its output, and tells the program.</summary>
        public void SetCompletedTask(Guid accId, SetCompletedTaskRequest request)
        {
            if (accId != ApiSecret || request == null)
            {
                return;
            }

            TaskERP task;
            lock (Tasks)
            {
                task = Tasks.FirstOrDefault(t => t.Id == request.TaskId);
                if (task == null)
                {
                    return;
                }

                Tasks.Remove(task);
            }

            task.Status = request.Status?.Value ?? TaskStatusEnum.Completed;
            task.ResultData = request.Data?.CompressData ?? string.Empty;
            CompletedTaskEventHandler?.Invoke(null, Tuple.Create(task, request));
        }
    }
}
