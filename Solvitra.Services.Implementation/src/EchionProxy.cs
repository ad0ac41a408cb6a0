/*
 * Adapts a vehicle communication interface to the Solvitra access-proxy contract, reporting
 * voltages, channels, interface details and a VIN to callers. Init picks one of two modes and must
 * run before any query: in UseDataProcurement mode, a numeric handle is matched against the
 * vehicles the Taurus platform lists, and the matching IVehicleAccess is read live; in
 * InterpretVciHandle mode, the answers come from a parsed VehicleInfo or are fixed placeholders.
 * In live mode, the latest voltages, channels and interface info are kept in lock-guarded caches,
 * and the comparison helpers decide when a change is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WELTADOR.Common;
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Common.Logger.Support;
using Solvitra.DataModel;
using Solvitra.Ibs.Vehicle;
using Solvitra.Isoml.Types;
using Solvitra.Services.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using Microsoft.Win32;
using LogLevel = WELTADOR.Common.Logger.LogLevel;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Registered under the service name "Echion"; the state below is per instance and is filled in
    /// by Init.
    /// </summary>
    [ServiceName("Echion")]
    [ImplementsAll(true)]
    public class EchionProxy : SolvitraServiceProxyBase, ISolvitraServiceProxy, IAccessProxy
    {
        #region Fields.

        #region Private.

        /// <summary>
        /// Guards m_Voltages, so concurrent GetVoltage calls compare and update the cached pair as
        /// one step.
        /// </summary>
        private object m_VoltagesLock = new object();
        /// <summary>
        /// Guards m_Channels, the copy of the channel list from the last live GetChannels call.
        /// </summary>
        private object m_ChannelsLock = new object();
        /// <summary>
        /// Guards m_VciInfo, the interface snapshot from the last live GetVciInfo call.
        /// </summary>
        private object m_VciInfoLock = new object();

        /// <summary>
        /// Hashtable key for the battery reading; GetVoltage and AreNonEqualVoltages both read and
        /// write values under this key.
        /// </summary>
        private const string VoltageBatteryKey = "BatteryVoltage";
        private const string VoltageIgnitionKey = "IgnitionVoltage";
        
        /// <summary>
        /// The matched platform vehicle; it is set only in UseDataProcurement mode and stays null
        /// in the other mode.
        /// </summary>
        private IVehicleAccess m_Vehicle;
        /// <summary>
        /// The raw handle from the channel info; a numeric value selects the live platform path in
        /// Init.
        /// </summary>
        private string m_IVMHandle;
        /// <summary>
        /// The parsed interface description used in InterpretVciHandle mode; its PChannels feed
        /// GetChannels and GetVciInfo.
        /// </summary>
        private VehicleInfo m_Vci;
        /// <summary>
        /// The last voltage pair that was logged; it is replaced only when a reading differs
        /// enough, as AreNonEqualVoltages decides.
        /// </summary>
        private Hashtable m_Voltages;
        private List<SolvitraChannelDescriptorDO> m_Channels;
        private SolvitraVciInfo m_VciInfo;
        /// <summary>
        /// Defaults to UseDataProcurement, the first enum value, until Init assigns it.
        /// </summary>
        private OperationMode m_OpMode;

        private string m_Oem = "";

        #endregion
                
        #endregion

        /// <summary>
        /// Chooses where query answers come from: the live platform vehicle or the parsed interface
        /// description.
        /// </summary>
        public enum OperationMode
        {
            UseDataProcurement,
            InterpretVciHandle
        }

        #region Constructors.

        /// <summary>
        /// Constructor
        /// </summary>
        public EchionProxy() : base()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public EchionProxy(ISolvitraServiceSessionManagerProxy solvitraServiceSessionManagerProxy)
            : base(solvitraServiceSessionManagerProxy)
        {
        }

        #endregion

        #region Public methods.

        /// <summary>
        /// Initialization method. Will be called after the service is started.
        /// </summary>
        public override void Init(object context, SolvitraServiceChannelInfo serviceChannelInfo, bool isInitialAttempt)
        {
            // Clears any earlier vehicle so that the null check after the search below reflects
            // only this Init call.
            m_Vehicle = null;
            m_IVMHandle = serviceChannelInfo.iVMHandle;
            m_Oem = serviceChannelInfo.Oem;

            Console.WriteLine("Echion oem is " + m_Oem);

            // The OEM compare ignores case under the current culture, so "sgmbrazil" also takes
            // this branch and uses the fixed interface string below instead of the handle.
            if (0 == String.Compare(m_Oem, "SGMBRAZIL", StringComparison.CurrentCultureIgnoreCase))
            {
                m_OpMode = OperationMode.InterpretVciHandle;

                const string vci = "VCI://Usb1?Serial=EK0810006|HardwareType=ECHION|Timeout=2000|Default=0";

                // The TryParse result is not checked here; if parsing fails, m_Vci stays as
                // TryParse leaves it and the channel queries check it for null.
                VehicleInfo.TryParse(vci, out m_Vci);
            }
            else
            {
                long handle;
                // A handle that is not a whole number is treated as a vehicle URI instead of a
                // platform handle.
                if (!long.TryParse(m_IVMHandle, out handle))
                {
                    m_OpMode = OperationMode.InterpretVciHandle;

                    VehicleUri vu;

                    // Both parse steps must succeed; either failure is logged and raised as a
                    // panic meaning not enough information was received.
                    if (!VehicleUri.TryParse(m_IVMHandle, out vu))
                    {
                        string message = String.Format("Unable to parse vci taurus uri '{0}'.", m_IVMHandle);
                        Console.WriteLine(message);
                        LocalLogger.Progress(LogLevel.Error, message, serviceChannelInfo.iVMHandle, new object[] { context, serviceChannelInfo });
                        throw new SolvitraServicePanic(SolvitraServicePanicType.NotReceivedEnoughInformation, String.Empty);
                    }

                    if (!VehicleInfo.TryParse(vu.VciUri, out m_Vci))
                    {
                        string message = String.Format("Unable to parse given vci info '{0}'.", vu.VciUri);
                        Console.WriteLine(message);
                        LocalLogger.Progress(LogLevel.Error, message, serviceChannelInfo.iVMHandle, new object[] { context, serviceChannelInfo });
                        throw new SolvitraServicePanic(SolvitraServicePanicType.NotReceivedEnoughInformation, String.Empty);
                    }
                    
                    // Leaves before the platform lookup, because this mode needs only m_Vci.
                    return;
                }
                // A numeric handle means a live vehicle: create the platform, list its vehicles
                // and pick the one whose handle matches.
                m_OpMode = OperationMode.UseDataProcurement;

                ITaurusPlatform tp = null;
                ErrorCode ec = TaurusPlatformFactory.Create(out tp);
                if (ec != ErrorCode.OK)
                {
                    const string message = "Failed (cannot create the TaurusPlatform instance).";
                    LocalLogger.Log(LogLevel.Error, message, serviceChannelInfo.iVMHandle, new object[] { context, serviceChannelInfo, isInitialAttempt });
                    Exception ex = new Exception(message);
                    // Failures at this point go through ThrowInitFailureException with the
                    // isInitialAttempt flag, rather than the panic used for parse failures.
                    ThrowInitFailureException(ex, isInitialAttempt);
                }
                IList<IVehicleAccess> vaList = null;
                ec = tp.GetVehicleList(out vaList);
                if (ec != ErrorCode.OK)
                {
                    const string message = "Failed (cannot get the number of vehicles)!";
                    LocalLogger.Log(LogLevel.Error, message, serviceChannelInfo.iVMHandle, new object[] { context, serviceChannelInfo, isInitialAttempt });
                    Exception ex = new Exception(message);
                    ThrowInitFailureException(ex, isInitialAttempt);
                }
                

                foreach(IVehicleAccess va in vaList)
                {
                    // The match compares the incoming string with va.Handle.ToString(), so a
                    // handle such as "0042" does not match a vehicle whose handle is printed as
                    // "42".
                    if (!serviceChannelInfo.iVMHandle.Equals(va.Handle.ToString()))
                    {
                        continue;
                    }
                    m_Vehicle = va;
                    break;
                }
                // No vehicle in the list had a matching handle, so the failure path runs with a
                // message that names the handle.
                if (m_Vehicle == null)
                {
                    string message = "Failed (cannot find vehicle with iVM handle = " + serviceChannelInfo.iVMHandle + ").";
                    LocalLogger.Log(LogLevel.Error, message, serviceChannelInfo.iVMHandle, new object[] { context, serviceChannelInfo, isInitialAttempt });
                    Exception ex = new Exception(message);
                    ThrowInitFailureException(ex, isInitialAttempt);
                }
            }
            
        }
        
        /// <summary>
        /// OnFailure method.
        /// </summary>
        public override void OnFailure(int reason, out object outParams)
        {
            // Gives no output parameters back and takes no other action for any failure reason.
            outParams = null;
        }

        #region IAccessProxy
        /// <summary>
        /// In live mode it fills the caller's table, creating one if null, with ignition and
        /// battery values in the same units as the vehicle readings divided by 1000; otherwise it
        /// hands back a new table with both values at 0.0.
        /// </summary>
        public void GetVoltage(ref Hashtable voltages)
        {
            if (voltages == null)
            {
                voltages = new Hashtable();
            }

            if (m_OpMode == OperationMode.UseDataProcurement)
            {
                // When the .pdo file class is registered as "PdoFile", the voltages come from the
                // PdoPlayer registry values instead of the vehicle.
                RegistryKey pdoKey = Registry.ClassesRoot.OpenSubKey(@".pdo");
                if (pdoKey != null && ((string)pdoKey.GetValue(null)) == "PdoFile")
                {
               
                    string ignStr = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\PdoPlayer", "VoltIgn", 0) as string;
                    string batStr = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\PdoPlayer", "VoltBatt", 0) as string;

                    voltages[VoltageIgnitionKey] = Convert.ToDouble(ignStr);
                    voltages[VoltageBatteryKey] = Convert.ToDouble(batStr);
                }
                else 
                {
                    // Dividing by 1000.0 scales the reading, so a vehicle value of 12600 becomes
                    // 12.6.
                    voltages[VoltageIgnitionKey] = m_Vehicle.IgnitionVoltage / 1000.0;
                    voltages[VoltageBatteryKey] = m_Vehicle.BatteryVoltage / 1000.0;
                }

              
                lock (m_VoltagesLock)
                {
                    // The cache moves only on a large change. If the cached battery value is 12.0,
                    // a new 14.5 (difference 2.5) is skipped, while 15.1 (difference 3.1) is
                    // logged and stored.
                    if (!AreNonEqualVoltages(m_Voltages, voltages))
                    {
                        return;
                    }
                    string message = String.Format("Updating voltages {0}", new LoggableComplexType(voltages));
                    LocalLogger.Progress(LogLevel.Debug, message, String.Empty, new object[] { voltages });
                    if (m_Voltages == null)
                    {
                        m_Voltages = new Hashtable();
                    }
                    // Only the two known keys are copied, so any other entries in the caller's
                    // table do not reach the cache.
                    m_Voltages[VoltageIgnitionKey] = voltages[VoltageIgnitionKey];
                    m_Voltages[VoltageBatteryKey] = voltages[VoltageBatteryKey];
                }
            }
            else
            {
                // The caller's table is replaced, not cleared, so a table the caller passed in is
                // left unchanged in this mode.
                voltages = new Hashtable();
                voltages[VoltageIgnitionKey] = 0.0;
                voltages[VoltageBatteryKey] = 0.0;
            }
        }

        /// <summary>
        /// In live mode it builds one descriptor per vehicle channel, logs when the set differs
        /// from the cached one, and caches a copy; in the other mode it returns a fresh list built
        /// from m_Vci.
        /// </summary>
        public void GetChannels(ref List<SolvitraChannelDescriptorDO> channels)
        {
            LocalLogger.Enter(String.Empty, new object[] { channels });

            if (m_OpMode == OperationMode.UseDataProcurement)
            {
                // A list the caller passes in is kept, and the new descriptors are added after any
                // items already in it.
                if (channels == null)
                {
                    channels = new List<SolvitraChannelDescriptorDO>();
                }

                // Reads m_Vehicle without a null check; Init sets it in this mode unless the
                // vehicle search failed.
                foreach (IVehicleAccessChannelInfo channelInfo in m_Vehicle.Channels)
                {
                    SolvitraChannelDescriptorDO cd = new SolvitraChannelDescriptorDO();
                    cd.Name = channelInfo.Name;
                    cd.Type = ResolveChannelType(channelInfo);
                    cd.State = ResolveChannelState(channelInfo);
                    channels.Add(cd);
                }

                lock (m_ChannelsLock)
                {
                    // This only decides whether to log; the cache is replaced on every call either
                    // way.
                    if (!AreEqualChannels(m_Channels, channels))
                    {
                        string message = string.Format("Updating channels {0}", new LoggableComplexType(channels));
                        LocalLogger.Progress(LogLevel.Debug, message, String.Empty, new object[] { channels });
                    }
                    // Stores a copy of the list, so later changes the caller makes to its own list
                    // do not reach m_Channels.
                    m_Channels = new List<SolvitraChannelDescriptorDO>(channels);
                }

                LocalLogger.Leave(new LoggableComplexType<List<SolvitraChannelDescriptorDO>>(channels).ToString(), String.Empty, new object[] { channels });
                return;
            }

            // InterpretVciHandle mode: the result is always a new list, and it stays empty when
            // m_Vci is null.
            channels = new List<SolvitraChannelDescriptorDO>();
            
            if (m_Vci != null)
            {
                foreach (VehiclePChannelInfo chn in m_Vci.PChannels)
                {
                    SolvitraChannelDescriptorDO cd = new SolvitraChannelDescriptorDO();
                    cd.Name = chn.Name;
                    // Channels from the parsed description have no live state, so each one is
                    // reported as Assigned.
                    cd.State = SolvitraChannelStateType.Assigned;
                    // The channel name also serves as its type, through an explicit conversion
                    // from the string.
                    cd.Type = (SolvitraChannelTypeType)chn.Name;
                    channels.Add(cd);
                }
            }
        }

        /// <summary>
        /// Builds a new snapshot on every call, so the caller gets an object that this proxy keeps
        /// as its cache but does not change afterwards.
        /// </summary>
        public void GetVciInfo(ref SolvitraVciInfo vci)
        {
            SolvitraVciInfo vciInfo = new SolvitraVciInfo();
            // Unassigned is the starting state; the live branch overwrites it from the vehicle
            // state.
            vciInfo.State = (int)SolvitraChannelStateType.Unassigned;


            if (m_OpMode == OperationMode.UseDataProcurement)
            {
                IVehicleAccess va = m_Vehicle;

                if (va == null)
                {
                    // Unlike GetChannels and GetVin17, this method checks for a missing vehicle
                    // and throws instead of failing on a null reference.
                    throw new InvalidOperationException("VehicleAccess is not available.");
                }

                vciInfo.InternalState = (int)va.State;
                vciInfo.IP = va.Connection.IPAddress;
                vciInfo.VciType = va.Type;
                vciInfo.MAC = va.Connection.MACAddress;
                vciInfo.CurrentFirmwareVersion = va.Firmware;
                // No source for the newest firmware is read here, so this field is always empty.
                vciInfo.LatestFirmwareVersion = String.Empty;

                // Maps the platform state: Unknown gives Undefined, Connected gives Assigned, and
                // every other state gives Unassigned.
                switch (vciInfo.InternalState)
                {
                    case (int)VehicleAccessState.Unknown:
                        vciInfo.State = (int)SolvitraChannelStateType.Undefined;
                        break;
                    case (int)VehicleAccessState.Connected:
                        vciInfo.State = (int)SolvitraChannelStateType.Assigned;
                        break;
                    default:
                        vciInfo.State = (int)SolvitraChannelStateType.Unassigned;
                        break;
                }

                vciInfo.Name = va.Name;
                vciInfo.Netmask = va.Connection.NetworkMask;
                vciInfo.Gateway = va.Connection.Gateway;
                vciInfo.ConnectionType = va.Connection.Type.ToString();

                // When the vehicle reports no channel collection, Channels is left unset on the
                // snapshot.
                if (va.Channels != null)
                {
                    vciInfo.Channels = new List<SolvitraVciChannelInfo>();
                    foreach (IVehicleAccessChannelInfo taurusChannelInfo in va.Channels)
                    {
                        SolvitraVciChannelInfo channelInfo = new SolvitraVciChannelInfo();
                        channelInfo.Name = taurusChannelInfo.Name;

                        // Connection state
                        channelInfo.IP = taurusChannelInfo.IPAddress;
                        channelInfo.Port = taurusChannelInfo.Port;
                        // The channel state is passed on as the enum's name text, not mapped like
                        // ResolveChannelState does.
                        channelInfo.State = taurusChannelInfo.State.ToString();

                        channelInfo.ChannelType = taurusChannelInfo.Type;
                        vciInfo.Channels.Add(channelInfo);
                    }
                }

                lock (m_VciInfoLock)
                {
                    // Logging happens only on a difference, and the comparison covers the fields
                    // below and the channels matched by name; the snapshot is stored in either
                    // case.
                    if (!AreEqualVciInfo(m_VciInfo, vciInfo))
                    {
                        string message = String.Format("Updating vciInfo {0}", new LoggableComplexType(vciInfo));
                        LocalLogger.Progress(LogLevel.Debug, message, String.Empty, new object[] { vci });
                    }
                    m_VciInfo = vciInfo;
                }
                

                vci = vciInfo;
            }
            else
            {
                // InterpretVciHandle mode: only the channel list is filled, with empty states and
                // the channel name used as its type; the other fields keep their defaults.
                vci = new SolvitraVciInfo();
                vci.Channels = new List<SolvitraVciChannelInfo>();
                if (m_Vci != null)
                {
                    foreach (VehiclePChannelInfo chn in m_Vci.PChannels)
                    {
                        SolvitraVciChannelInfo ci = new SolvitraVciChannelInfo();
                        ci.Name = chn.Name;
                        ci.State = "";
                        ci.ChannelType = chn.Name;
                        vci.Channels.Add(ci);
                    }
                }
            }
        }

        public void EnableForceUpdate(bool enabledUpdate)
        {
        }
    
        /// <summary>
        /// Fills in a VIN from the live vehicle only in UseDataProcurement mode, only when the
        /// config is not null and its Vin17 is empty, and only when the vehicle VIN is 7, 17 or 18
        /// characters long; other lengths are logged as warnings.
        /// </summary>
        public void GetVin17(SolvitraContextConfigurationDO config)
        {
            LocalLogger.Enter(String.Empty, new object[] { config });
            
            if (m_OpMode == OperationMode.UseDataProcurement)
            {
                if (config == null)
                {
                    // This early return skips the Leave log entry that the other paths write.
                    return;
                }
                if (string.IsNullOrEmpty(config.Vin17))
                {
                    LocalLogger.Progress(LogLevel.Warning, "Vin17 is empty", String.Empty, new object[] { config });
                    // live vin17 setup
                    string vin = m_Vehicle.Vin;

                    if (!string.IsNullOrEmpty(vin))
                    {
                        if ((vin.Length == 7) || (vin.Length == 17) || (vin.Length == 18))
                        {
                            if (vin.Length == 7)
                            {
                                // Pads a short VIN to 17 characters with ten leading zeros, so
                                // "ABC1234" becomes "0000000000ABC1234".
                                vin = "0000000000" + vin;
                            }
                            else
                            {
                                // Both 17 and 18 characters keep the first 17, so an 18th
                                // character is dropped.
                                vin = vin.Substring(0, 17);
                            }
                            LocalLogger.Progress(LogLevel.Warning, "setting Vin = " + vin, String.Empty, new object[] { config });
                            // The true argument goes to SetVin17 together with the VIN from the
                            // vehicle.
                            config.SetVin17(vin, true);
                        }
                        else
                        {
                            LocalLogger.Progress(LogLevel.Warning, "Unexpected Vin17 length, Vin17 = " + vin, String.Empty, new object[] { config });
                        }
                    }
                    else
                    {
                        LocalLogger.Progress(LogLevel.Warning, "Vin from Signal not available", String.Empty, new object[] { config });
                    }
                }
            }
            LocalLogger.Leave(String.Empty, String.Empty, new object[] { config });
        }
        #endregion

        #endregion

        #region Private.

        /// <summary>
        /// Maps the platform's channel type text with exact, case-sensitive matches; "DBUS" maps to
        /// DCan, and any other text, such as "kline", gives Unknown.
        /// </summary>
        private SolvitraChannelTypeType ResolveChannelType(IVehicleAccessChannelInfo channelInfo)
        {
            switch (channelInfo.Type)
            {
                case "MOST":
                    return SolvitraChannelTypeType.Most;
                case "KLINE":
                    return SolvitraChannelTypeType.KLine;
                case "DBUS":
                    return SolvitraChannelTypeType.DCan;
                case "ETHERNET":
                    return SolvitraChannelTypeType.Ethernet;
                case "RS232":
                    return SolvitraChannelTypeType.RS232;
                case "RF":
                    return SolvitraChannelTypeType.Wireless;
                default:
                    return SolvitraChannelTypeType.Unknown;
            }
        }
        /// <summary>
        /// Maps only Disconnected, Connected and Busy; any other platform channel state becomes
        /// Undefined.
        /// </summary>
        private SolvitraChannelStateType ResolveChannelState(IVehicleAccessChannelInfo channelInfo)
        {
            switch (channelInfo.State)
            {
                case VehicleAccessChannelState.Disconnected:
                    return SolvitraChannelStateType.Unassigned;
                case VehicleAccessChannelState.Connected:
                    return SolvitraChannelStateType.Assigned;
                case VehicleAccessChannelState.Busy:
                    return SolvitraChannelStateType.Busy;
                default:
                    return SolvitraChannelStateType.Undefined;
            }
        }
        /// <summary>
        /// Returns true when the pair should be treated as changed: when exactly one table is null,
        /// when a value is missing or not a double, or when either the battery or the ignition
        /// value differs by 3.0 or more.
        /// </summary>
        private bool AreNonEqualVoltages(Hashtable v1, Hashtable v2)
        {
            // The XOR is true only when exactly one table is null; the next check handles the case
            // where both are null.
            if ((v1 == null) ^ (v2 == null))
            {
                return true;
            }
            if ((v1 == null) && (v2 == null))
            {
                return false;
            }
            try
            {
                // Values are unboxed straight to double, so a value stored as an int or a string
                // throws InvalidCastException, which counts as a change.
                double b1 = (double)v1[VoltageBatteryKey];
                double b2 = (double)v2[VoltageBatteryKey];
                double i1 = (double)v1[VoltageIgnitionKey];
                double i2 = (double)v2[VoltageIgnitionKey];

                if (Math.Abs(b1 - b2) >= 3.0)
                {
                    return true;
                }
                if (Math.Abs(i1 - i2) >= 3.0)
                {
                    return true;
                }
                return false;
            }
            catch (InvalidCastException)
            {
                return true;
            }
            catch (KeyNotFoundException)
            {
                return true;
            }
        }
        /// <summary>
        /// Returns true when the same reference is passed twice, or when every name in the first
        /// list is found in the second with the same name, state and type; any exception counts as
        /// not equal.
        /// </summary>
        private bool AreEqualChannels(List<SolvitraChannelDescriptorDO> ch1, List<SolvitraChannelDescriptorDO> ch2)
        {
            try
            {
                if (ch1 == ch2)
                {
                    return true;
                }

                // XOR
                if (ch1 == null ^ ch2 == null)
                {
                    return false;
                }

                // Indexing by name means a later descriptor with a repeated name replaces the
                // earlier one, so only the last of each name is compared.
                Dictionary<string, SolvitraChannelDescriptorDO> d1 = new Dictionary<string, SolvitraChannelDescriptorDO>();
                Dictionary<string, SolvitraChannelDescriptorDO> d2 = new Dictionary<string, SolvitraChannelDescriptorDO>();
                foreach (SolvitraChannelDescriptorDO c1 in ch1)
                {
                    d1[c1.Name] = c1;
                }
                foreach (SolvitraChannelDescriptorDO c2 in ch2)
                {
                    d2[c2.Name] = c2;
                }
                // The loop walks the first list's names only, and looks each one up in the second
                // list.
                foreach (KeyValuePair<string, SolvitraChannelDescriptorDO> pair in d1)
                {
                    SolvitraChannelDescriptorDO cc2;
                    if (!d2.TryGetValue(pair.Key, out cc2))
                    {
                        return false;
                    }
                    if (!AreEqualChannel(pair.Value, cc2))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                // An exception such as a null name used as a dictionary key ends up here and
                // reports not equal.
                return false;
            }
        }
        /// <summary>
        /// Compares every scalar field first, then the channels by name in the same way as
        /// AreEqualChannels; a null Channels list on either side throws and so reports not equal.
        /// </summary>
        private bool AreEqualVciInfo(SolvitraVciInfo v1, SolvitraVciInfo v2)
        {
            try
            {
                if (v1 == v2)
                {
                    return true;
                }

                // XOR
                if ((v1 == null) ^ (v2 == null))
                {
                    return false;
                }
                if (v1.ConenctionQuality != v2.ConenctionQuality)
                {
                    return false;
                }
                if (v1.ConnectionType != v2.ConnectionType)
                {
                    return false;
                }
                if (v1.CurrentFirmwareVersion != v2.CurrentFirmwareVersion)
                {
                    return false;
                }
                if (v1.Gateway != v2.Gateway)
                {
                    return false;
                }
                if (v1.InternalState != v2.InternalState)
                {
                    return false;
                }
                if (v1.IP != v2.IP)
                {
                    return false;
                }
                if (v1.LatestFirmwareVersion != v2.LatestFirmwareVersion)
                {
                    return false;
                }
                if (v1.MAC != v2.MAC)
                {
                    return false;
                }
                if (v1.Name != v2.Name)
                {
                    return false;
                }
                if (v1.Netmask != v2.Netmask)
                {
                    return false;
                }
                if (v1.State != v2.State)
                {
                    return false;
                }
                if (v1.VciType != v2.VciType)
                {
                    return false;
                }

                Dictionary<string, SolvitraVciChannelInfo> d1 = new Dictionary<string, SolvitraVciChannelInfo>();
                Dictionary<string, SolvitraVciChannelInfo> d2 = new Dictionary<string, SolvitraVciChannelInfo>();
                // The live branch of GetVciInfo leaves Channels unset when the vehicle reports
                // none, which makes this loop throw and the catch below return false.
                foreach (SolvitraVciChannelInfo c1 in v1.Channels)
                {
                    d1[c1.Name] = c1;
                }
                foreach (SolvitraVciChannelInfo c2 in v2.Channels)
                {
                    d2[c2.Name] = c2;
                }
                foreach (KeyValuePair<string, SolvitraVciChannelInfo> pair in d1)
                {
                    SolvitraVciChannelInfo cc2;
                    if (!d2.TryGetValue(pair.Key, out cc2))
                    {
                        return false;
                    }
                    if (!AreEqualVciChannelInfo(pair.Value, cc2))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Two channel entries are equal when they are the same reference, or when both are
        /// non-null and their type, IP, name, port and state text all match.
        /// </summary>
        private bool AreEqualVciChannelInfo(SolvitraVciChannelInfo v1, SolvitraVciChannelInfo v2)
        {
            if (v1 == v2)
            {
                return true;
            }
            // XOR
            if ((v1 == null) ^ (v2 == null))
            {
                return false;
            }
            if (v1.ChannelType != v2.ChannelType)
            {
                return false;
            }
            if (v1.IP != v2.IP
                || v1.Name != v2.Name
                || v1.Port != v2.Port
                || v1.State != v2.State)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two descriptors are equal when they are the same reference, or when both are non-null
        /// and their name, state and type all match.
        /// </summary>
        private bool AreEqualChannel(SolvitraChannelDescriptorDO cd1, SolvitraChannelDescriptorDO cd2)
        {
            if (cd1 == cd2)
            {
                return true;
            }
            
            // XOR
            if ((cd1 == null) ^ (cd2 == null))
            {
                return false;
            }

            if (cd1.Name != cd2.Name)
            {
                return false;
            }
            if (cd1.State != cd2.State)
            {
                return false;
            }
            if (cd1.Type != cd2.Type)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
