namespace PrilaDex.Administration.Interfaces
{
    /// <summary>
    /// The outcome of a log-on to the common part.
    /// </summary>
    public interface ILoginToCmnResult
    {
        bool Result { get; set; }

        bool IntegratedLogin { get; set; }

        string UserName { get; set; }
    }
}
