// Stand-in for the Composite UI Application Block's commands: written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// The state a command gives its invokers.
    /// </summary>
    public enum CommandStatus
    {
        /// <summary>Invokers enabled and visible.</summary>
        Enabled,
        /// <summary>Invokers disabled.</summary>
        Disabled
    }

    /// <summary>
    /// On a method <c>void M(object sender, EventArgs e)</c>: the method handles the named command
    /// of the work item that built the object. A method may carry several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandHandlerAttribute : Attribute
    {
        private string _CommandName;

        public CommandHandlerAttribute(string commandName)
        {
            _CommandName = commandName;
        }

        public string CommandName
        {
            get { return _CommandName; }
        }
    }

    /// <summary>
    /// A named command: its handlers (ExecuteAction), the UI elements that invoke it, and its
    /// status, which enables or disables those elements.
    /// </summary>
    public class Command
    {
        #region Fields

        private CommandStatus _Status = CommandStatus.Enabled;
        private List<object> _Invokers = new List<object>();

        #endregion

        #region Properties

        /// <summary>
        /// Setting it applies the status to every invoker: enabled only when Enabled.
        /// </summary>
        public CommandStatus Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                foreach (object invoker in _Invokers)
                {
                    ApplyStatus(invoker);
                }
            }
        }

        #endregion

        /// <summary>
        /// Raised by Execute, and so by every invoker.
        /// </summary>
        public event EventHandler ExecuteAction;

        #region Methods

        /// <summary>
        /// Raises ExecuteAction.
        /// </summary>
        public void Execute()
        {
            EventHandler handler = ExecuteAction;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Makes the invoker's event (e.g. "Click" of a ToolStripItem or Control) execute the
        /// command, and applies the current status to the invoker.
        /// </summary>
        public void AddInvoker(object invoker, string eventName)
        {
            EventInfo eventInfo = invoker.GetType().GetEvent(eventName);
            if (eventInfo == null)
            {
                throw new ArgumentException(invoker.GetType().FullName + " has no event " + eventName + ".");
            }

            InvokerSink sink = new InvokerSink(this);
            eventInfo.AddEventHandler(invoker, Delegate.CreateDelegate(eventInfo.EventHandlerType, sink, InvokerSink.HandleMethod));
            _Invokers.Add(invoker);
            ApplyStatus(invoker);
        }

        private void ApplyStatus(object invoker)
        {
            bool enabled = _Status == CommandStatus.Enabled;
            ToolStripItem item = invoker as ToolStripItem;
            Control control = invoker as Control;

            if (item != null)
            {
                item.Enabled = enabled;
            }
            else if (control != null)
            {
                control.Enabled = enabled;
            }
        }

        #endregion

        /// <summary>
        /// The target of an invoker's event handler.
        /// </summary>
        private class InvokerSink
        {
            public static readonly MethodInfo HandleMethod = typeof(InvokerSink).GetMethod("Handle");

            private Command _Command;

            public InvokerSink(Command command)
            {
                _Command = command;
            }

            public void Handle(object sender, object e)
            {
                _Command.Execute();
            }
        }
    }
}
