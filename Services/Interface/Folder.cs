/*
 * Holds one node of the snippet tree: its name, child folders, snippets, a back-reference to its
 * parent and links to neighbouring folders. CreateSnippet appends a snippet and links it to the
 * previous last one, so the snippets form a two-way chain in list order. CreateSubfolder attaches
 * a new folder beneath this one. The On... methods raise the folder's events, and OnFolderRemoved
 * also marks the folder as removed for good.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LanraFen.Services.Interface
{
    /// <summary>
    /// A folder of snippets and subfolders. Top-level folders (the collections) are chained by
    /// Previous/NextFolder in the order of SnipItConfig.TopLevelFolders.
    /// </summary>
    public class Folder
    {
        #region Fields
        private string _Name;
        /// <summary>
        /// Starts empty rather than null; the setter swaps in another list as-is, without setting
        /// the snippets' or folders' parent links.
        /// </summary>
        private List<Folder> _ChildFolders = new List<Folder>();
        private List<Snippet> _Snippets = new List<Snippet>();
        /// <summary>
        /// Set by CreateSubfolder on the new child; otherwise null until something assigns it.
        /// </summary>
        private Folder _Parent;
        private Folder _PreviousFolder;
        private Folder _NextFolder;
        private object _Container;
        private Image _Icon;
        private bool _Expanded;
        /// <summary>
        /// Only OnFolderRemoved sets this, it is never reset, and WasRemoved has no setter.
        /// </summary>
        private bool _WasRemoved;
        #endregion

        #region Events
        public event EventHandler FolderRemoved;
        public event EventHandler FolderRenamed;
        /// <summary>
        /// Raised after a snippet was put at the top of Snippets.
        /// </summary>
        public event EventHandler SnippetInserted;
        #endregion

        #region Properties
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public List<Folder> ChildFolders
        {
            get { return _ChildFolders; }
            set { _ChildFolders = value; }
        }

        public List<Snippet> Snippets
        {
            get { return _Snippets; }
            set { _Snippets = value; }
        }

        public Folder Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public Folder PreviousFolder
        {
            get { return _PreviousFolder; }
            set { _PreviousFolder = value; }
        }

        public Folder NextFolder
        {
            get { return _NextFolder; }
            set { _NextFolder = value; }
        }

        /// <summary>
        /// The tree node that shows this folder.
        /// </summary>
        public object Container
        {
            get { return _Container; }
            set { _Container = value; }
        }

        public Image Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// Whether the folder's node starts expanded.
        /// </summary>
        public bool Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }

        public bool WasRemoved
        {
            get { return _WasRemoved; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The flag is set before the event is raised, so handlers already see WasRemoved as true.
        /// </summary>
        public void OnFolderRemoved()
        {
            _WasRemoved = true;
            // The null check skips raising when nothing is subscribed, which would otherwise
            // throw.
            if (FolderRemoved != null)
                FolderRemoved(this, EventArgs.Empty);
        }

        public void OnFolderRenamed()
        {
            if (FolderRenamed != null)
                FolderRenamed(this, EventArgs.Empty);
        }

        public void OnSnippetInserted()
        {
            if (SnippetInserted != null)
                SnippetInserted(this, EventArgs.Empty);
        }

        public Snippet CreateSnippet(string description)
        {
            // Builds a plain Snippet through the generic overload, so both paths share the
            // ordering and linking.
            return CreateSnippet<Snippet>(description);
        }

        /// <summary>
        /// Adds a new snippet at the end: its Order follows the last one's and it is linked to it.
        /// </summary>
        public virtual T CreateSnippet<T>(string description) where T : Snippet, new()
        {
            // The new() constraint lets subclasses of Snippet be created here and still be linked
            // into the chain.
            T snippet = new T();
            snippet.Description = description;
            snippet.ParentFolder = this;
            // Example: if the last snippet in the list has Order 4, the new one gets 5 and the two
            // are linked both ways. Order comes from the last list element, not the highest Order.
            // In an empty folder, Order keeps whatever T's constructor gives it and
            // PreviousSnippet is not set.
            if (Snippets.Count > 0)
            {
                Snippet last = Snippets[Snippets.Count - 1];
                snippet.Order = last.Order + 1;
                snippet.PreviousSnippet = last;
                last.NextSnippet = snippet;
            }
            // Appending does not raise SnippetInserted; that event is for a snippet put at the
            // top.
            Snippets.Add(snippet);
            return snippet;
        }

        /// <summary>
        /// Sets only Name and Parent; PreviousFolder and NextFolder stay unset and no event is
        /// raised.
        /// </summary>
        public virtual Folder CreateSubfolder(string name)
        {
            Folder folder = new Folder();
            folder.Name = name;
            folder.Parent = this;
            ChildFolders.Add(folder);
            return folder;
        }
        #endregion
    }
}
