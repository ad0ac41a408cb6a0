// Stand-in for the Pythia TDS server of this machine: the directory server that the Pythia
// provider and the VCI provider reach over .NET Remoting at tcp://localhost:11010/TDSServer.
// It keeps the registered services in memory. It also stands in for the remote vehicle access
// devices (VCIs) that such a directory lists: it publishes each device of
// stubs/data/TDSServer/VirgoAccess.xml on the same channel and registers it with its tcp:// URI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Xml;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.Pythia.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace StandInServers
{
    public class TDSServer : IStandInServer
    {
        private const string PORT = "11010";

        private IChannel channel;

        public string Name
        {
            get { return "TDSServer"; }
        }

        public void Start(string dataDirectory)
        {
            ObjRef objRef;
            TDSRegistry registry = new TDSRegistry();
            if (CommunicationServices.ProvideChannel(CommunicationServices.Transport.Tcp, CommunicationServices.Formatter.Binary,
                    CommunicationServices.Direction.Server, PORT, TimeSpan.Zero, out channel) != ErrorCode.OK ||
                CommunicationServices.PublishService(registry, "TDSServer", typeof(ITDSServer), out objRef) != ErrorCode.OK)
            {
                throw new InvalidOperationException("TDSServer: port " + PORT + " not available");
            }

            XmlDocument devices = new XmlDocument();
            devices.Load(Path.Combine(Path.Combine(dataDirectory, "TDSServer"), "VirgoAccess.xml"));
            foreach (XmlElement element in devices.GetElementsByTagName("device"))
            {
                string objectUri = element.GetAttribute("objectUri");
                CommunicationServices.PublishService(new VirgoAccessDevice(element), objectUri, typeof(VirgoAccessDevice), out objRef);
                registry.RegisterService(new TDSInformationDO
                {
                    ServiceName = element.GetAttribute("service"),
                    Uri = string.Format("tcp://{0}:{1}/{2}", HostInfo.Localhost.Address.AddressString, PORT, objectUri),
                    Protocol = element.GetAttribute("protocol"),
                    Format = element.GetAttribute("format"),
                    Location = (Location)Enum.Parse(typeof(Location), element.GetAttribute("location")),
                    Performance = int.Parse(element.GetAttribute("performance")),
                });
            }
        }

        public void Stop()
        {
            CommunicationServices.CloseChannel(channel);
        }
    }

    /// <summary>
    /// The directory: services by name, each entry once per name and URI.
    /// </summary>
    public class TDSRegistry : MarshalByRefObject, ITDSServer
    {
        private readonly List<TDSInformationDO> services = new List<TDSInformationDO>();

        /// <summary>
        /// Returning null gives the published registry an unlimited lease, so .NET Remoting never
        /// disconnects it for idleness. The default lease of MarshalByRefObject runs out after a
        /// few minutes without calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public ErrorCode FindService(string serviceName, out IList<ITDSInformation> serviceInfos)
        {
            lock (services)
                serviceInfos = services.FindAll(s => s.ServiceName == serviceName).ConvertAll(s => (ITDSInformation)s);
            return ErrorCode.OK;
        }

        public ErrorCode RegisterService(TDSInformationDO serviceInfo)
        {
            lock (services)
            {
                services.RemoveAll(s => SameEntry(s, serviceInfo));
                services.Add(serviceInfo);
            }
            return ErrorCode.OK;
        }

        public ErrorCode DeregisterService(TDSInformationDO serviceInfo)
        {
            lock (services)
                return services.RemoveAll(s => SameEntry(s, serviceInfo)) > 0 ? ErrorCode.OK : ErrorCode.Invalid;
        }

        public bool IsAlive()
        {
            return true;
        }

        private static bool SameEntry(TDSInformationDO a, TDSInformationDO b)
        {
            return a.ServiceName == b.ServiceName && a.Uri == b.Uri;
        }
    }

    /// <summary>
    /// A remote vehicle access device with the values of its data element. Allocate reserves it
    /// for one owner, Release frees it; it knows no queries.
    /// </summary>
    public class VirgoAccessDevice : MarshalByRefObject, IVehicleAccess, IVehicleAccessWebServiceCapable
    {
        private readonly XmlElement data;
        private VehicleAccessState state;
        private VehicleAccessSessionInfoDO session;

        public VirgoAccessDevice(XmlElement data)
        {
            this.data = data;
            state = (VehicleAccessState)Enum.Parse(typeof(VehicleAccessState), data.GetAttribute("state"));
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string Id { get { return data.GetAttribute("id"); } }
        public long Handle { get { return long.Parse(data.GetAttribute("handle")); } }
        public string Name { get { return data.GetAttribute("name"); } }
        public string Type { get { return data.GetAttribute("type"); } }
        public string Serial { get { return data.GetAttribute("serial"); } }
        public string Vin { get { return data.GetAttribute("vin"); } }
        public string Firmware { get { return data.GetAttribute("firmware"); } }
        public int IgnitionVoltage { get { return int.Parse(data.GetAttribute("ignitionVoltage")); } }
        public int BatteryVoltage { get { return int.Parse(data.GetAttribute("batteryVoltage")); } }
        public string VisualId { get { return data.GetAttribute("visualId"); } }
        public VehicleAccessState State { get { return state; } }
        public IVehicleAccessChannelInfo[] Channels { get { return ChannelDataObjects; } }
        public IVehicleAccessConnectionInfo Connection { get { return ConnectionDataObject; } }
        public IVehicleAccessSessionInfo Session { get { return session; } }
        public VehicleAccessSessionInfoDO SessionDataObject { get { return session; } }

        public VehicleAccessChannelInfoDO[] ChannelDataObjects
        {
            get
            {
                List<VehicleAccessChannelInfoDO> channels = new List<VehicleAccessChannelInfoDO>();
                foreach (XmlElement channel in data.GetElementsByTagName("channel"))
                {
                    channels.Add(new VehicleAccessChannelInfoDO
                    {
                        Type = channel.GetAttribute("type"),
                        Name = channel.GetAttribute("name"),
                        IPAddress = channel.GetAttribute("ipAddress"),
                        Port = int.Parse(channel.GetAttribute("port")),
                        State = (VehicleAccessChannelState)Enum.Parse(typeof(VehicleAccessChannelState), channel.GetAttribute("state")),
                    });
                }
                return channels.ToArray();
            }
        }

        public VehicleAccessConnectionInfoDO ConnectionDataObject
        {
            get
            {
                XmlElement connection = (XmlElement)data.GetElementsByTagName("connection")[0];
                return new VehicleAccessConnectionInfoDO
                {
                    IPAddress = connection.GetAttribute("ipAddress"),
                    MACAddress = connection.GetAttribute("macAddress"),
                    Gateway = connection.GetAttribute("gateway"),
                    NetworkMask = connection.GetAttribute("networkMask"),
                    Type = (VehicleAccessConnectionType)Enum.Parse(typeof(VehicleAccessConnectionType), connection.GetAttribute("type")),
                };
            }
        }

        public ErrorCode Allocate(string owner, string ipAddress)
        {
            lock (data)
            {
                if (state != VehicleAccessState.Available)
                    return VehicleAccessErrorCode.AlreadyReserved;
                state = VehicleAccessState.Reserved;
                session = new VehicleAccessSessionInfoDO { Id = Guid.NewGuid().ToString(), Name = Name, Owner = owner };
                return ErrorCode.OK;
            }
        }

        public ErrorCode Release()
        {
            lock (data)
            {
                state = VehicleAccessState.Available;
                session = null;
                return ErrorCode.OK;
            }
        }

        public ErrorCode Refresh()
        {
            return ErrorCode.OK;
        }

        public ErrorCode Query<T>(out T result, string property, params object[] args)
        {
            result = default(T);
            return ErrorCode.Invalid;
        }
    }
}
