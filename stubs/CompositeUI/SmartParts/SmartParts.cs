// Stand-in for the Composite UI Application Block's smart parts and workspaces: written from LanraFen's calls.
using System;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// Marks a view class as a smart part.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SmartPartAttribute : Attribute
    {
    }

    /// <summary>
    /// How a workspace should present a smart part.
    /// </summary>
    public interface ISmartPartInfo
    {
        string Title { get; set; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        private string _Title;
        private string _Description;

        public SmartPartInfo()
        {
        }

        public SmartPartInfo(string title, string description)
        {
            _Title = title;
            _Description = description;
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }

    /// <summary>
    /// A place that shows smart parts.
    /// </summary>
    public interface IWorkspace
    {
        void Show(object smartPart);

        void Show(object smartPart, ISmartPartInfo smartPartInfo);
    }
}
