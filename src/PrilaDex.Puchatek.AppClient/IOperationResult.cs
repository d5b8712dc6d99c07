namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// The outcome of a call to the document exchange portal: whether it succeeded and, when not,
    /// the service's error code and message.
    /// </summary>
    public interface IOperationResult
    {
        bool Success { get; }

        string ErrorCode { get; }

        string ErrorMessage { get; }
    }

    /// <summary>The outcome of a call that returns a value (valid when Success).</summary>
    public interface IOperationResult<out T> : IOperationResult
    {
        T Result { get; }
    }
}
