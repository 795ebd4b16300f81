// Stand-in for Microsoft.Practices.CompositeUI.WorkItem (Composite UI Application Block): written from LanraFen's calls.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A container of services, objects, child work items, smart parts, workspaces, commands and
    /// UI extension sites. A work item made with <c>new WorkItem()</c> is a root; children are made
    /// with <c>WorkItems.AddNew</c>. Lookups by name and service lookups search up the parent chain.
    /// One event broker serves the whole tree of a root.
    /// </summary>
    public class WorkItem
    {
        #region Fields

        private WorkItem _Parent;
        private ServiceCollection _Services;
        private ManagedObjectCollection<object> _Items;
        private ManagedObjectCollection<WorkItem> _WorkItems;
        private ManagedObjectCollection<object> _SmartParts;
        private ManagedObjectCollection<IWorkspace> _Workspaces;
        private ManagedObjectCollection<Command> _Commands;
        private UIExtensionSiteCollection _UIExtensionSites;

        /// <summary>
        /// Used on the root only: the topics of the whole tree.
        /// </summary>
        private EventTopicCollection _EventTopics;

        /// <summary>
        /// Used on the root only: every object already built up, so none is wired twice.
        /// </summary>
        private HashSet<object> _BuiltObjects;

        #endregion

        #region Constructors

        public WorkItem()
        {
            _Services = new ServiceCollection(this);
            _Items = new ManagedObjectCollection<object>(this, w => w.Items, null);
            _WorkItems = new ManagedObjectCollection<WorkItem>(this, w => w.WorkItems, null);
            _SmartParts = new ManagedObjectCollection<object>(this, w => w.SmartParts, null);
            _Workspaces = new ManagedObjectCollection<IWorkspace>(this, w => w.Workspaces, null);
            _Commands = new ManagedObjectCollection<Command>(this, w => w.Commands, name => new Command());
            _UIExtensionSites = new UIExtensionSiteCollection(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The work item this one was added to; null for a root.
        /// </summary>
        public WorkItem Parent
        {
            get { return _Parent; }
        }

        /// <summary>
        /// The top of the parent chain.
        /// </summary>
        public WorkItem RootWorkItem
        {
            get
            {
                WorkItem root = this;
                while (root._Parent != null)
                {
                    root = root._Parent;
                }
                return root;
            }
        }

        public ServiceCollection Services
        {
            get { return _Services; }
        }

        public ManagedObjectCollection<object> Items
        {
            get { return _Items; }
        }

        public ManagedObjectCollection<WorkItem> WorkItems
        {
            get { return _WorkItems; }
        }

        public ManagedObjectCollection<object> SmartParts
        {
            get { return _SmartParts; }
        }

        public ManagedObjectCollection<IWorkspace> Workspaces
        {
            get { return _Workspaces; }
        }

        /// <summary>
        /// Commands by name. The indexer returns the command of this work item or of the nearest
        /// parent that has one, and creates it here when none has.
        /// </summary>
        public ManagedObjectCollection<Command> Commands
        {
            get { return _Commands; }
        }

        public UIExtensionSiteCollection UIExtensionSites
        {
            get { return _UIExtensionSites; }
        }

        /// <summary>
        /// The event topics of the root's whole tree.
        /// </summary>
        public EventTopicCollection EventTopics
        {
            get
            {
                WorkItem root = RootWorkItem;
                if (root._EventTopics == null)
                {
                    root._EventTopics = new EventTopicCollection();
                }
                return root._EventTopics;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called once the work item has its parent and has been built up (for a root, when the
        /// shell application starts). Derived work items create their own content here.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        internal void Initialize()
        {
            OnInitialized();
        }

        internal void SetParent(WorkItem parent)
        {
            _Parent = parent;
        }

        /// <summary>
        /// Records that an object is being built up; false when it already was.
        /// </summary>
        internal bool MarkBuilt(object item)
        {
            WorkItem root = RootWorkItem;
            if (root._BuiltObjects == null)
            {
                root._BuiltObjects = new HashSet<object>(ReferenceComparer.Instance);
            }
            return root._BuiltObjects.Add(item);
        }

        #endregion

        /// <summary>
        /// Compares objects by reference, whatever their Equals says.
        /// </summary>
        private class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
