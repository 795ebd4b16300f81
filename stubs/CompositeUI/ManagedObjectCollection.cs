// Stand-in for Microsoft.Practices.CompositeUI.ManagedObjectCollection (Composite UI Application Block): written from LanraFen's calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Objects of one work item kept by id (Items, WorkItems, SmartParts, Workspaces, Commands).
    /// Objects added or created here are built up in the owning work item: injection, event
    /// publications and subscriptions, command handlers. Lookups by id search the parent work items
    /// when the id is not found here.
    /// </summary>
    public class ManagedObjectCollection<TItem> where TItem : class
    {
        #region Fields

        private WorkItem _WorkItem;
        private Func<WorkItem, ManagedObjectCollection<TItem>> _SameCollectionOf;
        private Func<string, TItem> _CreateMissing;
        private Dictionary<string, TItem> _Items = new Dictionary<string, TItem>();

        #endregion

        /// <param name="workItem">The owning work item.</param>
        /// <param name="sameCollectionOf">Gives the matching collection of another work item (for
        /// the parent search).</param>
        /// <param name="createMissing">When set, the indexer creates a missing item here.</param>
        internal ManagedObjectCollection(WorkItem workItem, Func<WorkItem, ManagedObjectCollection<TItem>> sameCollectionOf, Func<string, TItem> createMissing)
        {
            _WorkItem = workItem;
            _SameCollectionOf = sameCollectionOf;
            _CreateMissing = createMissing;
        }

        #region Properties

        /// <summary>
        /// The item with this id here or in the nearest parent that has it; null when none has
        /// (for Commands, a new command is created here instead).
        /// </summary>
        public TItem this[string id]
        {
            get
            {
                for (WorkItem item = _WorkItem; item != null; item = item.Parent)
                {
                    TItem found;
                    if (_SameCollectionOf(item)._Items.TryGetValue(id, out found))
                    {
                        return found;
                    }
                }

                if (_CreateMissing == null)
                {
                    return null;
                }
                TItem created = _CreateMissing(id);
                Add(created, id);
                return created;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an existing object under the id and builds it up (once per object).
        /// </summary>
        public void Add(TItem item, string id)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (_Items.ContainsKey(id))
            {
                throw new ArgumentException("An item with the id \"" + id + "\" already exists.");
            }

            WorkItem child = item as WorkItem;
            if (child != null && child != _WorkItem)
            {
                child.SetParent(_WorkItem);
            }

            _Items.Add(id, item);
            ObjectFactory.BuildUp(_WorkItem, item);

            if (child != null && child != _WorkItem)
            {
                child.Initialize();
            }
        }

        /// <summary>
        /// Creates a TTypeToBuild through the work item (constructor injection), adds it under a
        /// new id and builds it up.
        /// </summary>
        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), Guid.NewGuid().ToString());
        }

        public TTypeToBuild AddNew<TTypeToBuild>(string id) where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), id);
        }

        public TItem AddNew(Type typeToBuild, string id)
        {
            TItem item = (TItem)ObjectFactory.Create(_WorkItem, typeToBuild);
            Add(item, id);
            return item;
        }

        /// <summary>
        /// The item with this id cast to TTypeToGet, or null.
        /// </summary>
        public TTypeToGet Get<TTypeToGet>(string id) where TTypeToGet : TItem
        {
            return (TTypeToGet)this[id];
        }

        /// <summary>
        /// Takes the object out of this collection (it stays wired).
        /// </summary>
        public void Remove(TItem item)
        {
            foreach (KeyValuePair<string, TItem> pair in _Items)
            {
                if (ReferenceEquals(pair.Value, item))
                {
                    _Items.Remove(pair.Key);
                    return;
                }
            }
        }

        #endregion
    }
}
