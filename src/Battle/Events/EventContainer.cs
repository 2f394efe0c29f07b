/*
 * Wraps a C# event of T so that handlers can be added, removed and invoked through methods.
 */
using System;

namespace Battle.Events
{
    public class EventContainer<T>
    {
        public event Action<T> Event;

        public void Subscribe(Action<T> callback) => Event += callback;
        public void Unsubscribe(Action<T> callback) => Event -= callback;
        /// <summary>
        /// Publishing with no handlers does nothing.
        /// </summary>
        public void Publish(T eventData) => Event?.Invoke(eventData);
    }
}
