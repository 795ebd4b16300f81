// Stand-in for CookComputing.XmlRpc.XmlRpcFaultException : written from LanraFen's calls.
using System;
using System.Runtime.Serialization;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Thrown when the server answers a call with a fault.
    /// </summary>
    /// <remarks>Serializable because Mono's remoting wrapper serializes exceptions thrown from a
    /// transparent proxy.</remarks>
    [Serializable]
    public class XmlRpcFaultException : Exception
    {
        private int _FaultCode;

        public XmlRpcFaultException(int faultCode, string faultString)
            : base("Server returned a fault exception: [" + faultCode + "] " + faultString)
        {
            _FaultCode = faultCode;
        }

        protected XmlRpcFaultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _FaultCode = info.GetInt32("FaultCode");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("FaultCode", _FaultCode);
        }

        /// <summary>
        /// The faultCode member of the fault.
        /// </summary>
        public int FaultCode
        {
            get { return _FaultCode; }
        }
    }
}
