using System;
using Microsoft.Practices.CompositeUI;
using LanraFen.Services.Interface;

namespace LanraFen.Infrastructure.Interface
{
    /// <summary>
    /// Base of a view's presenter. The view creates it by [CreateNew] and sets View on it; the
    /// work item that built it is injected.
    /// </summary>
    public abstract class Presenter<TView> : IDisposable
    {
        #region Fields

        private TView _View;
        private WorkItem _WorkItem;

        #endregion

        #region Properties

        /// <summary>
        /// The view.
        /// </summary>
        public TView View
        {
            get { return _View; }
            set { _View = value; }
        }

        /// <summary>
        /// The work item that built the presenter.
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
        /// Called by the view once it is loaded.
        /// </summary>
        public virtual void OnViewReady()
        {
        }

        /// <summary>
        /// Called when the view is closing.
        /// </summary>
        public virtual void OnCloseView()
        {
        }

        /// <summary>
        /// Takes the view out of the work item's smart parts.
        /// </summary>
        public void CloseView()
        {
            _WorkItem.SmartParts.Remove(_View);
        }

        /// <summary>
        /// Reports the exception through the root IExceptionService with the caller's code.
        /// </summary>
        public void HandleException(Exception ex, int code)
        {
            _WorkItem.RootWorkItem.Services.Get<IExceptionService>(true).HandleException(ex, code);
        }

        /// <summary>
        /// The views dispose their presenter with themselves; a presenter holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
