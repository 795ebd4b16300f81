// Stand-in for the XML-RPC.NET serializer : written from LanraFen's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Writes methodCall documents (string and int parameters) and reads methodResponse documents.
    /// Types read: int (i4/int), string, bool, double, DateTime (dateTime.iso8601), arrays, and
    /// classes/structs through their public fields (members missing on either side are ignored).
    /// </summary>
    internal static class XmlRpcSerializer
    {
        private const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        #region Writing

        public static byte[] SerializeRequest(string methodName, object[] args)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlWriter w = XmlWriter.Create(ms, settings))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("methodCall");
                    w.WriteElementString("methodName", methodName);
                    w.WriteStartElement("params");
                    foreach (object arg in args)
                    {
                        w.WriteStartElement("param");
                        WriteValue(w, arg);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
                return ms.ToArray();
            }
        }

        private static void WriteValue(XmlWriter w, object value)
        {
            // A null argument throws ArgumentNullException here, where XML-RPC.NET throws
            // XmlRpcNullParameterException.
            if (value == null)
                throw new ArgumentNullException("value", "XML-RPC has no null value");

            w.WriteStartElement("value");
            // Only string and int arguments are written and anything else throws, whereas
            // XML-RPC.NET also serializes bool, double, DateTime, byte[], arrays and structs.
            if (value is string)
                w.WriteElementString("string", (string)value);
            else if (value is int)
                w.WriteElementString("i4", ((int)value).ToString(CultureInfo.InvariantCulture));
            else
                throw new NotSupportedException("Parameter type " + value.GetType().FullName);
            w.WriteEndElement();
        }

        #endregion

        #region Reading

        /// <summary>
        /// Returns the response value converted to returnType, or throws XmlRpcFaultException
        /// for a fault response.
        /// </summary>
        public static object DeserializeResponse(XmlDocument doc, Type returnType)
        {
            XmlElement fault = (XmlElement)doc.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                Dictionary<string, object> f = ParseValue(fault) as Dictionary<string, object>;
                object code = null, text = null;
                if (f != null)
                {
                    f.TryGetValue("faultCode", out code);
                    f.TryGetValue("faultString", out text);
                }
                throw new XmlRpcFaultException(code == null ? 0 : Convert.ToInt32(code, CultureInfo.InvariantCulture),
                    text == null ? "" : text.ToString());
            }

            XmlElement value = (XmlElement)doc.SelectSingleNode("/methodResponse/params/param/value");
            if (value == null)
                throw new XmlException("Response has neither params nor fault");
            return ConvertTo(ParseValue(value), returnType);
        }

        /// <summary>
        /// Reads a value element into int, bool, string, double, DateTime, object[] or
        /// Dictionary&lt;string, object&gt;.
        /// </summary>
        private static object ParseValue(XmlElement value)
        {
            XmlElement typed = null;
            foreach (XmlNode n in value.ChildNodes)
            {
                if (n is XmlElement)
                {
                    typed = (XmlElement)n;
                    break;
                }
            }
            if (typed == null)
                return value.InnerText;

            string text = typed.InnerText;
            switch (typed.Name)
            {
                case "i4":
                case "int":
                    return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case "boolean":
                    return text.Trim() == "1";
                case "string":
                    return text;
                case "double":
                    return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    return DateTime.ParseExact(text.Trim(), DateFormat, CultureInfo.InvariantCulture);
                case "array":
                    List<object> items = new List<object>();
                    foreach (XmlNode n in typed.SelectNodes("data/value"))
                        items.Add(ParseValue((XmlElement)n));
                    return items.ToArray();
                case "struct":
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach (XmlNode m in typed.SelectNodes("member"))
                    {
                        XmlNode name = m.SelectSingleNode("name");
                        XmlElement mv = (XmlElement)m.SelectSingleNode("value");
                        if (name != null && mv != null)
                            members[name.InnerText] = ParseValue(mv);
                    }
                    return members;
            }
            // base64 and every other unlisted element type throw here, whereas XML-RPC.NET reads
            // base64 into byte[].
            throw new XmlException("Unsupported XML-RPC type " + typed.Name);
        }

        /// <summary>
        /// Maps a parsed value to the .NET type the interface declares.
        /// </summary>
        private static object ConvertTo(object value, Type type)
        {
            if (type == typeof(void) || value == null)
                return null;
            if (type.IsInstanceOfType(value))
                return value;

            object[] items = value as object[];
            if (items != null && type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array result = Array.CreateInstance(elementType, items.Length);
                for (int i = 0; i < items.Length; i++)
                    result.SetValue(ConvertTo(items[i], elementType), i);
                return result;
            }

            Dictionary<string, object> members = value as Dictionary<string, object>;
            if (members != null)
            {
                object obj = Activator.CreateInstance(type);
                // Only public fields are filled and fields with no matching member are left as
                // they are, whereas XML-RPC.NET also maps properties and by default throws when a
                // field or property has no matching struct member.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object mv;
                    if (members.TryGetValue(field.Name, out mv))
                        field.SetValue(obj, ConvertTo(mv, field.FieldType));
                }
                return obj;
            }

            if (value is IConvertible && !type.IsArray)
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot map XML-RPC " + value.GetType().Name + " to " + type.FullName);
        }

        #endregion
    }
}
