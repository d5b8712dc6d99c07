namespace Symfonia.MF.Reports.Models.Operation
{
    /// <summary>The status of a planned job, as stored with it (10 planned, 20 started, 30 stopped, 40 finished).</summary>
    public enum JobStatus
    {
        Planed = 10,
        /// <summary>Planned for the worker and ready to be started.</summary>
        Started = Planed,
        InProcess = 20,
        InProgress = InProcess,
        Paused = 30,
        Finished = 40
    }

    /// <summary>The status of an operation of an order, as stored with it.</summary>
    public enum OperationStatus
    {
        Waiting = 0,
        InQueue = 1,
        InProcess = InQueue,
        Modified = 2,
        Closed = 3,
        Completed = 4,
        Finished = Completed
    }

    /// <summary>How an operation on the worker's list is coloured: by his job's status and his colleagues' jobs on it.</summary>
    public enum ColorStateOperation
    {
        Planed,
        InProcess,
        /// <summary>The worker's job and a colleague's job on the operation are both in process.</summary>
        InProcessInpProcess,
        Paused,
        Finished
    }
}
