using System;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Additional arguments handed to a document action when it is performed; views derive their own.
    /// </summary>
    public class PerformActionArgs : EventArgs
    {
    }
}
