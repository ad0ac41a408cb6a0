/*
 * Resolves the local machine's name and address once and caches them, together with a small
 * serializable wrapper for an IP address. A valid "HostAddress" setting takes precedence.
 * Otherwise DNS is asked for the machine's addresses and the first IPv4 one is chosen.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace WELTADOR.Common
{
    /// <summary>
    /// Name und Adresse eines Rechners. Die Adresse des lokalen Rechners kommt aus der Einstellung
    /// "HostAddress"; ohne sie ist es die erste IPv4-Adresse des Rechners.
    /// </summary>
    public class HostInfo
    {
        private static HostInfo localhost;

        public HostInfo(string name, HostAddress address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; private set; }

        public HostAddress Address { get; private set; }

        public static HostInfo Localhost
        {
            get
            {
                // The lookup runs on first access only; later changes to the setting or to DNS are
                // not seen for the rest of the process.
                if (localhost == null)
                {
                    string name = Dns.GetHostName();
                    string setting = Pathfinder.GetSetting("HostAddress");
                    IPAddress address = null;
                    // The setting must be a literal IP address. A host name such as "server01"
                    // fails TryParse and falls back to DNS.
                    if (string.IsNullOrEmpty(setting) || !IPAddress.TryParse(setting, out address))
                    {
                        // Loopback remains when the machine has no IPv4 address, e.g. only IPv6.
                        address = IPAddress.Loopback;
                        foreach (IPAddress candidate in Dns.GetHostAddresses(name))
                        {
                            if (candidate.AddressFamily == AddressFamily.InterNetwork)
                            {
                                address = candidate;
                                break;
                            }
                        }
                    }
                    localhost = new HostInfo(name, new HostAddress(address));
                }
                return localhost;
            }
        }
    }

    /// <summary>
    /// IP-Adresse eines Rechners.
    /// </summary>
    [Serializable]
    public class HostAddress
    {
        /// <summary>
        /// Must not be null, or AddressString and ToString throw.
        /// </summary>
        private readonly IPAddress address;

        public HostAddress(IPAddress address)
        {
            this.address = address;
        }

        public string AddressString
        {
            get { return address.ToString(); }
        }

        public static explicit operator IPAddress(HostAddress hostAddress)
        {
            return hostAddress.address;
        }

        public override string ToString()
        {
            return AddressString;
        }
    }
}
