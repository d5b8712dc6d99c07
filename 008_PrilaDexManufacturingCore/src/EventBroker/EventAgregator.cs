/*
 * Keeps one CompositePresentationEvent<T> per payload type in a static dictionary. GetEvent<T>
 * creates it on first request and then returns the same instance, so every caller in the process
 * shares the same subscribers.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.EventBroker
{
    public class EventAgregator
    {
        private static Dictionary<Type, object> eventsDict = new Dictionary<Type, object>();

        public static CompositePresentationEvent<T> GetEvent<T>()
        {
            Type t = typeof(CompositePresentationEvent<T>);
            if (!eventsDict.ContainsKey(t))
            {
                eventsDict.Add(t, new CompositePresentationEvent<T>());
            }
            return (CompositePresentationEvent<T>)(eventsDict[t]);
        }
    }
}
