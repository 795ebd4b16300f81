// Stand-in for the Composite UI Application Block's event broker (topics): written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// The topics of one root work item's tree, by name (created on first use).
    /// </summary>
    public class EventTopicCollection
    {
        private Dictionary<string, EventTopic> _Topics = new Dictionary<string, EventTopic>();
        private SynchronizationContext _UIContext;
        private Thread _UIThread;

        internal EventTopicCollection()
        {
        }

        public EventTopic this[string topicName]
        {
            get
            {
                EventTopic topic;
                if (!_Topics.TryGetValue(topicName, out topic))
                {
                    topic = new EventTopic(this);
                    _Topics.Add(topicName, topic);
                }
                return topic;
            }
        }

        /// <summary>
        /// Takes the calling thread and its synchronization context as the UI thread for
        /// ThreadOption.UserInterface subscribers. Until this is called they run on the publisher's
        /// thread.
        /// </summary>
        internal void CaptureUserInterfaceContext()
        {
            _UIContext = SynchronizationContext.Current;
            _UIThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Runs the call on the UI thread when one is known and this is another thread.
        /// </summary>
        internal void RunOnUserInterface(SendOrPostCallback call)
        {
            if (_UIContext == null || Thread.CurrentThread == _UIThread)
            {
                call(null);
            }
            else
            {
                _UIContext.Send(call, null);
            }
        }
    }

    /// <summary>
    /// One topic: the events that publish it and the methods that subscribe to it.
    /// </summary>
    public class EventTopic
    {
        private EventTopicCollection _Owner;
        private List<Subscription> _Subscriptions = new List<Subscription>();

        internal EventTopic(EventTopicCollection owner)
        {
            _Owner = owner;
        }

        /// <summary>
        /// Calls every subscriber of the topic. When subscribers throw, the rest still run and the
        /// first exception is thrown afterwards.
        /// </summary>
        public void Fire(object sender, EventArgs e)
        {
            Publish(sender, e);
        }

        internal void Publish(object sender, object e)
        {
            Exception first = null;
            foreach (Subscription subscription in _Subscriptions.ToArray())
            {
                try
                {
                    subscription.Call(_Owner, sender, e);
                }
                catch (Exception ex)
                {
                    if (first == null)
                    {
                        first = ex;
                    }
                }
            }

            if (first != null)
            {
                ExceptionDispatchInfo.Capture(first).Throw();
            }
        }

        /// <summary>
        /// Hooks the publisher's event so that raising it publishes this topic.
        /// </summary>
        internal void AddPublication(object publisher, EventInfo eventInfo)
        {
            PublicationSink sink = new PublicationSink(this);
            Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, sink, PublicationSink.HandleMethod);
            eventInfo.GetAddMethod(true).Invoke(publisher, new object[] { handler });
        }

        internal void AddSubscription(object subscriber, MethodInfo method, ThreadOption thread)
        {
            _Subscriptions.Add(new Subscription(subscriber, method, thread));
        }

        /// <summary>
        /// The target of a publisher's event handler.
        /// </summary>
        private class PublicationSink
        {
            public static readonly MethodInfo HandleMethod = typeof(PublicationSink).GetMethod("Handle");

            private EventTopic _Topic;

            public PublicationSink(EventTopic topic)
            {
                _Topic = topic;
            }

            public void Handle(object sender, object e)
            {
                _Topic.Publish(sender, e);
            }
        }

        private class Subscription
        {
            private object _Subscriber;
            private MethodInfo _Method;
            private ThreadOption _Thread;

            public Subscription(object subscriber, MethodInfo method, ThreadOption thread)
            {
                _Subscriber = subscriber;
                _Method = method;
                _Thread = thread;
            }

            public void Call(EventTopicCollection owner, object sender, object e)
            {
                Exception thrown = null;
                SendOrPostCallback call = delegate
                {
                    try
                    {
                        _Method.Invoke(_Subscriber, new object[] { sender, e });
                    }
                    catch (TargetInvocationException ex)
                    {
                        thrown = ex.InnerException;
                    }
                };

                if (_Thread == ThreadOption.UserInterface)
                {
                    owner.RunOnUserInterface(call);
                }
                else
                {
                    call(null);
                }

                if (thrown != null)
                {
                    ExceptionDispatchInfo.Capture(thrown).Throw();
                }
            }
        }
    }
}
