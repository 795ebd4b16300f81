using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanraFen.Services.Interface
{
    /// <summary>
    /// One snippet. Its file holds the XML of this class; the links to its folder, its neighbours and
    /// its tree node are rebuilt at load and never serialised. FileVersion below 2 means Content is
    /// RTF, 2 means plain text.
    /// </summary>
    [Serializable()]
    public class Snippet : IComparable<Snippet>
    {
        #region Fields
        private Guid _ID = Guid.NewGuid();
        private string _Description;
        private string _Content;
        private string _PreviewText;
        private string _Notes;
        private List<string> _Tags = new List<string>();
        private string _ReferenceUrl;
        private string _Category;
        private int _Order;
        private int _FileVersion = 2;
        private bool _DisableAutoComments;
        private Folder _ParentFolder;
        private Snippet _PreviousSnippet;
        private Snippet _NextSnippet;
        private bool _IsQueued;
        private object _Container;
        private string _FilePath;
        #endregion

        #region Events
        public event EventHandler SnippetChanged;
        public event EventHandler SnippetRemoved;
        #endregion

        #region Properties
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }

        /// <summary>
        /// Plain text of the content, for tool tips and search.
        /// </summary>
        public string PreviewText
        {
            get { return _PreviewText; }
            set { _PreviewText = value; }
        }

        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        /// <summary>
        /// Starts empty, so a file without tags reads as no tags.
        /// </summary>
        public List<string> Tags
        {
            get { return _Tags; }
            set { _Tags = value; }
        }

        /// <summary>
        /// The tags joined with ",".
        /// </summary>
        [XmlIgnore()]
        public string TagString
        {
            get { return string.Join(",", _Tags.ToArray()); }
        }

        public string ReferenceUrl
        {
            get { return _ReferenceUrl; }
            set { _ReferenceUrl = value; }
        }

        /// <summary>
        /// The public name of the category.
        /// </summary>
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        public int Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        public int FileVersion
        {
            get { return _FileVersion; }
            set { _FileVersion = value; }
        }

        public bool DisableAutoComments
        {
            get { return _DisableAutoComments; }
            set { _DisableAutoComments = value; }
        }

        [XmlIgnore()]
        public Folder ParentFolder
        {
            get { return _ParentFolder; }
            set { _ParentFolder = value; }
        }

        [XmlIgnore()]
        public Snippet PreviousSnippet
        {
            get { return _PreviousSnippet; }
            set { _PreviousSnippet = value; }
        }

        [XmlIgnore()]
        public Snippet NextSnippet
        {
            get { return _NextSnippet; }
            set { _NextSnippet = value; }
        }

        /// <summary>
        /// Setting it raises SnippetChanged, so the tree can show the queued snippet.
        /// </summary>
        [XmlIgnore()]
        public bool IsQueued
        {
            get { return _IsQueued; }
            set
            {
                _IsQueued = value;
                OnSnippetChanged();
            }
        }

        /// <summary>
        /// The tree node that shows this snippet.
        /// </summary>
        [XmlIgnore()]
        public object Container
        {
            get { return _Container; }
            set { _Container = value; }
        }

        /// <summary>
        /// The file the snippet is kept in; it does not follow the description, so a rename keeps it.
        /// </summary>
        [XmlIgnore()]
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }
        #endregion

        #region Methods
        public void OnSnippetChanged()
        {
            if (SnippetChanged != null)
                SnippetChanged(this, EventArgs.Empty);
        }

        public void OnSnippetRemoved()
        {
            if (SnippetRemoved != null)
                SnippetRemoved(this, EventArgs.Empty);
        }

        /// <summary>
        /// Brings the snippet up to date before it is shown; a plain snippet has nothing to refresh.
        /// </summary>
        public virtual void EnsureUpTodate()
        {
        }

        public virtual bool CanMapToHotKey()
        {
            return true;
        }

        /// <summary>
        /// Sorts by Order, then by Description.
        /// </summary>
        public int CompareTo(Snippet other)
        {
            if (other == null)
                return 1;
            int result = Order.CompareTo(other.Order);
            if (result == 0)
                result = string.Compare(Description, other.Description, StringComparison.CurrentCulture);
            return result;
        }
        #endregion
    }
}
