namespace Symfonia.Common.Defs
{
    /// <summary>The result of one kind of operation, named by the message that describes it.</summary>
    public abstract class AbstractResult : CResult
    {
        protected AbstractResult(string message)
            : base(message)
        {
        }
    }
}
