// Stand-in for CookComputing.XmlRpc.XmlRpcProxyGen : written from LanraFen's calls.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Builds client objects for XML-RPC interfaces.
    /// </summary>
    public static class XmlRpcProxyGen
    {
        /// <summary>
        /// Returns an object implementing interface T (which derives IXmlRpcProxy) whose methods
        /// post XML-RPC calls to the interface's endpoint.
        /// </summary>
        public static T Create<T>()
        {
            Type type = typeof(T);
            // Only interfaces that derive IXmlRpcProxy are accepted here, whereas XML-RPC.NET also
            // builds proxies for interfaces that do not derive it, and those proxies can still be
            // cast to IXmlRpcProxy.
            if (!type.IsInterface || !typeof(IXmlRpcProxy).IsAssignableFrom(type))
                throw new ArgumentException(type.FullName + " must be an interface deriving IXmlRpcProxy");
            return (T)new XmlRpcClientProxy(type).GetTransparentProxy();
        }
    }

    /// <summary>
    /// The remoting proxy behind the object returned by XmlRpcProxyGen.Create: IXmlRpcProxy
    /// members are kept here, every other interface method becomes one HTTP POST.
    /// </summary>
    internal class XmlRpcClientProxy : RealProxy, IRemotingTypeInfo
    {
        #region Member Variables

        private Type _Type;
        private IWebProxy _Proxy = WebRequest.DefaultWebProxy;
        private string _Url;

        #endregion

        #region Constructors

        public XmlRpcClientProxy(Type type)
            : base(type)
        {
            _Type = type;
        }

        #endregion

        #region RealProxy Members

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            try
            {
                object ret;
                if (method.DeclaringType == typeof(IXmlRpcProxy))
                    ret = InvokeProxyMember(method.Name, call.Args);
                else if (method.DeclaringType == typeof(object))
                    ret = method.Invoke(this, call.Args);
                else
                    ret = Call(method, call.Args);
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        #endregion

        #region IRemotingTypeInfo Members

        public string TypeName
        {
            get { return _Type.FullName; }
            set { }
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(_Type);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The get/set accessors of IXmlRpcProxy.
        /// </summary>
        private object InvokeProxyMember(string name, object[] args)
        {
            // Only Proxy and Url are stored, and any other IXmlRpcProxy member throws
            // NotSupportedException in this stub, whereas XML-RPC.NET proxies implement all of
            // them, such as Timeout and Credentials.
            switch (name)
            {
                case "get_Proxy": return _Proxy;
                case "set_Proxy": _Proxy = (IWebProxy)args[0]; return null;
                case "get_Url": return _Url;
                case "set_Url": _Url = (string)args[0]; return null;
            }
            throw new NotSupportedException(name);
        }

        /// <summary>
        /// Posts one methodCall and maps the methodResponse to the method's return type.
        /// </summary>
        private object Call(MethodInfo method, object[] args)
        {
            XmlRpcMethodAttribute ma = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            string methodName = (ma != null && !string.IsNullOrEmpty(ma.Method)) ? ma.Method : method.Name;

            string url = _Url;
            if (string.IsNullOrEmpty(url))
            {
                XmlRpcUrlAttribute ua = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(_Type, typeof(XmlRpcUrlAttribute));
                // With neither Url nor [XmlRpcUrl] set, this stub throws
                // InvalidOperationException, where XML-RPC.NET throws its XmlRpcMissingUrl
                // exception.
                if (ua == null)
                    throw new InvalidOperationException("No URL for " + _Type.FullName + ": set Url or add [XmlRpcUrl]");
                url = ua.Uri;
            }

            byte[] body = XmlRpcSerializer.SerializeRequest(methodName, args);

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "text/xml";
            req.UserAgent = "XML-RPC.NET";
            req.Proxy = _Proxy;
            req.ContentLength = body.Length;
            using (Stream s = req.GetRequestStream())
                s.Write(body, 0, body.Length);

            XmlDocument doc = new XmlDocument();
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            using (Stream rs = resp.GetResponseStream())
                doc.Load(rs);

            return XmlRpcSerializer.DeserializeResponse(doc, method.ReturnType);
        }

        #endregion
    }
}
