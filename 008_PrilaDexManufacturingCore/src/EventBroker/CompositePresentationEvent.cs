/*
 * Wraps one multicast delegate for payload type T. Subscribe removes the handler before adding it,
 * so a handler subscribed repeatedly runs once per Publish. Publish calls handlers synchronously
 * in subscription order and does nothing when none are subscribed.
 */
namespace PrilaDex.Manufacturing.Core.EventBroker
{
    public class CompositePresentationEvent<T>
    {
        public delegate void method(T args);

        private event method currentEvent;
        public void Subscribe(method m)
        {
            //do not subscribe twice
            currentEvent -= m;
            currentEvent += m;
        }
        public void UnSubscribe(method m)
        {
            currentEvent -= m;
        }
        public void Publish(T args)
        {
            if (currentEvent != null) currentEvent.Invoke(args);
        }
    }
}
