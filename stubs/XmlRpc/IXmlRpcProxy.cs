// Stand-in for CookComputing.XmlRpc.IXmlRpcProxy : written from LanraFen's calls.
using System.Net;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Base of every interface handed to XmlRpcProxyGen.Create; carries the transport settings
    /// of the proxy object.
    /// </summary>
    public interface IXmlRpcProxy
    {
        /// <summary>
        /// HTTP proxy used for the calls; starts as WebRequest.DefaultWebProxy, null means a
        /// direct connection.
        /// </summary>
        IWebProxy Proxy { get; set; }

        /// <summary>
        /// Endpoint of the calls; when null the [XmlRpcUrl] attribute of the interface is used.
        /// </summary>
        string Url { get; set; }
    }
}
