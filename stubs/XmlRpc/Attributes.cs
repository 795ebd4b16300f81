// Stand-in for the CookComputing.XmlRpc attributes (XmlRpcUrl, XmlRpcMethod, XmlRpcMissingMapping) : written from LanraFen's calls.
using System;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Endpoint address of an XML-RPC interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        private string _Uri;

        public XmlRpcUrlAttribute(string uri)
        {
            _Uri = uri;
        }

        /// <summary>
        /// The endpoint address.
        /// </summary>
        public string Uri
        {
            get { return _Uri; }
        }
    }

    /// <summary>
    /// Remote name of an interface method; without a name the .NET method name is sent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        private string _Method;

        public XmlRpcMethodAttribute(string method)
        {
            _Method = method;
        }

        /// <summary>
        /// The XML-RPC method name.
        /// </summary>
        public string Method
        {
            get { return _Method; }
        }
    }

    /// <summary>
    /// What to do when a struct member has no counterpart. This stand-in always ignores missing
    /// and extra members; the attribute is accepted for the callers' declarations.
    /// </summary>
    public enum MappingAction
    {
        Ignore
    }

    /// <summary>
    /// Declares how missing struct members are handled (see MappingAction).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute(MappingAction action)
        {
        }
    }
}
