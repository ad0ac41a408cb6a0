// Stand-in for a SOAP web service that the WebService provider finds in the directory and
// queries: the vehicle maker's part information service (port 23120, path /PartInfoService). At
// start it registers itself in the Pythia TDS server (stand-in TDSServer, started before it: the
// servers of one process start in the order of their names) under the service name
// "PartInfoService". It answers GetPartInfo with the parts of stubs/data/WebService/parts.xml
// whose numbers the request names, each with the fields the request lists (all when it lists
// none), in a prefixed SOAP envelope; an unknown part number gets a SOAP fault with HTTP 500.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.Pythia.Interface;

namespace StandInServers
{
    public class WebServiceServer : HttpStandInServer
    {
        private const string PATH = "/PartInfoService";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Parts = "http://www.vehiclemaker.example/partInfo";

        public override string Name { get { return "WebService"; } }

        protected override int Port { get { return 23120; } }

        public override void Start(string dataDirectory)
        {
            base.Start(dataDirectory);
            ITDSServer tds;
            if (CommunicationServices.ConnectToService("tcp://localhost:11010/TDSServer", CommunicationServices.Transport.Tcp,
                    CommunicationServices.Formatter.Binary, null, TimeSpan.Zero, out tds) != ErrorCode.OK ||
                tds.RegisterService(new TDSInformationDO
                {
                    ServiceName = "PartInfoService",
                    Uri = string.Format("http://127.0.0.1:{0}{1}", Port, PATH),
                    Protocol = "http",
                    Format = "webservice",
                    Location = Location.Alice,
                    Performance = 1,
                    Attributes = new SerializableDictionary<string, string> { { "version", "1.0" } },
                }) != ErrorCode.OK)
            {
                throw new InvalidOperationException("WebService: TDSServer not available");
            }
        }

        protected override void Handle(HttpListenerContext context)
        {
            if (context.Request.Url.AbsolutePath != PATH)
            {
                Answer(context, 404, "text/plain", "not found");
                return;
            }
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement operation = XDocument.Parse(ReadBody(context.Request)).Descendants(Soap + "Body").Elements().FirstOrDefault();
            if (operation == null || operation.Name != Parts + "GetPartInfo" || action != operation.Name.LocalName)
                throw new InvalidOperationException("SOAPAction does not name the operation GetPartInfo");

            XElement[] known = XDocument.Load(Path.Combine(Path.Combine(DataDirectory, "WebService"), "parts.xml")).Root.Elements("part").ToArray();
            string[] fields = operation.Descendants().Where(e => e.Name.LocalName == "field").Select(e => e.Value).ToArray();
            object content;
            int status = 200;
            string[] unknown = operation.Elements(Parts + "partNumber").Select(e => e.Value).Where(n => !known.Any(p => (string)p.Attribute("number") == n)).ToArray();
            if (unknown.Length > 0)
            {
                status = 500;
                content = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", "Unknown part " + string.Join(", ", unknown)));
            }
            else
            {
                content = new XElement(Parts + "GetPartInfoResponse", new XAttribute(XNamespace.Xmlns + "p", Parts),
                    operation.Elements(Parts + "partNumber").Select(n => known.First(p => (string)p.Attribute("number") == n.Value)).Select(p =>
                        new XElement(Parts + "part", new XAttribute("number", (string)p.Attribute("number")),
                            p.Attributes().Where(a => a.Name != "number" && (fields.Length == 0 || fields.Contains(a.Name.LocalName))))));
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content));
            Answer(context, status, "text/xml; charset=utf-8", envelope.ToString(SaveOptions.DisableFormatting));
        }
    }
}
