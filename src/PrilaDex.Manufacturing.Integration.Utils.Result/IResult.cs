namespace PrilaDex.Manufacturing.Integration.Utils.Result
{
    /// <summary>
    /// Outcome of an integration call: an <see cref="Error"/>, a <see cref="Success"/> or the created
    /// document itself; callers tell them apart by type (<c>result is Success</c>).
    /// </summary>
    public interface IResult
    {
    }

    /// <summary>A successful outcome; ReturnValue carries what the call produced (may be null).</summary>
    public interface ISuccess : IResult
    {
        object ReturnValue { get; }
    }
}
