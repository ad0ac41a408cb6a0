/*
 * Builds the list of vehicle access devices by polling IspiAgentService's device list through the
 * data procurement cache and then appending the accesses that VirgoAccessManager supplies from
 * configuration. Each polled entry is matched by device id to a VehicleAccessImplementation kept
 * in vehiclesDict, so the same object is updated across polls. Devices missing from the latest
 * poll are removed and disposed; a nonzero Handle is parked in removedVehiclesDataDict and handed
 * back when the same id reappears. The static helpers translate the raw numeric and packed fields
 * of each entry into the strings, enums and states exposed to callers, and they log state
 * transitions.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Collections;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;

// logging
using WELTADOR.Common.Logger;
using System.Collections;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public class VehicleAccessManager
    {
        private readonly IIspiAgentService wsmImpl = null;
        private readonly IDataProcurementProvider provider = null;
        private readonly IDataProcurementCache dpCacheInstance = null;
        private readonly IDataProcurementCacheAdmin dpCacheAdmin = null;
        /// <summary>
        /// Maps device id to its live access object; it persists between GetVehicleList calls, so
        /// callers see the same instance for a device from poll to poll.
        /// </summary>
        private ThreadSafeDictionary<string, VehicleAccessImplementation> vehiclesDict = new ThreadSafeDictionary<string, VehicleAccessImplementation>();
        /// <summary>
        /// Holds the handles of devices that dropped out of a poll, keyed by device id; an entry
        /// stays until that id is seen again.
        /// </summary>
        private ThreadSafeDictionary<string, VehicleAccessDataToPreserve> removedVehiclesDataDict = new ThreadSafeDictionary<string, VehicleAccessDataToPreserve>();
        /// <summary>
        /// Supplies the configured accesses that GetVehiclesFromCfg appends after the polled ones.
        /// </summary>
        private readonly VirgoAccessManager viAcManager = null;

        public VehicleAccessManager(IIspiAgentService wsm, IDataProcurementProvider prov, IDataProcurementCache cache, IDataProcurementCacheAdmin admin)
        {
            wsmImpl = wsm;
            provider = prov;
            dpCacheInstance = cache;
            dpCacheAdmin = admin;

            viAcManager = new VirgoAccessManager(prov, cache);
        }

        /// <summary>
        /// Turns a packed IPv4 value into dotted text by printing its bytes from the last array
        /// element to the first.
        /// </summary>
        private static string ConvertIpAddress(int ip)
        {
            byte[] bytes = BitConverter.GetBytes(ip);
            string ret = String.Empty;

            if (4 == bytes.Length)
            {
                ret = String.Format("{3}.{2}.{1}.{0}", bytes[0], bytes[1], bytes[2], bytes[3]);
            }
            LocalLogger.Progress(LogLevel.Info, "Konvertierte IP-Adresse: " + ret, "WsmProvider\\VehicleAccessManager.cs");

            return ret;
        }

        /// <summary>
        /// Formats the value as colon-separated pairs of hex digits.
        /// </summary>
        private static string ConvertMACAddress(long mac)
        {
            // x12 pads to at least twelve lowercase hex digits: 0x001A2B3C4D5E becomes
            // "001a2b3c4d5e", the loop builds ":00:1a:2b:3c:4d:5e", and Substring(1) drops the
            // leading colon; a value needing more digits yields more than six groups.
            string text = String.Format("{0:x12}", mac);
            string ret = "";
            for (int i = 0; i < text.Length; i += 2)
                ret += ":" + text.Substring(i, 2);

            return ret.Substring(1);
        }

        /// <summary>
        /// Maps a channel type code to a display label; codes not listed give "UNKNOWN".
        /// </summary>
        private static string GetChannelType(Int16 type)
        {
            switch (type)
            {
                ///< K-Line
                case (Int16)IspiAgentService.Interface.ChannelType.Kline: return "K-Line";

                ///< D-CAN
                case (Int16)IspiAgentService.Interface.ChannelType.DCAN: return "D-CAN";

                ///< MOST
                case (Int16)IspiAgentService.Interface.ChannelType.MOST: return "MOST";

                ///< Ethernet
                case (Int16)IspiAgentService.Interface.ChannelType.Ethernet: return "Ethernet";

                ///< RS232 (Moxa)
                case (Int16)IspiAgentService.Interface.ChannelType.RS232: return "RS232 (Moxa)";

                ///< Funkmodul
                case (Int16)IspiAgentService.Interface.ChannelType.Funk: return "Funkmodul";

                default: return "UNKNOWN";
            }
        }

        /// <summary>
        /// Gives the display name for a device type code; some labels differ from the enum member
        /// names, such as IMIB and L6VCI, and codes not listed give "Unknown".
        /// </summary>
        private static string GetVehicleAccessTypeString(Int16 type)
        {
            switch (type)
            {
                case (Int16)IspiAgentService.Interface.VAType.OPS:
                    return "OPS";

                case (Int16)IspiAgentService.Interface.VAType.OPPS:
                    return "OPPS";

                case (Int16)IspiAgentService.Interface.VAType.ICOM:
                    return "ICOM";

                case (Int16)IspiAgentService.Interface.VAType.IMIB:
                    return "iMIB";

                case (Int16)IspiAgentService.Interface.VAType.L6VCI:
                    return "L6-Fahrzeug";

                case (Int16)IspiAgentService.Interface.VAType.IRAM:
                    return "IRAM";

                case (Int16)IspiAgentService.Interface.VAType.Moxa:
                    return "MOXA";

                case (Int16)IspiAgentService.Interface.VAType.MPS:
                    return "MPS";

                case (Int16)IspiAgentService.Interface.VAType.PTT:
                    return "PTT";

                case (Int16)IspiAgentService.Interface.VAType.SIM:
                    return "SIM";

                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Translates the agent's connection type code into the interface enum, falling back to
        /// Unknown for codes not listed.
        /// </summary>
        private static VehicleAccessConnectionType GetVehicleAccessConnectionType(Int16 p)
        {
            VehicleAccessConnectionType ret = VehicleAccessConnectionType.Unknown;

            switch (p)
            {
                case (Int16)IspiAgentService.Interface.ConnectionType.Ethernet:
                    ret = VehicleAccessConnectionType.Ethernet;
                    break;

                case (Int16)IspiAgentService.Interface.ConnectionType.RS232:
                    ret = VehicleAccessConnectionType.RS232;
                    break;

                case (Int16)IspiAgentService.Interface.ConnectionType.USB:
                    ret = VehicleAccessConnectionType.USB;
                    break;

                case (Int16)IspiAgentService.Interface.ConnectionType.Radio:
                    ret = VehicleAccessConnectionType.Radio;
                    break;

                case (Int16)IspiAgentService.Interface.ConnectionType.Simulation:
                    ret = VehicleAccessConnectionType.Simulation;
                    break;

                default:
                    ret = VehicleAccessConnectionType.Unknown;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Polls the active device list, brings vehiclesDict in line with it and returns this
        /// poll's accesses in vehicleList; if the cache call fails, it returns that code with an
        /// empty list and leaves vehiclesDict untouched.
        /// </summary>
        private ErrorCode GetVehiclesFromWsm(out IList<IVehicleAccess> vehicleList)
        {
            const string LF = "WsmProvider\\VehicleAccessManager.cs";
            LocalLogger.Enter(LF);
            ErrorCode ret = ErrorCode.Invalid;
            vehicleList = null;
            try
            {
                vehicleList = new List<IVehicleAccess>();
                // get list of vehicle access
                ActiveDeviceListEx activeDevicesEx = null;
                // The call is routed through the data procurement cache by service and method
                // name, and the single false argument is passed on to ivmGetActiveDeviceList.
                ret = dpCacheInstance.Execute<ActiveDeviceListEx>(out activeDevicesEx, "IspiAgentService", "ivmGetActiveDeviceList", new object[] { false });
                if (ErrorCode.OK != ret)
                {
                    LocalLogger.Leave(ret, LF);
                    return ret;
                }

                if (null != activeDevicesEx)
                {
                    int index = 0;

                    if (null != activeDevicesEx.listEntryListEx)
                    {
                        for (index = 0; index < activeDevicesEx.listEntryListEx.Length; index++)
                        {
                            ListEntryEx entry = activeDevicesEx.listEntryListEx[index];

                            if (null != entry)
                            {
                                VehicleAccessImplementation vai = null;

                                // Entries without a device or an id are skipped, so they neither
                                // appear in the result nor keep an existing access alive.
                                if (null != entry.deviceEx && null != entry.deviceEx.id)
                                {
                                    // The lookup and the insert run under the dictionary's writer
                                    // lock; the field updates in ParseFullDeviceStateEx run after
                                    // the lock is released.
                                    using (vehiclesDict.WriterLock())
                                    {
                                        // check if Id alreadeady exists in dictionary
                                        if (!vehiclesDict.TryGetValue(entry.deviceEx.id, out vai))
                                        {
                                            // new vehicle access - add to dictionary
                                            vai = new VehicleAccessImplementation(wsmImpl, provider, dpCacheInstance, dpCacheAdmin);
                                            // Connection and Session must be these concrete types,
                                            // because ParseFullDeviceStateEx casts them back with
                                            // as in order to fill them in.
                                            vai.Connection = new VehicleAccessConnectionInfoDO();
                                            vai.Session = new VehicleAccessSessionInfoDO();
                                            vehiclesDict.Add(entry.deviceEx.id, vai);
                                            VehicleAccessDataToPreserve vadtp = null;
                                            // A device that was removed earlier and now returns
                                            // gets its old Handle back, and its parked entry is
                                            // dropped.
                                            if (removedVehiclesDataDict.TryGetValue(entry.deviceEx.id, out vadtp))
                                            {
                                                vai.Handle = vadtp.Handle;
                                                removedVehiclesDataDict.Remove(entry.deviceEx.id);
                                            }
                                        }
                                    }

                                    ParseFullDeviceStateEx(entry, vai);

                                    // If an id appears twice in one response, the same object is
                                    // updated twice and listed twice.
                                    vehicleList.Add(vai);
                                }
                            }
                        }
                    }
                }
                // list of removed vehiclaccesses
                ret = ErrorCode.OK;

                //Queue to add several entries
                Queue<VehicleAccessImplementation> vaRemoveQueue = new Queue<VehicleAccessImplementation>();

                //Fill Queue
                foreach (KeyValuePair<string, VehicleAccessImplementation> pair in vehiclesDict)
                {
                    // Any access in the dictionary that this poll did not return is gone;
                    // gathering them in a queue first keeps vehiclesDict unchanged while it is
                    // being enumerated.
                    if (!vehicleList.Contains(pair.Value))
                    {
                        vaRemoveQueue.Enqueue(pair.Value);
                    }
                }

                //Process Queue until empty
                while (vaRemoveQueue.Count > 0)
                {
                    var vaa = vaRemoveQueue.Dequeue();
                    // Removal uses vaa.Id, which ParseFullDeviceStateEx set to the same device id
                    // that serves as the key.
                    vehiclesDict.Remove(vaa.Id);

                    //Preserve the data of removed VAs if a DLL handle is available
                    if (vaa.Handle != 0)
                    {
                        // Only nonzero handles are kept; an access with Handle 0 leaves nothing
                        // behind.
                        removedVehiclesDataDict[vaa.Id] = new VehicleAccessDataToPreserve(vaa);
                    }
                    // Disposed only after its handle has been copied out.
                    vaa.Dispose();
                }
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e, LF);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", LF);
                // Any exception yields Invalid; vehicleList then holds whatever was collected
                // before the exception.
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, LF);
            return ret;
        }

        /// <summary>
        /// Logs a transition at a level that depends on both states, and does nothing when the
        /// state is unchanged.
        /// </summary>
        private static void LogVehicleAccessStateChange(VehicleAccessState oldState, VehicleAccessState newState, string deviceId)
        {
            if (oldState == newState)
                return;

            // This switch covers moving into a non-connected state: it logs a Warning, or Info
            // when the old state was Connected, as in Connected to Available.
            switch (newState)
            {
                case VehicleAccessState.Unknown:
                case VehicleAccessState.Available:
                case VehicleAccessState.Error:
                case VehicleAccessState.NotReachable:
                    {
                        LogLevel lvl = LogLevel.Warning;
                        if (oldState == VehicleAccessState.Connected)
                            lvl = LogLevel.Info;

                        LocalLogger.Log(lvl, "VCI [" + deviceId + "] Zustandsänderung von " + oldState + " zu " + newState, "WsmProvider\\VehicleAccessManager.cs");
                    }
                    break;
            }

            // This switch covers leaving a non-connected state: Info by default, Debug when moving
            // into Connected and Warning when moving into Disconnecting; a change between two of
            // the four listed states, such as Error to Available, is logged by both switches.
            switch (oldState)
            {
                case VehicleAccessState.Unknown:
                case VehicleAccessState.Available:
                case VehicleAccessState.Error:
                case VehicleAccessState.NotReachable:
                    {
                        LogLevel lvl = LogLevel.Info;
                        if (newState == VehicleAccessState.Connected)
                            lvl = LogLevel.Debug;
                        else if (newState == VehicleAccessState.Disconnecting)
                            lvl = LogLevel.Warning;

                        LocalLogger.Log(lvl, "VCI [" + deviceId + "] Zustandsänderung von " + oldState + " zu " + newState, "WsmProvider\\VehicleAccessManager.cs");
                    }
                    return;
            }
        }

        /// <summary>
        /// The result code reflects only the device poll; configured accesses are appended even
        /// when that poll fails.
        /// </summary>
        public WELTADOR.Common.ErrorCode GetVehicleList(out IList<WELTADOR.Taurus.VehicleAccess.Interface.IVehicleAccess> vehicleList)
        {
            const string LF = "WsmProvider\\VehicleAccessManager.cs";
            LocalLogger.Enter(LF);
            vehicleList = new List<WELTADOR.Taurus.VehicleAccess.Interface.IVehicleAccess>();
            ErrorCode ret = ErrorCode.Invalid;
            try
            {
                ret = GetVehiclesFromWsm(out vehicleList);
                // Configured accesses follow the polled ones in the returned list.
                GetVehiclesFromCfg(ref vehicleList);
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e, LF);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", LF);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, LF);
            return ret;
        }

        // append the vehicle accesses known from the configuration
        private void GetVehiclesFromCfg(ref IList<IVehicleAccess> vehicleList)
        {
            IList<IVehicleAccess> cfgVehicleList;
            this.viAcManager.GetVehicleList(out cfgVehicleList);

            // The foreach casts every item to VirgoAccessImplementation, so an item of another
            // type throws, and GetVehicleList catches that and returns Invalid.
            foreach (VirgoAccessImplementation v in cfgVehicleList)
            {
                vehicleList.Add(v);
            }
        }

        /// <summary>
        /// Converts a raw agent error number: 1 to 28 are shifted into the VehicleAccessErrorCode
        /// range by adding 20, so 5 becomes code 25 of that type, while other numbers keep the
        /// result of the plain cast.
        /// </summary>
        public static ErrorCode GetErrorCode(Int16 error)
        {
            ErrorCode errorCode = VehicleAccessErrorCode.UnknownManagerState;
            try
            {
                // If the cast throws, Invalid is used instead.
                errorCode = (ErrorCode)error;
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e, "WsmProvider\\VehicleAccessManager.cs");
                errorCode =  ErrorCode.Invalid;
            }

            if (error > 0 && error < 29)
            {
                errorCode = ErrorCode.GetErrorCode(typeof(VehicleAccessErrorCode), error + 20);
            }

            LocalLogger.Progress(LogLevel.Info, "Fehlercode " + error + " wurde in den Fehlerwert " + errorCode + " umgewandelt", "WsmProvider\\VehicleAccessManager.cs");
            return errorCode;
        }

        /// <summary>
        /// Connecting is already reported as Connected, and both available and ALIVE count as
        /// Available; every number not listed, including 0, yields Unknown.
        /// </summary>
        public static VehicleAccessState GetVehicleAccessState(Int16 p)
        {
            VehicleAccessState vas = VehicleAccessState.Unknown;
            switch (p)
            {
                case 1: //available
                    vas = VehicleAccessState.Available;
                    break;

                case 2: //connecting
                case 3: //connected
                    vas = VehicleAccessState.Connected;
                    break;

                case 4:// ALIVE
                    vas = VehicleAccessState.Available;
                    break;

                case 5:// BLOCKED
                    vas = VehicleAccessState.NotReachable;
                    break;

                case 6: // SERVICE
                case 7: // ERROR
                    vas = VehicleAccessState.Error;
                    break;

                default:
                    vas = VehicleAccessState.Unknown;
                    break;
            }
            LocalLogger.Progress(LogLevel.Info, "FZI-Zustand " + p + " in FZI-Zustand " + vas + " konvertiert", "WsmProvider\\VehicleAccessManager.cs");
            return vas;
        }

        /// <summary>
        /// Copies one entry into vai. vai must carry the DO types set in GetVehiclesFromWsm, or the
        /// casts yield null.
        /// </summary>
        public static void ParseFullDeviceStateEx(ListEntryEx entry, VehicleAccessImplementation vai)
        {
            // cast just to make code more readable
            VehicleAccessConnectionInfoDO connInfo = vai.Connection as VehicleAccessConnectionInfoDO;
            VehicleAccessSessionInfoDO sessionInfo = vai.Session as VehicleAccessSessionInfoDO;

            // calc variables before
            VehicleAccessState state = GetVehicleAccessState(entry.state);
            // Compared before the assignment so the log sees the old state; for a newly created
            // access that is its initial State.
            LogVehicleAccessStateChange(vai.State, state, entry.deviceEx == null ? "UnbekanntesVCI" : entry.deviceEx.id);

            vai.State = state;
            // Firmware joins the three version fields with commas in the order package, system,
            // application.
            vai.Firmware = String.Format("{0},{1},{2}", entry.deviceEx.packageVersion, entry.deviceEx.systemVersion, entry.deviceEx.applicationVersion);
            vai.Name = entry.deviceEx.name;
            vai.Serial = entry.deviceEx.serial;
            vai.Vin = entry.deviceEx.vin;
            // Id is rewritten on every poll with the same value that keys vehiclesDict.
            vai.Id = entry.deviceEx.id;
            vai.Type = GetVehicleAccessTypeString(entry.deviceEx.type);

            connInfo.IPAddress = ConvertIpAddress(entry.connectionEx.ip);
            connInfo.MACAddress = ConvertMACAddress(entry.connectionEx.mac);
            connInfo.Gateway = ConvertIpAddress(entry.connectionEx.gateway);
            connInfo.NetworkMask = ConvertIpAddress(entry.connectionEx.netmask);
            connInfo.Type = GetVehicleAccessConnectionType(entry.connectionEx.type);


            vai.VisualId = entry.deviceEx.color;
            vai.IgnitionVoltage = entry.deviceEx.kl15;
            vai.BatteryVoltage = entry.deviceEx.kl30;

            // VehicleAccessSessionInfoDO
            if (null != entry.session)
            {
                // Without a session, the previous owner remains.
                sessionInfo.Owner = entry.session.owner;
            }

            // Channels are rebuilt from scratch on each poll; with no channel array the previous
            // Channels remain, and null slots in the array are skipped.
            if (null != entry.deviceEx.channels)
            {
                List<VehicleAccessChannelInfoDO> vaciList = new List<VehicleAccessChannelInfoDO>();
                for (int i = 0; i < entry.deviceEx.channels.Length; i++)
                {
                    Channel chan = entry.deviceEx.channels[i];
                    if (null != chan)
                    {
                        VehicleAccessChannelInfoDO vaci = new VehicleAccessChannelInfoDO();
                        vaci.IPAddress = ConvertIpAddress(chan.ip);
                        vaci.Name = chan.name;
                        // Reads the first two bytes of the port's byte form as an unsigned number,
                        // so a port held as the 16-bit value -15536 comes out as 50000 on a
                        // little-endian machine.
                        UInt16 unsignedPort = BitConverter.ToUInt16(BitConverter.GetBytes(chan.port), 0);
                        vaci.Port = unsignedPort;
                        vaci.Type = GetChannelType(chan.type);
                        if (chan.active)
                            vaci.State = VehicleAccessChannelState.Active;
                        else
                            vaci.State = VehicleAccessChannelState.Inactive;

                        vaciList.Add(vaci);
                    }
                }
                vai.Channels = vaciList.ToArray();
            }
        }

        // simple class just containing Handle for temporary storage e.g. in a dictionary
        internal class VehicleAccessDataToPreserve
        {
            /// <summary>
            /// Only the handle survives removal; all other data is rebuilt from the next poll when
            /// the device returns.
            /// </summary>
            private long handle;

            internal VehicleAccessDataToPreserve(VehicleAccessImplementation src)
            {
                if (src == null)
                    throw new ArgumentNullException("src");
                handle = src.Handle;
            }
            public long Handle { get { return handle; } }
        }
    }
}
