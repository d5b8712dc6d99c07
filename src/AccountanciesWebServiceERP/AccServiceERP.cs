using System;
using System.Collections.Generic;
using Accountancies.Interfaces.Services;
using PrilaDex.Accountancies.ComponentERP.Data;

namespace AccountanciesWebServiceERP
{
    /// <summary>
    /// The task service between the program and its administration helpers. The program adds
    /// tasks that carry its secret (<see cref="ApiSecret"/>, also given to each helper on its
    /// command line); a task's result is announced to the program through
    /// <see cref="CompletedTaskEventHandler"/>.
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
    }
}
