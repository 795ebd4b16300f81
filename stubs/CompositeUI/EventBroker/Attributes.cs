// Stand-in for the Composite UI Application Block's event broker attributes: written from LanraFen's calls.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>
    /// Where a publication is heard. All scopes reach the whole tree of the root work item here.
    /// </summary>
    public enum PublicationScope
    {
        Global
    }

    /// <summary>
    /// The thread a subscriber is called on.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>The publisher's thread.</summary>
        Publisher,
        /// <summary>The UI thread of the shell application (the publisher's thread when none is known).</summary>
        UserInterface
    }

    /// <summary>
    /// On an event (EventHandler or EventHandler&lt;T&gt;): raising it publishes the topic.
    /// </summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        private string _Topic;

        public EventPublicationAttribute(string topic)
            : this(topic, PublicationScope.Global)
        {
        }

        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            _Topic = topic;
        }

        public string Topic
        {
            get { return _Topic; }
        }
    }

    /// <summary>
    /// On a method <c>void M(object sender, TArgs e)</c> (any access): called for each publication
    /// of the topic. A method may carry several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        private string _Topic;
        private ThreadOption _Thread = ThreadOption.Publisher;

        public EventSubscriptionAttribute(string topic)
        {
            _Topic = topic;
        }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
        {
            _Topic = topic;
            _Thread = threadOption;
        }

        public string Topic
        {
            get { return _Topic; }
        }

        public ThreadOption Thread
        {
            get { return _Thread; }
            set { _Thread = value; }
        }
    }
}
