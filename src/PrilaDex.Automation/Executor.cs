using System;
using System.Linq;

namespace PrilaDex.Automation
{
    /// <summary>What the automation service needs of an executor whatever its data type.</summary>
    public interface IExecutor
    {
        Guid ID { get; }
        Type DataType { get; }
        /// <summary>Whether tasks of this executor may run at the same time.</summary>
        bool ParalelTaskExecuting { get; }
        string StartInfo { get; }
        string EndInfo { get; }
        /// <summary>Does the job on the data and returns the data handed on to following steps.</summary>
        object DoJob(object data);
        /// <summary>Lets the executor lay out the steps of a task registered with it.</summary>
        void CreateSteps(object task);
    }

    /// <summary>
    /// Base of the automation executors: an executor carries out tasks whose data is of type T.
    /// </summary>
    public abstract class Executor<T> : IExecutor
    {
        protected Executor()
        {
            ParalelTaskExecuting = true;
        }

        /// <summary>The executor's fixed identity, the one tasks are registered under.</summary>
        public abstract Guid ID { get; }

        public bool ParalelTaskExecuting { get; protected set; }

        /// <summary>Message given when a task starts.</summary>
        protected abstract string _StartInfo { get; }

        /// <summary>Message given when a task ends.</summary>
        protected abstract string _EndInfo { get; }

        /// <summary>The job. Failures are thrown; the data returned goes on to the following steps.</summary>
        protected virtual T _DoJob(T data)
        {
            return data;
        }

        /// <summary>Adds the steps of a task; without any, the task runs this executor's job.</summary>
        protected virtual void _CreateSteps(Task<T> task)
        {
        }

        /// <summary>The name of the executor registered for data of type T (the data type's name while none is).</summary>
        protected static string ExecutorName
        {
            get
            {
                IExecutor exe = Service.AutomationService.Executors.FirstOrDefault(e => e.DataType == typeof(T));
                return exe != null ? exe.GetType().Name : typeof(T).Name;
            }
        }

        Type IExecutor.DataType { get { return typeof(T); } }
        string IExecutor.StartInfo { get { return _StartInfo; } }
        string IExecutor.EndInfo { get { return _EndInfo; } }

        object IExecutor.DoJob(object data)
        {
            return _DoJob((T)data);
        }

        void IExecutor.CreateSteps(object task)
        {
            _CreateSteps((Task<T>)task);
        }
    }
}
