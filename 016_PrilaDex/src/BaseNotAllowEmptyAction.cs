/*
 * Base for list actions that need elements passed in. Perform(elements) checks that each element
 * is of type T, builds a typed list and hands it to the subclass's _Perform, gathering exceptions
 * and results in a CResult. The parameterless Perform always fails.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex
{
    public abstract class BaseNotAllowEmptyAction<T>
        where T : IListedDetailedElement
    {
        protected abstract IResult _Perform(List<T> elements);
        public IResult Perform(IList<IListedDetailedElement> elements)
        {
            CResult result = new CResult("BaseNotAllowEmptyAction.Perform");
            try
            {
                // A single element of another type, including a null entry, throws and is caught
                // below, so _Perform never receives a partly converted list. An empty input list
                // still reaches _Perform, with zero elements.
                List<T> list = new List<T>();
                foreach (IListedDetailedElement elem in elements)
                    if (elem is T)
                        list.Add((T)elem);
                    else
                        throw new Exception(string.Format(PublicTextResource.InvalidParamType, typeof(T).ToString()));
                if (result.Add(_Perform(list)).Error) return result;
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
            // Called without elements, the action reports AllowEmptyActionViolation instead of
            // running.
            result.Add(new Exception(PublicTextResource.AllowEmptyActionViolation));
            return result;
        }
        public virtual bool GetEnableState(IList<IListedDetailedElement> elementList) { return Enabled; }
        public bool AllowEmptyAction { get { return false; } }
        public virtual bool Enabled { get { return true; } }
        public virtual RefreshMode RefreshModeAfterAction { get { return RefreshMode.Full; } }
    }
}
