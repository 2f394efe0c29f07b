/*
 * A singleton event bus with one EventContainer per event type, created the first time that type
 * is used. Subscribe, Unsubscribe and Publish all go through the container for exactly T. A
 * handler registered for a base type therefore does not receive events published as a derived
 * type.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace Battle.Events
{
    public class EventBus : Singleton<EventBus>
    {
        private Dictionary<Type, object> subscribers = new();

        private EventContainer<T> GetContainer<T>()
        {
            var key = typeof(T);
            // The cast always matches, because each container is stored under the typeof of its
            // own T.
            if (subscribers.TryGetValue(key, out var container))
                return (EventContainer<T>)container;

            var newContainer = new EventContainer<T>();
            subscribers[key] = newContainer;
            return newContainer;
        }

        public void Subscribe<T>(Action<T> callback) => GetContainer<T>().Subscribe(callback);
        public void Unsubscribe<T>(Action<T> callback) => GetContainer<T>().Unsubscribe(callback);
        public void Publish<T>(T eventData) => GetContainer<T>().Publish(eventData);

        private void OnDestroy()
        {
            base.OnDestroy();
            // Drops every container, so all subscriptions end when the bus is destroyed.
            subscribers.Clear();
        }
    }
}
