using System;
using System.Collections.Generic;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document control asks the user to choose subjects of a kind; the handler answers in Subjects
    /// (left null when the choice is cancelled).
    /// </summary>
    public class NeedSubjectsEventArgs : EventArgs
    {
        public NeedSubjectsEventArgs(SubjectKind subjectKind)
        {
            SubjectKind = subjectKind;
        }

        public SubjectKind SubjectKind { get; }
        public IList<IBaseSubject> Subjects { get; set; }
    }
}
