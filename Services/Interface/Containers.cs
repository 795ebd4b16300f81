using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanraFen.Services.Interface
{
    /// <summary>
    /// A tree node or item that shows one snippet.
    /// </summary>
    public interface ISnippetContainer
    {
        Snippet Snippet { get; }
    }

    /// <summary>
    /// A tree node or item that shows one folder.
    /// </summary>
    public interface IFolderContainer
    {
        Folder Folder { get; }
    }

    /// <summary>
    /// Supplies the values typed into a snippet's [[FIELD]] boxes, by field name.
    /// </summary>
    public interface ISnippetTemplateProvider
    {
        Dictionary<string, string> TemplateValues { get; }
    }

    /// <summary>
    /// Data dropped or pasted to become a snippet, with the snippet it landed on. The callers also
    /// pass the folder it landed on; nothing reads it back.
    /// </summary>
    public class SnippetEventArgs : EventArgs
    {
        private IDataObject _Data;
        private Snippet _Snippet;

        public SnippetEventArgs(IDataObject data, Snippet snippet, Folder folder)
        {
            _Data = data;
            _Snippet = snippet;
        }

        public IDataObject Data
        {
            get { return _Data; }
        }

        public Snippet Snippet
        {
            get { return _Snippet; }
        }
    }
}
