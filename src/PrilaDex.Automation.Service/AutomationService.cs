/*
 * Holds the registries of task types and executors, and which executors may serve which type, all
 * guarded by one lock; it also runs the registered tasks. RegisterType and RegisterExecutor must
 * come before AddExeToType, and that must come before RegisterTask for the same pair. A registered
 * task gets its steps from its executor, is stored, is announced through TaskChanged and is then
 * run on a thread-pool thread. There each step tree is walked recursively, and the task ends Done
 * only if every step that ran succeeded. TaskChanged is raised on whatever thread changed the
 * task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Symfonia.Common.Defs;

namespace PrilaDex.Automation.Service
{
    /// <summary>
    /// The automation service: keeps the task types and executors registered by the modules, which
    /// executors serve which type, and carries out the tasks registered with them in the background,
    /// step after step.
    /// </summary>
    public static class AutomationService
    {
        /// <summary>
        /// Guards every dictionary and the task list below; executor jobs themselves run outside
        /// it.
        /// </summary>
        private static readonly object _sync = new object();
        private static readonly Dictionary<Guid, IType> _types = new Dictionary<Guid, IType>();
        private static readonly Dictionary<Guid, IExecutor> _executors = new Dictionary<Guid, IExecutor>();
        /// <summary>
        /// Maps a type ID to the IDs of the executors allowed to serve it; RegisterType creates the
        /// entry, and AddExeToType relies on it.
        /// </summary>
        private static readonly Dictionary<Guid, HashSet<Guid>> _typeExecutors = new Dictionary<Guid, HashSet<Guid>>();
        /// <summary>
        /// One lock object per executor, used to run one job at a time for executors that do not
        /// allow parallel tasks; it survives re-registration of the same ID.
        /// </summary>
        private static readonly Dictionary<Guid, object> _executorLocks = new Dictionary<Guid, object>();
        private static readonly List<ITask> _tasks = new List<ITask>();

        /// <summary>A task was registered or its state changed.</summary>
        public static event EventHandler<TaskChangedEventArgs> TaskChanged;

        /// <summary>The tasks registered in this run, of the type (all types when null), oldest first.</summary>
        public static List<ITask> GetTasks(Guid? typeId)
        {
            // Returns a copy, so callers can enumerate it while other threads add tasks.
            lock (_sync) return _tasks.Where(t => typeId == null || t.TypeID == typeId.Value).ToList();
        }

        internal static IEnumerable<IExecutor> Executors
        {
            get { lock (_sync) return _executors.Values.ToList(); }
        }

        public static IResult RegisterType(IType type)
        {
            CResult result = new CResult("AutomationService.RegisterType");
            if (type == null) { result.Add(new ArgumentNullException("type")); return result; }
            lock (_sync)
            {
                // Registering the same ID again replaces the type but keeps the executors already
                // added to it.
                _types[type.ID] = type;
                if (!_typeExecutors.ContainsKey(type.ID)) _typeExecutors[type.ID] = new HashSet<Guid>();
            }
            return result;
        }

        public static IResult RegisterExecutor(IExecutor executor)
        {
            CResult result = new CResult("AutomationService.RegisterExecutor");
            if (executor == null) { result.Add(new ArgumentNullException("executor")); return result; }
            lock (_sync)
            {
                _executors[executor.ID] = executor;
                if (!_executorLocks.ContainsKey(executor.ID)) _executorLocks[executor.ID] = new object();
            }
            return result;
        }

        /// <summary>Lets the executor carry out tasks of the type; both must be registered first.</summary>
        public static IResult AddExeToType(Guid executorId, Guid typeId)
        {
            CResult result = new CResult("AutomationService.AddExeToType");
            lock (_sync)
            {
                if (!_executors.ContainsKey(executorId)) { result.Add(new Exception("Nie zarejestrowano wykonawcy " + executorId + ".")); return result; }
                if (!_types.ContainsKey(typeId)) { result.Add(new Exception("Nie zarejestrowano typu zadania " + typeId + ".")); return result; }
                // Adding the same executor twice has no further effect, because the set keeps a
                // single entry.
                _typeExecutors[typeId].Add(executorId);
            }
            return result;
        }

        /// <summary>The registered task types.</summary>
        public static IResult GetTaskTypes(ref List<IType> types)
        {
            CResult result = new CResult("AutomationService.GetTaskTypes");
            // The types are appended to the list passed in, so a list that is already filled gains
            // duplicates; null is replaced by a new list.
            if (types == null) types = new List<IType>();
            lock (_sync) types.AddRange(_types.Values);
            return result;
        }

        /// <summary>
        /// Registers a task of the type for the executor and starts it in the background. The executor
        /// lays out the task's steps; without any, its own job is the only step.
        /// </summary>
        public static IResult RegisterTask<T>(Guid typeId, Guid executorId, T data)
        {
            CResult result = new CResult("AutomationService.RegisterTask");
            try
            {
                IExecutor executor = _GetExecutor(typeId, executorId);
                Task<T> task = new Task<T>(typeId, executorId, data);
                // The executor may add steps for other types and executors; those pairs are
                // checked only when each step runs.
                executor.CreateSteps(task);
                if (!task.Steps.Any()) task.AddStep(new Step(typeId, executorId));
                // The task is listed and announced as Waiting before the run starts, so listeners
                // see it before its Running change; RegisterTask returns without waiting for the
                // run.
                lock (_sync) _tasks.Add(task);
                _OnTaskChanged(task);
                System.Threading.Tasks.Task.Run(() => _Run(task));
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        private static IExecutor _GetExecutor(Guid typeId, Guid executorId)
        {
            lock (_sync)
            {
                HashSet<Guid> exes;
                if (!_typeExecutors.TryGetValue(typeId, out exes))
                    throw new Exception("Nie zarejestrowano typu zadania " + typeId + ".");
                if (!exes.Contains(executorId))
                    throw new Exception("Wykonawca " + executorId + " nie obsługuje typu zadania " + _types[typeId].Name + ".");
                return _executors[executorId];
            }
        }

        private static void _Run<T>(Task<T> task)
        {
            task.State = TaskState.Running;
            _OnTaskChanged(task);
            bool ok = true;
            // Every top-level step runs, even after an earlier one fails, and each gets the task's
            // original data rather than the output of the step before it.
            foreach (Step step in task.Steps)
                ok &= _RunStep(task, step, task.Data);
            // ok &= keeps any single failure: for example, step results true, false, true leave
            // the task in Error.
            task.State = ok ? TaskState.Done : TaskState.Error;
            _OnTaskChanged(task);
        }

        private static void _OnTaskChanged(ITask task)
        {
            EventHandler<TaskChangedEventArgs> handler = TaskChanged;
            if (handler != null)
                handler(null, new TaskChangedEventArgs(task));
        }

        /// <summary>
        /// Runs the step and then the steps that follow it; returns true only if this step and
        /// every following step that ran succeeded.
        /// </summary>
        private static bool _RunStep<T>(Task<T> task, Step step, object data)
        {
            bool ok;
            object output = data;
            try
            {
                IExecutor executor = _GetExecutor(step.TypeID, step.ExecutorID);
                object exeLock;
                // The lock object is fetched under the shared lock, but the job runs outside it,
                // so a long job does not block registration or listing.
                lock (_sync) exeLock = _executorLocks[executor.ID];
                task.Log.Add(executor.StartInfo);
                if (executor.ParalelTaskExecuting)
                    output = executor.DoJob(data);
                else
                    lock (exeLock) output = executor.DoJob(data);
                task.Log.Add(executor.EndInfo);
                ok = true;
            }
            catch (Exception e)
            {
                // Any failure, including an unregistered type or executor pair, is logged by its
                // message only and makes the step's result false; the following steps are still
                // considered.
                task.Log.Add(e.Message);
                ok = false;
            }
            bool all = ok;
            foreach (KeyValuePair<Step, StepKind> next in step.NextSteps)
            {
                // Always runs in both cases; OnDone runs only when ok, and OnError only when not,
                // because (kind == OnDone) == ok is true for OnError exactly when ok is false.
                if (next.Value == StepKind.Always || (next.Value == StepKind.OnDone) == ok)
                    all &= _RunStep(task, next.Key, output ?? data);
            }
            return all;
        }
    }

    public class TaskChangedEventArgs : EventArgs
    {
        public TaskChangedEventArgs(ITask task)
        {
            Task = task;
        }

        public ITask Task { get; private set; }
    }
}
