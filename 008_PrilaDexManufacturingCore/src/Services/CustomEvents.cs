/*
 * Holds delegate types for document and order events; three of them take CancelEventArgs, whose
 * Cancel flag a handler sets to stop the action.
 */
using System.ComponentModel;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class CustomEvents
    {
        public  delegate void OnBeforeOrderCloseEventHandler(object sender, CancelEventArgs e);
        public delegate void OnBeforePlanScheduleCreate(object sender, CancelEventArgs e);
        public delegate void OnCustomDocValidateEventHandler(object sender, CancelEventArgs e);
        public delegate void OnDocFormLoadEventHandler(object sender);
        /// <summary>
        /// This one passes OrderCalculateEventArgs rather than a cancel flag.
        /// </summary>
        public delegate void OnInsteadOrderCalculateEventHandler(object sender, OrderCalculateEventArgs e);
    }
}
