using System;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>Names the FK work parameter that changed.</summary>
    public class WorkParametersChangedEventArgs : EventArgs
    {
        public WorkParametersChangedEventArgs(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
