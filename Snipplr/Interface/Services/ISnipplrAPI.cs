using CookComputing.XmlRpc;

namespace LanraFen.Snipplr.Interface.Services
{
    /// <summary>
    /// The Snipplr XML-RPC web service, as called by SnipplrProvider. XmlRpcProxyGen builds the
    /// client from this interface; the address comes from [XmlRpcUrl], and a custom proxy set
    /// through IXmlRpcProxy.Proxy receives the calls instead of the host.
    /// </summary>
    [XmlRpcUrl("http://snipplr.com/xml-rpc")]
    public interface ISnipplrAPI : IXmlRpcProxy
    {
        /// <summary>
        /// 1 when the key belongs to a user, anything else when it does not.
        /// </summary>
        [XmlRpcMethod("user.checkkey")]
        int ValidateAPIKey(string apiKey);

        /// <summary>
        /// The snippets owned by the key's user: id and time of the last change.
        /// </summary>
        [XmlRpcMethod("snippet.list")]
        SnippetListResult[] GetUserSnippets(string apiKey);

        /// <summary>
        /// The snippets the key's user has marked as favourites.
        /// </summary>
        [XmlRpcMethod("snippet.favorites")]
        SnippetListResult[] GetUserFavorites(string apiKey);

        /// <summary>
        /// The whole snippet; its source comes HTML-encoded.
        /// </summary>
        [XmlRpcMethod("snippet.get")]
        SnippetDetails GetSnippetDetails(int snippetId);

        /// <summary>
        /// Publishes a new snippet owned by the key's user; tags are separated by spaces.
        /// </summary>
        [XmlRpcMethod("snippet.post")]
        int AddSnippet(string apiKey, string title, string code, string tags, string language);

        /// <summary>
        /// Deletes one of the key's user's own snippets.
        /// </summary>
        [XmlRpcMethod("snippet.delete")]
        int DeleteSnippet(string apiKey, int snippetId);

        /// <summary>
        /// Takes a snippet off the key's user's favourites.
        /// </summary>
        [XmlRpcMethod("snippet.unfavorite")]
        int RemoveFavorite(string apiKey, int snippetId);
    }
}
