// Stand-in for Microsoft.Practices.CompositeUI.ServiceCollection (Composite UI Application Block): written from LanraFen's calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The services of one work item, keyed by the type they are registered as. Lookups search
    /// the parent work items too.
    /// </summary>
    public class ServiceCollection
    {
        private WorkItem _WorkItem;
        private Dictionary<Type, object> _Services = new Dictionary<Type, object>();

        internal ServiceCollection(WorkItem workItem)
        {
            _WorkItem = workItem;
        }

        /// <summary>
        /// The service, or null when neither this work item nor a parent has it.
        /// </summary>
        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService), false);
        }

        /// <summary>
        /// The service; with ensureExists true a missing service throws.
        /// </summary>
        public TService Get<TService>(bool ensureExists)
        {
            return (TService)Get(typeof(TService), ensureExists);
        }

        internal object Get(Type serviceType, bool ensureExists)
        {
            for (WorkItem item = _WorkItem; item != null; item = item.Parent)
            {
                object service;
                if (item.Services._Services.TryGetValue(serviceType, out service))
                {
                    return service;
                }
            }

            if (ensureExists)
            {
                throw new InvalidOperationException("The service " + serviceType.FullName + " is not registered.");
            }
            return null;
        }

        /// <summary>
        /// Registers an existing object as the service of type TService (no injection is done).
        /// </summary>
        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        internal void Add(Type serviceType, object serviceInstance)
        {
            if (serviceInstance == null)
            {
                throw new ArgumentNullException("serviceInstance");
            }
            if (_Services.ContainsKey(serviceType))
            {
                throw new ArgumentException("A service of type " + serviceType.FullName + " is already registered.");
            }
            _Services.Add(serviceType, serviceInstance);
        }

        /// <summary>
        /// Builds a TService through the work item and registers it as TService.
        /// </summary>
        public TService AddNew<TService>()
        {
            return (TService)AddNew(typeof(TService), typeof(TService));
        }

        /// <summary>
        /// Builds a TService through the work item and registers it as TRegisterAs.
        /// </summary>
        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            return (TService)AddNew(typeof(TService), typeof(TRegisterAs));
        }

        internal object AddNew(Type serviceType, Type registerAs)
        {
            object service = ObjectFactory.Create(_WorkItem, serviceType);
            Add(registerAs, service);
            ObjectFactory.BuildUp(_WorkItem, service);
            return service;
        }
    }
}
