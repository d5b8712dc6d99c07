/*
 * Works like the multi-element variant, but the action runs on exactly one element.
 * Perform(elements) checks the count, casts the sole element to T and passes it to _Perform, and
 * any thrown exception becomes an error in the returned CResult.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public abstract class BaseSingleNotAllowEmptyAction<T>
        where T : IListedDetailedElement
    {
        protected abstract IResult _Perform(T element);
        public IResult Perform(IList<IListedDetailedElement> elements)
        {
            CResult result = new CResult("BaseNotAllowEmptyAction.Perform");
            try
            {
                // Both zero and several elements fail here; for example, a list of 3 yields
                // SingleActionPerformedOnMultipleElements.
                if (elements.Count != 1)
                    throw new Exception(PublicTextResource.SingleActionPerformedOnMultipleElements);

                // The cast throws for an element that is not of type T, and that exception is
                // caught and added to the result.
                if (result.Add(_Perform((T)elements[0])).Error) return result; 
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        public IResult Perform()
        {
            CResult result = new CResult("BaseNotAllowEmptyAction.Perform");
            result.Add(new Exception(PublicTextResource.AllowEmptyActionViolation));
            return result;
        }
        
        public virtual bool GetEnableState(IList<IListedDetailedElement> elementList) { return Enabled; }        
        public bool AllowEmptyAction { get { return false; } }
        public virtual bool Enabled { get { return true; } }
        public virtual RefreshMode RefreshModeAfterAction { get { return RefreshMode.Full; } }
    }
}
