using System;
using Microsoft.Practices.CompositeUI;

namespace LanraFen.Infrastructure.Interface
{
    /// <summary>
    /// Base of a module controller: built inside its module's work item, which it receives by
    /// injection, and started by Run.
    /// </summary>
    public class WorkItemController
    {
        #region Fields

        private WorkItem _WorkItem;

        #endregion

        #region Properties

        /// <summary>
        /// The work item that built the controller.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _WorkItem; }
            set { _WorkItem = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the module up; called once the controller is built.
        /// </summary>
        public virtual void Run()
        {
        }

        #endregion
    }
}
