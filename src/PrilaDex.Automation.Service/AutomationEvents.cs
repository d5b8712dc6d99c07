using System;
using System.Collections.Generic;

namespace PrilaDex.Automation.Service
{
    /// <summary>A job of the automation finished its work on an object (a document) of the given types.</summary>
    public class JobCompletedOnObjectEventArgs : EventArgs
    {
        public JobCompletedOnObjectEventArgs(Guid objectGuid, IReadOnlyList<Guid> typeGuids)
        {
            ObjectGuid = objectGuid;
            TypeGuids = typeGuids;
        }

        public Guid ObjectGuid { get; }
        public IReadOnlyList<Guid> TypeGuids { get; }
    }

    /// <summary>Tells those who show objects that the automation has changed one of them.</summary>
    public static class AutomationEvents
    {
        public static event EventHandler<JobCompletedOnObjectEventArgs> ObjectJobCompleted;

        public static void JobCompletedOnObject(Guid objectGuid, params Guid[] typeGuids)
        {
            ObjectJobCompleted?.Invoke(null, new JobCompletedOnObjectEventArgs(objectGuid, typeGuids ?? new Guid[0]));
        }
    }
}
