namespace PrilaDex.Handel.Core.Enums
{
    /// <summary>
    /// State of a document that SaveJsonForRI hands back with its message (third result): the message is shown
    /// as information (Correct), as an error that stops the save (NoRI), or as a question whose No stops it
    /// (Candidate).
    /// </summary>
    public enum DocumentStateForRIEnum
    {
        Correct = 0,
        NoRI = 1,
        Candidate = 2
    }
}
