namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// What a helper sends back when it has done a task: the task, how it ended and its output.
    /// </summary>
    public class SetCompletedTaskRequest
    {
        public int TaskId { get; set; }

        public CompletedTaskStatus Status { get; set; }

        public StringData Data { get; set; }
    }

    /// <summary>
    /// How a task ended, with the helper's message.
    /// </summary>
    public class CompletedTaskStatus
    {
        public TaskStatusEnum Value { get; set; }

        public string Message { get; set; }
    }
}
