using System;

namespace PrilaDex.Documents
{
    /// <summary>A document control that asks its host to choose subjects.</summary>
    public interface INeedSubjects
    {
        event EventHandler<NeedSubjectsEventArgs> NeedSubjects;
    }
}
