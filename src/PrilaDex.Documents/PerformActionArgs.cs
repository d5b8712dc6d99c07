using System;

namespace PrilaDex.Documents
{
    /// <summary>
    /// Arguments handed to a document action when it runs, beside the identifiers it runs on;
    /// derived classes carry what the calling view knows (its scope, its filters).
    /// </summary>
    public class PerformActionArgs : EventArgs
    {
    }
}
