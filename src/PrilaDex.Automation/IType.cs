using System;

namespace PrilaDex.Automation
{
    /// <summary>
    /// A kind of automation task. Tasks are registered under a type, and the executors added to the
    /// type (AutomationService.AddExeToType) carry them out.
    /// </summary>
    public interface IType
    {
        Guid ID { get; }
        string Name { get; }
        /// <summary>The functionality a user needs to see tasks of this type; null when none is needed.</summary>
        PrilaDex.ApplicationFuncionality? Functionality { get; }
    }
}
