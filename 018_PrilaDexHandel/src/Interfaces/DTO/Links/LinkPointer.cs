/*
 * Binds an owner object to a callback; Cancel passes the stored owner to that callback, which must
 * be non-null when Cancel runs.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Links
{
    public class LinkPointer
    {
        private object owner;
        private Action<object> cancelAction;

        public LinkPointer(object owner, Action<object> cancelAction)
        {
            this.owner = owner;
            this.cancelAction = cancelAction;
        }

        public void Cancel()
        {
            cancelAction.Invoke(owner);
        }
    }
}
