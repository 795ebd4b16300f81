// Stand-in for ObjectBuilder's build strategies as used by the Composite UI Application Block: written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Creates and builds up objects for a work item: constructor injection, then [CreateNew] and
    /// [ServiceDependency] properties, then event publications, event subscriptions and command
    /// handlers.
    /// </summary>
    internal static class ObjectFactory
    {
        private const BindingFlags InstanceMembers =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region Creation

        /// <summary>
        /// Calls the [InjectionConstructor] constructor, else the only public one, else the
        /// parameterless one, with its parameters resolved in the work item.
        /// </summary>
        public static object Create(WorkItem workItem, Type type)
        {
            ConstructorInfo constructor = FindConstructor(type);
            ParameterInfo[] parameters = constructor.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = Resolve(workItem, parameters[i].ParameterType, parameters[i],
                    "parameter " + parameters[i].Name + " of " + type.FullName);
            }

            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static ConstructorInfo FindConstructor(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            foreach (ConstructorInfo constructor in constructors)
            {
                if (constructor.IsDefined(typeof(InjectionConstructorAttribute), false))
                {
                    return constructor;
                }
            }

            if (constructors.Length == 1)
            {
                return constructors[0];
            }

            ConstructorInfo parameterless = type.GetConstructor(Type.EmptyTypes);
            if (parameterless == null)
            {
                throw new InvalidOperationException("Cannot choose a constructor to build " + type.FullName + ".");
            }
            return parameterless;
        }

        /// <summary>
        /// [CreateNew]: a new object built in the work item. Otherwise (with or without
        /// [ServiceDependency]): the work item itself for a WorkItem, else the service.
        /// </summary>
        private static object Resolve(WorkItem workItem, Type type, ICustomAttributeProvider member, string description)
        {
            if (member.IsDefined(typeof(CreateNewAttribute), false))
            {
                return workItem.Items.AddNew(type, Guid.NewGuid().ToString());
            }

            if (type.IsInstanceOfType(workItem) && typeof(WorkItem).IsAssignableFrom(type))
            {
                return workItem;
            }

            object service = workItem.Services.Get(type, false);
            if (service == null)
            {
                throw new InvalidOperationException("No service " + type.FullName + " for " + description + ".");
            }
            return service;
        }

        #endregion

        #region Build up

        /// <summary>
        /// Injects the attributed properties and wires the events and command handlers of an
        /// object, once per object.
        /// </summary>
        public static void BuildUp(WorkItem workItem, object item)
        {
            if (!workItem.MarkBuilt(item))
            {
                return;
            }

            InjectProperties(workItem, item);
            WireEvents(workItem, item);
            WireCommandHandlers(workItem, item);
        }

        private static void InjectProperties(WorkItem workItem, object item)
        {
            foreach (PropertyInfo property in item.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (!property.IsDefined(typeof(CreateNewAttribute), true) &&
                    !property.IsDefined(typeof(ServiceDependencyAttribute), true))
                {
                    continue;
                }

                object value = Resolve(workItem, property.PropertyType, property,
                    "property " + property.Name + " of " + item.GetType().FullName);
                try
                {
                    property.SetValue(item, value, null);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        private static void WireEvents(WorkItem workItem, object item)
        {
            EventTopicCollection topics = workItem.EventTopics;
            for (Type type = item.GetType(); !IsFrameworkType(type); type = type.BaseType)
            {
                foreach (EventInfo eventInfo in type.GetEvents(InstanceMembers))
                {
                    foreach (EventPublicationAttribute publication in eventInfo.GetCustomAttributes(typeof(EventPublicationAttribute), false))
                    {
                        topics[publication.Topic].AddPublication(item, eventInfo);
                    }
                }

                foreach (MethodInfo method in type.GetMethods(InstanceMembers))
                {
                    foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), false))
                    {
                        topics[subscription.Topic].AddSubscription(item, method, subscription.Thread);
                    }
                }
            }
        }

        private static void WireCommandHandlers(WorkItem workItem, object item)
        {
            for (Type type = item.GetType(); !IsFrameworkType(type); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(InstanceMembers))
                {
                    foreach (CommandHandlerAttribute handler in method.GetCustomAttributes(typeof(CommandHandlerAttribute), false))
                    {
                        EventHandler action = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), item, method);
                        workItem.Commands[handler.CommandName].ExecuteAction += action;
                    }
                }
            }
        }

        /// <summary>
        /// True at the end of the hierarchy walk: the framework's own classes (Object, Control,
        /// Form, Component ...) carry none of these attributes.
        /// </summary>
        private static bool IsFrameworkType(Type type)
        {
            return type == null ||
                type.Assembly == typeof(object).Assembly ||
                type.Assembly == typeof(System.ComponentModel.Component).Assembly ||
                type.Assembly == typeof(System.Windows.Forms.Control).Assembly;
        }

        #endregion
    }
}
