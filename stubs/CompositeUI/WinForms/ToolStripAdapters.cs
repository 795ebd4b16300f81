// Stand-in for the Composite UI Application Block's ToolStrip adapters: written from LanraFen's calls.
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Default factory: a ToolStrip or ToolStripItemCollection site appends to the items; a
    /// ToolStripItem site inserts after the item in its owner.
    /// </summary>
    public class ToolStripUIAdapterFactory : IUIElementAdapterFactory
    {
        public IUIElementAdapter GetAdapter(object uiElement)
        {
            ToolStrip strip = uiElement as ToolStrip;
            if (strip != null)
            {
                return new ToolStripItemCollectionUIAdapter(strip.Items);
            }

            ToolStripItemCollection collection = uiElement as ToolStripItemCollection;
            if (collection != null)
            {
                return new ToolStripItemCollectionUIAdapter(collection);
            }

            ToolStripItem item = uiElement as ToolStripItem;
            if (item != null)
            {
                return new ToolStripItemOwnerCollectionUIAdapter(item);
            }

            throw new ArgumentException("Not a ToolStrip element: " + uiElement.GetType().FullName + ".");
        }

        public bool Supports(object uiElement)
        {
            return uiElement is ToolStrip || uiElement is ToolStripItemCollection || uiElement is ToolStripItem;
        }
    }

    /// <summary>
    /// Appends items to a ToolStripItemCollection.
    /// </summary>
    public class ToolStripItemCollectionUIAdapter : UIElementAdapter<ToolStripItem>
    {
        private ToolStripItemCollection _Items;

        public ToolStripItemCollectionUIAdapter(ToolStripItemCollection items)
        {
            _Items = items;
        }

        protected override ToolStripItem Add(ToolStripItem uiElement)
        {
            _Items.Add(uiElement);
            return uiElement;
        }

        protected override void Remove(ToolStripItem uiElement)
        {
            _Items.Remove(uiElement);
        }
    }

    /// <summary>
    /// Inserts items right after the site item in the collection that holds it; successive items
    /// follow each other in the order they are added.
    /// </summary>
    public class ToolStripItemOwnerCollectionUIAdapter : UIElementAdapter<ToolStripItem>
    {
        private ToolStripItem _SiteItem;
        private ToolStripItem _LastAdded;

        public ToolStripItemOwnerCollectionUIAdapter(ToolStripItem siteItem)
        {
            _SiteItem = siteItem;
        }

        protected override ToolStripItem Add(ToolStripItem uiElement)
        {
            ToolStripItemCollection items = OwnerItems();
            ToolStripItem after = (_LastAdded != null && items.Contains(_LastAdded)) ? _LastAdded : _SiteItem;
            items.Insert(items.IndexOf(after) + 1, uiElement);
            _LastAdded = uiElement;
            return uiElement;
        }

        protected override void Remove(ToolStripItem uiElement)
        {
            OwnerItems().Remove(uiElement);
            if (uiElement == _LastAdded)
            {
                _LastAdded = null;
            }
        }

        private ToolStripItemCollection OwnerItems()
        {
            if (_SiteItem.Owner != null)
            {
                return _SiteItem.Owner.Items;
            }

            ToolStripDropDownItem ownerItem = _SiteItem.OwnerItem as ToolStripDropDownItem;
            if (ownerItem != null)
            {
                return ownerItem.DropDownItems;
            }
            throw new InvalidOperationException("The site item \"" + _SiteItem.Text + "\" is not on a ToolStrip.");
        }
    }
}
