// Stand-in for the Composite UI Application Block's UI extension sites: written from LanraFen's calls.
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>
    /// The named extension sites of a work item. Lookups search the parent work items too.
    /// </summary>
    public class UIExtensionSiteCollection
    {
        private WorkItem _WorkItem;
        private Dictionary<string, UIExtensionSite> _Sites = new Dictionary<string, UIExtensionSite>();

        internal UIExtensionSiteCollection(WorkItem workItem)
        {
            _WorkItem = workItem;
        }

        /// <summary>
        /// The site with this name here or in the nearest parent that has it.
        /// </summary>
        public UIExtensionSite this[string siteName]
        {
            get
            {
                for (WorkItem item = _WorkItem; item != null; item = item.Parent)
                {
                    UIExtensionSite site;
                    if (item.UIExtensionSites._Sites.TryGetValue(siteName, out site))
                    {
                        return site;
                    }
                }
                throw new KeyNotFoundException("No UI extension site named \"" + siteName + "\".");
            }
        }

        /// <summary>
        /// Registers (or replaces) a site on the element, through the adapter that the
        /// IUIElementAdapterFactoryCatalog service gives for it. Without that service, a catalog
        /// with the default ToolStrip factory is added to the root work item.
        /// </summary>
        public void RegisterSite(string siteName, object uiElement)
        {
            Guard.ArgumentNotNullOrEmptyString(siteName, "siteName");
            Guard.ArgumentNotNull(uiElement, "uiElement");

            IUIElementAdapterFactoryCatalog catalog = _WorkItem.Services.Get<IUIElementAdapterFactoryCatalog>();
            if (catalog == null)
            {
                catalog = new UIElementAdapterFactoryCatalog();
                catalog.RegisterFactory(new ToolStripUIAdapterFactory());
                _WorkItem.RootWorkItem.Services.Add<IUIElementAdapterFactoryCatalog>(catalog);
            }

            _Sites[siteName] = new UIExtensionSite(catalog.GetFactory(uiElement).GetAdapter(uiElement));
        }
    }

    /// <summary>
    /// One extension site: elements added here go into the site's UI element.
    /// </summary>
    public class UIExtensionSite
    {
        private IUIElementAdapter _Adapter;

        internal UIExtensionSite(IUIElementAdapter adapter)
        {
            _Adapter = adapter;
        }

        public TElement Add<TElement>(TElement uiElement)
        {
            return (TElement)_Adapter.Add(uiElement);
        }
    }
}
