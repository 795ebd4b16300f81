/*
 * Declares a tree node with a settable parent link and a mutable child list.
 */
using System.Collections.Generic;

namespace LanraFen.Services.Interface
{
    public interface ISnippetNode
    {
        List<ISnippetNode> ChildNodes { get; set; }
        ISnippetNode ParentNode { get; set; }
    }
}
