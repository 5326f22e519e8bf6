// Stand-in for Caliburn.Micro 1.x EventAggregator: hands each published message, at once and on the
// publishing thread, to every living subscriber that implements IHandle<T> for the message's type.
// Subscribers are held weakly, so a view model nothing else keeps is dropped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> _subscribers = new List<WeakReference>();

        public void Subscribe(object instance)
        {
            lock (_subscribers)
            {
                if (Alive().Any(s => ReferenceEquals(s, instance)))
                    return;
                _subscribers.Add(new WeakReference(instance));
            }
        }

        public void Unsubscribe(object instance)
        {
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => ReferenceEquals(s.Target, instance));
            }
        }

        /// <summary>
        /// Calls Handle on every subscriber whose IHandle<T> accepts the message, in subscription order.
        /// </summary>
        public void Publish(object message)
        {
            List<object> subscribers;
            lock (_subscribers)
            {
                subscribers = Alive().ToList();
            }
            var messageType = message.GetType();
            foreach (var subscriber in subscribers)
            {
                var handlers = subscriber.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                                && i.GetGenericArguments()[0].IsAssignableFrom(messageType));
                foreach (var handler in handlers)
                    handler.GetMethod("Handle").Invoke(subscriber, new[] {message});
            }
        }

        private IEnumerable<object> Alive()
        {
            _subscribers.RemoveAll(s => !s.IsAlive);
            return _subscribers.Select(s => s.Target).Where(t => t != null);
        }
    }
}
