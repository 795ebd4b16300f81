using CookComputing.XmlRpc;

namespace LanraFen.Snipplr.Interface.Services
{
    /// <summary>
    /// A whole snippet as the service returns it; source is HTML-encoded, tags are separated by
    /// spaces or commas.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct SnippetDetails
    {
        public string id;
        public string title;
        public string language;
        public string source;
        public string tags;
        public string comment;
        public string snipplr_url;
    }
}
