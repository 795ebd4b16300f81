// Stand-in for the Composite UI Application Block's UI element adapters: written from LanraFen's calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>
    /// Adds elements to one UI element that serves as an extension site.
    /// </summary>
    public interface IUIElementAdapter
    {
        object Add(object uiElement);
    }

    /// <summary>
    /// Base of an adapter whose elements are of type TUIElement.
    /// </summary>
    public abstract class UIElementAdapter<TUIElement> : IUIElementAdapter
    {
        object IUIElementAdapter.Add(object uiElement)
        {
            return Add((TUIElement)uiElement);
        }

        protected abstract TUIElement Add(TUIElement uiElement);

        protected abstract void Remove(TUIElement uiElement);
    }

    /// <summary>
    /// Makes adapters for the UI elements it supports.
    /// </summary>
    public interface IUIElementAdapterFactory
    {
        IUIElementAdapter GetAdapter(object uiElement);

        bool Supports(object uiElement);
    }

    /// <summary>
    /// The adapter factories of the application (a root service).
    /// </summary>
    public interface IUIElementAdapterFactoryCatalog
    {
        void RegisterFactory(IUIElementAdapterFactory factory);

        /// <summary>
        /// The most recently registered factory that supports the element.
        /// </summary>
        IUIElementAdapterFactory GetFactory(object uiElement);
    }

    public class UIElementAdapterFactoryCatalog : IUIElementAdapterFactoryCatalog
    {
        private List<IUIElementAdapterFactory> _Factories = new List<IUIElementAdapterFactory>();

        public void RegisterFactory(IUIElementAdapterFactory factory)
        {
            _Factories.Add(factory);
        }

        public IUIElementAdapterFactory GetFactory(object uiElement)
        {
            for (int i = _Factories.Count - 1; i >= 0; i--)
            {
                if (_Factories[i].Supports(uiElement))
                {
                    return _Factories[i];
                }
            }
            throw new ArgumentException("No adapter factory supports " + uiElement.GetType().FullName + ".");
        }
    }
}
