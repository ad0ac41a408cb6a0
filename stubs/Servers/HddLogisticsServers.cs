// Stand-ins for the three HTTP endpoints that the HddLogisticsProvider talks to (addresses in its
// cfg\HddLogisticsProviderConfig.xml):
//   HddLookup   - the vehicle maker's HDD lookup SOAP service (port 23110): answers the operation
//                 named by SOAPAction with the HDDs of stubs/data/HddLookup/hdds.xml whose
//                 attributes match the operation's child elements, in a prefixed SOAP envelope.
//   HddWsmAgent - the WSM agent's XML endpoint (port 23111): answers <GetHddList category="..."/>
//                 with the HDDs of that category in stubs/data/HddWsmAgent/hdds.xml.
//   HddMedia    - the media server (port 23112): GET of a file answers 200 when the file is in
//                 stubs/data/HddMedia/, else 404.
// A request they cannot answer gets HTTP 500.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace StandInServers
{
    public class HddLookupServer : HttpStandInServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Lookup = "http://www.vehiclemaker.example/hddLookup";

        public override string Name { get { return "HddLookup"; } }

        protected override int Port { get { return 23110; } }

        protected override void Handle(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement operation = XDocument.Parse(ReadBody(context.Request)).Descendants(Soap + "Body").Elements().FirstOrDefault();
            if (operation == null || action != "http://www.vehiclemaker.example/hddLookup/HDDService/" + operation.Name.LocalName)
                throw new InvalidOperationException("SOAPAction does not name the operation of the body");
            XElement[] found = XDocument.Load(Path.Combine(Path.Combine(DataDirectory, "HddLookup"), "hdds.xml")).Root.Elements("hdd")
                .Where(hdd => operation.Elements().All(e => (string)hdd.Attribute(e.Name.LocalName) == e.Value))
                .Select(hdd => new XElement(Lookup + "hdd", hdd.Attributes().Select(a => new XAttribute(Lookup + a.Name.LocalName, a.Value))))
                .ToArray();
            int status = found.Length > 0 ? 200 : 500;
            object content = found.Length > 0
                ? new XElement(Lookup + (operation.Name.LocalName + "Response"), new XAttribute(XNamespace.Xmlns + "ns1", Lookup), found)
                : new XElement(Soap + "Fault", new XElement("faultcode", "SOAP-ENV:Client"), new XElement("faultstring", "No HDD matches"));
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap), new XElement(Soap + "Body", content));
            Answer(context, status, "text/xml; charset=utf-8", envelope.ToString(SaveOptions.DisableFormatting));
        }
    }

    public class HddWsmAgentServer : HttpStandInServer
    {
        public override string Name { get { return "HddWsmAgent"; } }

        protected override int Port { get { return 23111; } }

        protected override void Handle(HttpListenerContext context)
        {
            XElement request = XElement.Parse(ReadBody(context.Request));
            if (request.Name.LocalName != "GetHddList")
                throw new InvalidOperationException("Unknown request " + request.Name.LocalName);
            XElement list = XDocument.Load(Path.Combine(Path.Combine(DataDirectory, "HddWsmAgent"), "hdds.xml")).Root;
            XElement answer = new XElement("HddList", list.Elements("hdd").Where(hdd => (string)hdd.Attribute("category") == (string)request.Attribute("category")));
            Answer(context, 200, "text/xml; charset=utf-8", answer.ToString(SaveOptions.DisableFormatting));
        }
    }

    public class HddMediaServer : HttpStandInServer
    {
        public override string Name { get { return "HddMedia"; } }

        protected override int Port { get { return 23112; } }

        protected override void Handle(HttpListenerContext context)
        {
            string file = Path.Combine(Path.Combine(DataDirectory, "HddMedia"), Path.GetFileName(context.Request.Url.LocalPath));
            if (File.Exists(file))
                Answer(context, 200, "application/octet-stream", File.ReadAllText(file));
            else
                Answer(context, 404, "text/plain", "not found");
        }
    }
}
