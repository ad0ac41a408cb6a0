// Stand-in for the ISPI agent's SOAP service (IspiAgentService v2), which the WsmProvider
// reaches through its agent backend at http://localhost:23006/services/IspiAgentService/v2.
// The agent is a server that manages the workshop's machines and vehicle accesses; this plain
// stand-in only answers the operations the WsmProvider calls, in the wire format that the
// backend's attributes and the agent beans give (SOAP 1.1, document/literal wrapped). It reads
// that format with the backend's own XmlSerializer mappings, so it matches the backend exactly.
//
// Data under stubs/data/agent/: "<operation>.xml" holds the answer of an operation as its
// <operationResponse> element; it is read on every call, so edits show at once. Shares
// (UncLink.uncPath) name folders relative to that folder. Two files are read once at start and
// then kept as state: ivmGetActiveDeviceList.xml (the vehicle accesses; ivmReserveDevice,
// ivmReleaseDevice, ivmRefreshSession and ivmAddDeviceToList change them) and findServices.xml
// (the directory; registerService and deregisterService change it). An operation without data
// or unknown to the backend answers a SOAP fault.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using IXVIVAN.Taurus.IspiAgentService.IIvmConnector;
using IXVIVAN.Taurus.IspiAgentService.Interface;

namespace StandInServers
{
    public class AgentServer : SoapStandInServer
    {
        private const string BackendPath = @"IXVIVAN\Environment\Wsm\IXVIVAN.Taurus.WsmProvider.AgentBackend.dll";

        // Error codes of the IVM answers.
        private const short DeviceNotFound = 1;
        private const short AlreadyReserved = 2;
        private const short UnknownSession = 3;

        // IVM device states: free, and reserved by a session.
        private const short StateAvailable = 1;
        private const short StateConnected = 3;

        private List<ListEntryEx> devices;
        private readonly Dictionary<long, ListEntryEx> sessions = new Dictionary<long, ListEntryEx>();
        private long lastHandle;
        private List<ServiceUrl> services;

        public override string Name
        {
            get { return "agent"; }
        }

        protected override int Port
        {
            get { return 23006; }
        }

        public override void Start(string dataDirectory)
        {
            string exeDirectory = Path.GetDirectoryName(new Uri(typeof(AgentServer).Assembly.CodeBase).LocalPath);
            Type backend = Assembly.LoadFrom(Path.Combine(exeDirectory, BackendPath.Replace('\\', Path.DirectorySeparatorChar))).GetTypes()
                .First(t => typeof(IIspiAgentService).IsAssignableFrom(t));
            ImportOperations(backend);

            base.Start(dataDirectory);
            devices = ((ActiveDeviceListEx)ReadData("ivmGetActiveDeviceList")).listEntryListEx.ToList();
            services = ((ServiceUrl[])ReadData("findServices")).ToList();
        }

        /// <summary>
        /// The answer of one call: IVM and directory operations work on the kept state, every other
        /// operation answers from its data file.
        /// </summary>
        protected override object Answer(string operation, object[] args)
        {
            switch (operation)
            {
                case "ivmGetActiveDeviceList":
                    List<ListEntryEx> list = devices.Where(d => !(bool)args[0] || !sessions.ContainsValue(d)).ToList();
                    return new ActiveDeviceListEx { listEntryListEx = list.ToArray(), deviceCount = (short)list.Count, sessionCount = (short)sessions.Count };
                case "ivmGetDeviceState":
                    ListEntryEx device = FindDevice((string)args[0]);
                    return new DeviceStateEx { listEntryEx = device, error = device == null ? DeviceNotFound : (short)0 };
                case "ivmReserveDevice":
                    return Reserve((string)args[0], (string)args[1]);
                case "ivmReleaseDevice":
                    return new ReleaseDevice { error = Release((long)args[0]) };
                case "ivmRefreshSession":
                    ListEntryEx reserved;
                    if (!sessions.TryGetValue((long)args[0], out reserved))
                        return new RefreshSession { error = UnknownSession };
                    reserved.session.lastBeat = Environment.TickCount / 1000;
                    return new RefreshSession();
                case "ivmAddDeviceToList":
                    return AddDevice((int)args[0]);
                case "findServices":
                    return FindServices((string)args[0], (string)args[1]);
                case "registerService":
                    services.RemoveAll(s => s.context == (string)args[0]);
                    services.Add(new ServiceUrl { context = (string)args[0], attributes = (Entry[])args[1] });
                    return null;
                case "deregisterService":
                    if (services.RemoveAll(s => s.context == (string)args[0]) == 0)
                        throw new InvalidOperationException("Service " + args[0] + " is not registered");
                    return null;
            }

            object answer = ReadData(operation);
            UncLink share = answer as UncLink;
            if (share != null)
            {
                share.uncPath = Path.GetFullPath(Path.Combine(ServerDirectory, share.uncPath));
                Directory.CreateDirectory(share.uncPath);
            }
            return answer;
        }

        private ListEntryEx FindDevice(string id)
        {
            return devices.FirstOrDefault(d => d.deviceEx != null && d.deviceEx.id == id);
        }

        private ReserveDevice Reserve(string id, string owner)
        {
            ListEntryEx device = FindDevice(id);
            if (device == null)
                return new ReserveDevice { error = DeviceNotFound };
            if (sessions.ContainsValue(device))
                return new ReserveDevice { error = AlreadyReserved };

            long handle = ++lastHandle;
            sessions[handle] = device;
            device.session = new Session { id = (short)handle, owner = owner, lastBeat = Environment.TickCount / 1000 };
            device.state = StateConnected;
            return new ReserveDevice { handle = handle, id = (short)Command.DeviceStateEx, listEntry = Converter.ConvertListEntryExToListEntry(device) };
        }

        private short Release(long handle)
        {
            ListEntryEx device;
            if (!sessions.TryGetValue(handle, out device))
                return UnknownSession;
            sessions.Remove(handle);
            device.session = null;
            device.state = StateAvailable;
            return 0;
        }

        private AddDeviceToList AddDevice(int ip)
        {
            ListEntryEx device = devices.FirstOrDefault(d => d.connectionEx != null && d.connectionEx.ip == ip);
            if (device == null)
            {
                string address = new IPAddress(BitConverter.GetBytes(ip).Reverse().ToArray()).ToString();
                device = new ListEntryEx
                {
                    deviceEx = new DeviceEx { id = address, name = address, serial = address, state = StateAvailable },
                    connectionEx = new ConnectionTypeEx { ip = ip, type = ConnectionType.Ethernet },
                    state = StateAvailable,
                };
                devices.Add(device);
            }
            return new AddDeviceToList { listEntry = Converter.ConvertListEntryExToListEntry(device) };
        }

        /// <summary>
        /// The registered services whose name matches (or "*") and that carry the attribute the
        /// filter "(key=value)" names.
        /// </summary>
        private ServiceUrl[] FindServices(string name, string filter)
        {
            Match match = Regex.Match(filter ?? string.Empty, @"^\((?<key>[^=]+)=(?<value>.*)\)$");
            return services.Where(s => (name == "*" || s.context == name) &&
                    (!match.Success || (s.attributes ?? new Entry[0]).Any(e => e.key == match.Groups["key"].Value && e.value == match.Groups["value"].Value)))
                .ToArray();
        }
    }
}
