// Stand-in for the IVM connector service of a Virgo vehicle access (a VCI), which the WsmProvider
// reaches with the agent beans' IVMConnector client at http://<ipAddress>:<port><urlPath> of its
// VirgoAccessList.xml and VirgoAccessProviderConfig.xml; it answers on the port and path of the
// shipped VirgoAccessProviderConfig.xml (bin/IXVIVAN/DataProcurement/cfg/). A VCI is a device: this
// plain stand-in is one device that answers the three operations the WsmProvider calls. getDeviceInformation
// answers the device of stubs/data/virgo/getDeviceInformation.xml, read once at start;
// reserveDevice reserves it for one handle at a time (owner and state change), releaseDevice with
// that handle frees it.
using System;
using System.IO;
using System.Xml;
using IXVIVAN.Taurus.IspiAgentService.IIvmConnector;

namespace StandInServers
{
    public class VirgoServer : SoapStandInServer
    {
        private const string ConfigPath = @"IXVIVAN\DataProcurement\cfg\VirgoAccessProviderConfig.xml";

        // Error codes of the answers.
        private const short AlreadyReserved = 2;
        private const short UnknownSession = 3;

        // Device states: free, and reserved.
        private const short StateFree = 4;
        private const short StateReserved = 5;

        private int port;
        private string urlPath;
        private DeviceInformation device;
        private long handle;
        private long lastHandle;

        public override string Name
        {
            get { return "virgo"; }
        }

        protected override int Port
        {
            get { return port; }
        }

        protected override string UrlPath
        {
            get { return urlPath; }
        }

        public override void Start(string dataDirectory)
        {
            string exeDirectory = Path.GetDirectoryName(new Uri(typeof(VirgoServer).Assembly.CodeBase).LocalPath);
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(exeDirectory, ConfigPath.Replace('\\', Path.DirectorySeparatorChar)));
            XmlElement server = (XmlElement)config.SelectSingleNode("/VirgoAccessProviderConfig/VirgoAccessHttpServer");
            port = int.Parse(server.GetAttribute("port"));
            urlPath = server.GetAttribute("urlPath");
            ImportOperations(typeof(IVMConnector));

            base.Start(dataDirectory);
            device = (DeviceInformation)ReadData("getDeviceInformation");
        }

        protected override object Answer(string operation, object[] args)
        {
            switch (operation)
            {
                case "getDeviceInformation":
                    return device;
                case "reserveDevice":
                    if (handle != 0)
                        return new ReserveVCIDevice { error = AlreadyReserved };
                    handle = ++lastHandle;
                    device.sessionOwnerOrNull = (string)args[1];
                    device.state = StateReserved;
                    return new ReserveVCIDevice { handle = handle };
                case "releaseDevice":
                    if (handle == 0 || (long)args[1] != handle)
                        return new ReleaseVCIDevice { error = UnknownSession };
                    handle = 0;
                    device.sessionOwnerOrNull = null;
                    device.state = StateFree;
                    return new ReleaseVCIDevice();
            }
            throw new InvalidOperationException("No answer for operation " + operation);
        }
    }
}
