using System;

namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// The current time behind an interface (so that it can be replaced).
    /// </summary>
    public interface IDateTimeWrapper
    {
        DateTime Now { get; }
    }
}
