// Stand-in for Solvitra.Ibs.Vehicle and Solvitra.Isoml.Types of the Solvitra services platform
// (not rebuilt here): what a vehicle access service reports about its VCI and channels.
using System;
using System.Collections.Generic;
using Solvitra.Isoml.Types;

namespace Solvitra.Isoml.Types
{
    /// <summary>
    /// Type of a channel, named; a channel name that is no type name is Unknown.
    /// </summary>
    [Serializable]
    public struct SolvitraChannelTypeType : IEquatable<SolvitraChannelTypeType>
    {
        public static readonly SolvitraChannelTypeType Most = new SolvitraChannelTypeType("Most");
        public static readonly SolvitraChannelTypeType KLine = new SolvitraChannelTypeType("KLine");
        public static readonly SolvitraChannelTypeType DCan = new SolvitraChannelTypeType("DCan");
        public static readonly SolvitraChannelTypeType Ethernet = new SolvitraChannelTypeType("Ethernet");
        public static readonly SolvitraChannelTypeType RS232 = new SolvitraChannelTypeType("RS232");
        public static readonly SolvitraChannelTypeType Wireless = new SolvitraChannelTypeType("Wireless");
        public static readonly SolvitraChannelTypeType Unknown = new SolvitraChannelTypeType("Unknown");

        private static readonly SolvitraChannelTypeType[] all = { Most, KLine, DCan, Ethernet, RS232, Wireless };

        private readonly string name;

        private SolvitraChannelTypeType(string name)
        {
            this.name = name;
        }

        public static explicit operator SolvitraChannelTypeType(string name)
        {
            foreach (SolvitraChannelTypeType type in all)
            {
                if (string.Equals(type.name, name, StringComparison.OrdinalIgnoreCase))
                    return type;
            }
            return Unknown;
        }

        public static bool operator ==(SolvitraChannelTypeType a, SolvitraChannelTypeType b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(SolvitraChannelTypeType a, SolvitraChannelTypeType b)
        {
            return !a.Equals(b);
        }

        public bool Equals(SolvitraChannelTypeType other)
        {
            return ToString() == other.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is SolvitraChannelTypeType && Equals((SolvitraChannelTypeType)obj);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return name ?? Unknown.name;
        }
    }

    public enum SolvitraChannelStateType
    {
        Unassigned,
        Assigned,
        Busy,
        Undefined
    }
}

namespace Solvitra.Ibs.Vehicle
{
    public class SolvitraChannelDescriptorDO
    {
        public string Name { get; set; }

        public SolvitraChannelTypeType Type { get; set; }

        public SolvitraChannelStateType State { get; set; }
    }

    public class SolvitraVciChannelInfo
    {
        public string Name { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public string State { get; set; }

        public string ChannelType { get; set; }
    }

    public class SolvitraVciInfo
    {
        public string Name { get; set; }

        public string VciType { get; set; }

        public string IP { get; set; }

        public string MAC { get; set; }

        public string Netmask { get; set; }

        public string Gateway { get; set; }

        public string ConnectionType { get; set; }

        public string CurrentFirmwareVersion { get; set; }

        public string LatestFirmwareVersion { get; set; }

        public int State { get; set; }

        public int InternalState { get; set; }

        public int ConenctionQuality { get; set; }

        public List<SolvitraVciChannelInfo> Channels { get; set; }
    }
}
