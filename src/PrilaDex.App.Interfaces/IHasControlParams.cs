namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A control that tells the shell how to host it.
    /// </summary>
    public interface IHasControlParams
    {
        ControlParams ControlParams { get; }
    }
}
