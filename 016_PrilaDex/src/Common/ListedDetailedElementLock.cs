/*
 * Holds the name, type and on/off state of a lock on a listed element, all fixed when the lock is
 * constructed.
 */
using Symfonia.Common.Application;

namespace PrilaDex.Common
{
    public sealed class ListedDetailedElementLock
    {
        private bool _enabled;
        private string _name;
        private LockTypeEnum _lockType;

        public ListedDetailedElementLock(IListedDetailedElement element, LockTypeEnum lockType, bool shortName)
        {
            // A null element leaves the lock disabled, with Name null and LockType at 0, a value
            // no LockTypeEnum member has.
            if (element != null)
            {
                _enabled = true;
                _lockType = lockType;

                // The short form is the element identifier alone; the long form is
                // "typeIdentifier_elementIdentifier".
                if (shortName)
                    _name = string.Format("{0}", element.Identifier);
                else
                    _name = string.Format("{0}_{1}", (object) element.Type.Identifier, (object) element.Identifier);
            }
            else
                _enabled = false;
        }

        public bool Enabled
        {
            get { return _enabled; }
        }

        public string Name
        {
            get { return _name; }
        }

        public LockTypeEnum LockType
        {
            get { return _lockType; }
        }
    }

}
