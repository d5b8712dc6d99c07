/*
 * Base for list actions that run with no selected elements. Both Perform overloads end in the
 * subclass's parameterless _Perform, and the action reports that it allows empty runs, is enabled
 * and needs a full refresh.
 */
using System.Collections.Generic;

using Symfonia.Common.Defs;
using PrilaDex.Resources;

namespace PrilaDex
{
    public abstract class BaseAllowEmptyAction<T>
        where T : IListedDetailedElement
    {
        protected abstract IResult _Perform();
        /// <summary>
        /// The passed elements are ignored, and the call is forwarded without them.
        /// </summary>
        public IResult Perform(IList<IListedDetailedElement> elements)
        {
            return Perform();
        }
        public IResult Perform()
        {
            return _Perform();
        }
        public virtual bool GetEnableState(IList<IListedDetailedElement> elementList) { return Enabled; }
        public bool AllowEmptyAction { get { return true; } }
        public virtual bool Enabled { get { return true; } }
        public virtual RefreshMode RefreshModeAfterAction { get { return RefreshMode.Full; } }
    }
}
