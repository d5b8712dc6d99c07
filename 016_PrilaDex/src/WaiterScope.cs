/*
 * Shows a waiter form through Messenger when created and hides that same form, found by the
 * returned GUID, on Dispose.
 */
using System;

namespace PrilaDex
{
    public class WaiterScope : IDisposable
    {
        private Guid id;
        public WaiterScope(string message, int milisecondsShowLatency)
        {
            id = Messenger.StartWaiterForm(message, milisecondsShowLatency);
        }


        public void Dispose()
        {
            Messenger.HideWaiterForm(id);
        }
    }
}
