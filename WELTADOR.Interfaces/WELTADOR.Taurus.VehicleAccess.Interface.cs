using System;
using System.Reflection;
using WELTADOR.Common;

namespace WELTADOR.Taurus.VehicleAccess.Interface
{
    #region Enums

    /// <summary>
    /// Zustand eines Fahrzeugzugangs. Die Provider nennen dieselben Zustände verschieden; gleiche
    /// Bedeutung hat denselben Wert:
    /// Available/ONLINE/ready: frei und reservierbar;
    /// Reserved/Allocated/RESERVED/reserved: für einen Besitzer reserviert;
    /// Connected/Busy: in Benutzung (verbunden);
    /// NotPresent/Unavailable/notFound: Gerät nicht vorhanden;
    /// Unknown/UNKNOWN: Zustand unbekannt.
    /// Die übrigen Zustände haben je eine eigene Bedeutung und einen eigenen Wert.
    /// </summary>
    public enum VehicleAccessState
    {
        Unknown = 0,
        UNKNOWN = Unknown,

        Available = 1,
        ONLINE = Available,
        ready = Available,

        Reserved = 2,
        Allocated = Reserved,
        RESERVED = Reserved,
        reserved = Reserved,

        Connected = 3,
        Busy = Connected,

        Disconnecting = 4,

        /// <summary>Gerade freigegeben, bevor der nächste Abgleich den Zustand liefert.</summary>
        Released = 5,

        /// <summary>Gerät bekannt, aber (noch) nicht online.</summary>
        Offline = 6,

        /// <summary>Gerät bekannt, aber gesperrt bzw. nicht erreichbar.</summary>
        NotReachable = 7,

        NotPresent = 8,
        Unavailable = NotPresent,
        notFound = NotPresent,

        /// <summary>Reserviert, aber die Abfrage des Geräts scheitert.</summary>
        ReservedOffline = 9,

        Error = 10,

        Debug = 11,
    }

    /// <summary>
    /// Zustand eines Kanals. Gleiche Bedeutung hat denselben Wert:
    /// Disconnected/Inactive/Offline: Kanal nicht nutzbar;
    /// Connected/Active/OPENED/free: Kanal offen und nutzbar;
    /// Busy: Kanal in Benutzung.
    /// </summary>
    public enum VehicleAccessChannelState
    {
        Disconnected = 0,
        Inactive = Disconnected,
        Offline = Disconnected,

        Connected = 1,
        Active = Connected,
        OPENED = Connected,
        free = Connected,

        Busy = 2,
    }

    /// <summary>
    /// Art der Verbindung zum Fahrzeugzugang. Ethernet und ETHERNET sind dieselbe Art;
    /// vci (Verbindung über eine Fahrzeugschnittstelle) ist eine eigene.
    /// </summary>
    public enum VehicleAccessConnectionType
    {
        Unknown = 0,

        Ethernet = 1,
        ETHERNET = Ethernet,

        RS232 = 2,
        USB = 3,
        Radio = 4,
        Simulation = 5,
        vci = 6,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Ein Kanal eines Fahrzeugzugangs.
    /// </summary>
    public interface IVehicleAccessChannelInfo
    {
        string Type { get; set; }
        string Name { get; set; }
        string IPAddress { get; set; }
        int Port { get; set; }
        VehicleAccessChannelState State { get; set; }
    }

    /// <summary>
    /// Netzwerkverbindung eines Fahrzeugzugangs.
    /// </summary>
    public interface IVehicleAccessConnectionInfo
    {
        string IPAddress { get; }
        string MACAddress { get; }
        string Gateway { get; }
        string NetworkMask { get; }
        VehicleAccessConnectionType Type { get; }
    }

    /// <summary>
    /// Sitzung (Reservierung) eines Fahrzeugzugangs.
    /// </summary>
    public interface IVehicleAccessSessionInfo
    {
        string Id { get; set; }
        string Name { get; }
        string Owner { get; set; }
    }

    /// <summary>
    /// Ein Fahrzeugzugang (VCI). Implementierungen sind Remote-Objekte.
    /// </summary>
    public interface IVehicleAccess
    {
        string Id { get; }
        long Handle { get; }
        string Name { get; }
        string Type { get; }
        string Serial { get; }
        string Vin { get; }
        string Firmware { get; }

        /// <summary>Zündspannung (Klemme 15) in mV.</summary>
        int IgnitionVoltage { get; }

        /// <summary>Batteriespannung (Klemme 30) in mV.</summary>
        int BatteryVoltage { get; }

        string VisualId { get; }
        VehicleAccessState State { get; }
        IVehicleAccessChannelInfo[] Channels { get; }
        IVehicleAccessConnectionInfo Connection { get; }
        IVehicleAccessSessionInfo Session { get; }

        ErrorCode Allocate(string owner, string ipAddress);
        ErrorCode Release();
        ErrorCode Refresh();
        ErrorCode Query<T>(out T result, string property, params object[] args);
    }

    /// <summary>
    /// Fahrzeugzugang, der Kanäle, Verbindung und Sitzung auch direkt als Datenobjekte liefert.
    /// </summary>
    public interface IVehicleAccessWebServiceCapable
    {
        VehicleAccessChannelInfoDO[] ChannelDataObjects { get; }
        VehicleAccessConnectionInfoDO ConnectionDataObject { get; }
        VehicleAccessSessionInfoDO SessionDataObject { get; }
    }

    #endregion

    #region Data objects

    [Serializable]
    public class VehicleAccessChannelInfoDO : IVehicleAccessChannelInfo
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string IPAddress { get; set; }
        public int Port { get; set; }
        public VehicleAccessChannelState State { get; set; }
    }

    [Serializable]
    public class VehicleAccessConnectionInfoDO : IVehicleAccessConnectionInfo
    {
        public string IPAddress { get; set; }
        public string MACAddress { get; set; }
        public string Gateway { get; set; }
        public string NetworkMask { get; set; }
        public VehicleAccessConnectionType Type { get; set; }
    }

    [Serializable]
    public class VehicleAccessSessionInfoDO : IVehicleAccessSessionInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
    }

    #endregion

    #region Error codes

    /// <summary>
    /// Fehlercodes der Fahrzeugzugänge. Die lokalen Nummern 21 bis 48 gehören den Gerätefehlern
    /// 1 bis 28 des Agenten (Nummer + 20) und tragen hier keinen Namen.
    /// </summary>
    public class VehicleAccessErrorCode
    {
        /// <summary>
        /// Keep this above the codes: initializers run in text order, so a later "= null" would
        /// wipe the type they set.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode DeviceNotFound = (ErrorCode)CreateErrorCode(1);
        public static readonly ErrorCode AlreadyReserved = (ErrorCode)CreateErrorCode(2);
        public static readonly ErrorCode UnknownManagerState = (ErrorCode)CreateErrorCode(3);

        static VehicleAccessErrorCode()
        {
            ErrorCode.RegisterType(classType, classType.Name);
        }

        private static int CreateErrorCode(int errorCode)
        {
            if (classType == null)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                classType = method.ReflectedType;
            }
            return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
        }
    }

    #endregion
}
