using System;
using Microsoft.Practices.CompositeUI;

namespace LanraFen.Infrastructure.Interface
{
    /// <summary>
    /// A work item that builds its controller inside itself when it is added to its parent, so the
    /// controller gets this work item, its services, events and command handlers.
    /// </summary>
    public class ControlledWorkItem<TController> : WorkItem
    {
        #region Fields

        private TController _Controller;

        #endregion

        #region Properties

        public TController Controller
        {
            get { return _Controller; }
        }

        #endregion

        #region Methods

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _Controller = Items.AddNew<TController>();
        }

        #endregion
    }
}
