using System;
using CookComputing.XmlRpc;

namespace LanraFen.Snipplr.Interface.Services
{
    /// <summary>
    /// One entry of a snippet list: the snippet's id (a number in a string) and when it last
    /// changed.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct SnippetListResult
    {
        public string id;
        public SnippetUpdated updated;
    }

    /// <summary>
    /// The time of a snippet's last change, as a list entry carries it.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct SnippetUpdated
    {
        public DateTime datetime;
    }
}
