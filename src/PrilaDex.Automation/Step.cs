using System;
using System.Collections.Generic;

namespace PrilaDex.Automation
{
    /// <summary>When a following step runs, judged by how the step before it ended.</summary>
    public enum StepKind
    {
        /// <summary>Only after the step before it ended without error.</summary>
        OnDone,
        /// <summary>Only after the step before it failed.</summary>
        OnError,
        /// <summary>After the step before it, however it ended.</summary>
        Always
    }

    /// <summary>
    /// One step of a task: the job of one executor for one task type, with the steps that follow it.
    /// The data returned by a step's job is handed on to the steps that follow it.
    /// </summary>
    public class Step
    {
        private readonly List<KeyValuePair<Step, StepKind>> _next = new List<KeyValuePair<Step, StepKind>>();

        public Step(Guid typeId, Guid executorId)
        {
            TypeID = typeId;
            ExecutorID = executorId;
        }

        public Guid TypeID { get; private set; }
        public Guid ExecutorID { get; private set; }

        /// <summary>The steps that follow this one, each with the condition on which it runs.</summary>
        public IEnumerable<KeyValuePair<Step, StepKind>> NextSteps { get { return _next; } }

        public void AddStep(Step step, StepKind kind)
        {
            if (step == null) throw new ArgumentNullException("step");
            _next.Add(new KeyValuePair<Step, StepKind>(step, kind));
        }
    }

    /// <summary>Task state, as it passes through the automation service.</summary>
    public enum TaskState
    {
        Waiting,
        Running,
        Done,
        Error
    }

    /// <summary>A registered task whatever its data type, as the automation lists show it.</summary>
    public interface ITask
    {
        Guid ID { get; }
        Guid TypeID { get; }
        TaskState State { get; }
        DateTime Registered { get; }
        List<string> Log { get; }
        /// <summary>What the task works on (its data as text).</summary>
        string Description { get; }
    }

    /// <summary>
    /// A registered task: its data and the steps that carry it out. Without steps of its own the task
    /// is carried out by the executor it was registered with.
    /// </summary>
    public class Task<T> : ITask
    {
        private readonly List<Step> _steps = new List<Step>();

        public Task(Guid typeId, Guid executorId, T data)
        {
            ID = Guid.NewGuid();
            TypeID = typeId;
            ExecutorID = executorId;
            Data = data;
            State = TaskState.Waiting;
            Registered = DateTime.Now;
        }

        public Guid ID { get; private set; }
        public Guid TypeID { get; private set; }
        public Guid ExecutorID { get; private set; }
        public T Data { get; internal set; }
        public TaskState State { get; internal set; }
        public DateTime Registered { get; private set; }
        /// <summary>Messages given by the executors while the task ran (start/end info and errors).</summary>
        public List<string> Log { get; } = new List<string>();

        public IEnumerable<Step> Steps { get { return _steps; } }

        public string Description { get { return Data == null ? string.Empty : Data.ToString(); } }

        public void AddStep(Step step)
        {
            if (step == null) throw new ArgumentNullException("step");
            _steps.Add(step);
        }
    }
}
