// Base of the stand-ins that answer a SOAP 1.1 (document/literal, wrapped) service: the agent and
// the Virgo IVM connector. Each reads and writes the wire format with the XmlSerializer mappings
// of the client class the program uses, so it matches that client exactly. "<operation>.xml" under
// the server's data folder (stubs/data/<name>/) holds an operation's answer as its
// <operationResponse> element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace StandInServers
{
    public abstract class SoapStandInServer : HttpStandInServer
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly Dictionary<string, Operation> operations = new Dictionary<string, Operation>();
        private readonly object sync = new object();

        private sealed class Operation
        {
            public XmlSerializer Request;
            public XmlSerializer Response;
            public bool Void;
        }

        /// <summary>
        /// The server's data folder, named after it.
        /// </summary>
        protected string ServerDirectory
        {
            get { return Path.Combine(DataDirectory, Name); }
        }

        /// <summary>
        /// The path the service answers on; any other gets a SOAP fault.
        /// </summary>
        protected virtual string UrlPath
        {
            get { return null; }
        }

        /// <summary>
        /// The answer of one call, under a lock: the server's state needs no other.
        /// </summary>
        protected abstract object Answer(string operation, object[] args);

        /// <summary>
        /// Builds the request and response mappings of every operation as the SOAP client does:
        /// wrapper elements from SoapDocumentMethod, parts from the XmlElement attributes.
        /// </summary>
        protected void ImportOperations(Type client)
        {
            WebServiceBindingAttribute binding = (WebServiceBindingAttribute)client.GetCustomAttributes(typeof(WebServiceBindingAttribute), false)[0];
            XmlReflectionImporter importer = new XmlReflectionImporter(binding.Namespace);
            importer.IncludeTypes(client);
            List<string> names = new List<string>();
            List<XmlMapping> mappings = new List<XmlMapping>();
            foreach (MethodInfo method in client.GetMethods())
            {
                SoapDocumentMethodAttribute soap = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(method, typeof(SoapDocumentMethodAttribute));
                if (soap == null)
                    continue;
                XmlReflectionMember[] parts = method.GetParameters()
                    .Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p) })
                    .ToArray();
                XmlReflectionMember[] result = method.ReturnType == typeof(void) ? new XmlReflectionMember[0] : new[]
                {
                    new XmlReflectionMember { MemberName = method.Name + "Result", MemberType = method.ReturnType, XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes) }
                };
                XmlMembersMapping request = importer.ImportMembersMapping(string.IsNullOrEmpty(soap.RequestElementName) ? method.Name : soap.RequestElementName, soap.RequestNamespace, parts, true);
                XmlMembersMapping response = importer.ImportMembersMapping(string.IsNullOrEmpty(soap.ResponseElementName) ? method.Name + "Response" : soap.ResponseElementName, soap.ResponseNamespace, result, true);
                request.SetKey(method.Name + ":request");
                response.SetKey(method.Name + ":response");
                names.Add(method.Name);
                mappings.Add(request);
                mappings.Add(response);
            }
            XmlSerializer[] serializers = XmlSerializer.FromMappings(mappings.ToArray());
            for (int i = 0; i < names.Count; i++)
                operations[names[i]] = new Operation { Request = serializers[2 * i], Response = serializers[2 * i + 1], Void = client.GetMethod(names[i]).ReturnType == typeof(void) };
        }

        protected override void Handle(HttpListenerContext context)
        {
            if (UrlPath != null && context.Request.Url.AbsolutePath != UrlPath)
            {
                Fault(context, "No service at " + context.Request.Url.AbsolutePath);
                return;
            }
            XmlDocument request = new XmlDocument();
            request.LoadXml(ReadBody(context.Request));
            XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
            ns.AddNamespace("soap", SoapNamespace);
            XmlElement call = request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            Operation operation;
            if (call == null || !operations.TryGetValue(call.LocalName, out operation))
            {
                Fault(context, "Unknown operation " + (call == null ? "(none)" : call.LocalName));
                return;
            }
            object[] args = (object[])operation.Request.Deserialize(new XmlNodeReader(call));
            object result;
            try
            {
                lock (sync)
                    result = Answer(call.LocalName, args);
            }
            catch (Exception ex)
            {
                Fault(context, ex.Message);
                return;
            }

            MemoryStream body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                operation.Response.Serialize(writer, operation.Void ? new object[0] : new[] { result });
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            Answer(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetString(body.ToArray()));
        }

        private static void Fault(HttpListenerContext context, string message)
        {
            Answer(context, 500, "text/xml; charset=utf-8",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body><soap:Fault>" +
                "<faultcode>soap:Server</faultcode><faultstring>" + System.Security.SecurityElement.Escape(message) + "</faultstring><detail/></soap:Fault></soap:Body></soap:Envelope>");
        }

        /// <summary>
        /// The answer an operation's data file holds, read with the operation's response mapping.
        /// </summary>
        protected object ReadData(string operation)
        {
            string path = Path.Combine(ServerDirectory, operation + ".xml");
            if (!File.Exists(path))
                throw new InvalidOperationException("No data for operation " + operation);
            using (XmlReader reader = XmlReader.Create(path))
            {
                object[] values = (object[])operations[operation].Response.Deserialize(reader);
                return values.Length > 0 ? values[0] : null;
            }
        }
    }
}
