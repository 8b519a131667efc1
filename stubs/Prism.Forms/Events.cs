// Stand-in for Prism.Forms (Prism.Events): one event aggregator with publish/subscribe events.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public abstract class EventBase { }

    public class PubSubEvent<TPayload> : EventBase
    {
        readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Keeps a strong reference with no way to unsubscribe, while Prism returns a
        /// SubscriptionToken and by default holds only a weak reference.
        /// </summary>
        public void Subscribe(Action<TPayload> action) { lock (_subscribers) _subscribers.Add(action); }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers) subscribers = _subscribers.ToArray();
            foreach (var subscriber in subscribers) subscriber(payload);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                    _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }
}
