/*
 * Holds a VCI type together with either a set of P-channel entries or a single TCP/IP address.
 * Instances come only from the Create overloads and TryParse, because the constructor is internal.
 * TryParse applies three static regexes in stages: first the whole value, then the IP part, then
 * each comma-separated address and port. ToString uses Const.TCPIPInfoFormat only when no TCP/IP
 * address is set.
 */
using Solvitra.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Solvitra.Services.Implementation
{
    public class VehicleInfo
    {
        internal VehicleInfo()
        {
        }

        public static VehicleInfo Create( string vciType )
        {
            if ( vciType == null )
                throw new ArgumentNullException();

            VehicleInfo vehicle = new VehicleInfo { VciType = vciType, PChannels = new VehiclePChannelInfo[ 0 ] };
            return vehicle;
        }
        /// <summary>
        /// This overload sets the address but leaves PChannels null, unlike the other overloads.
        /// </summary>
        public static VehicleInfo Create( string vciType, string tcpIpAddress )
        {
            if ( vciType == null )
                throw new ArgumentNullException();

            VehicleInfo vehicle = new VehicleInfo { VciType = vciType, TCPIPAddress = tcpIpAddress };
            return vehicle;
        }

        /// <summary>
        /// A null pChannels falls back to an empty array. A null element throws ArgumentException
        /// before anything is built. The array is copied, so later changes to the caller's array do
        /// not reach the instance.
        /// </summary>
        public static VehicleInfo Create( string vciType, VehiclePChannelInfo[] pChannels )
        {
            if ( vciType == null )
                throw new ArgumentNullException();

            if ( pChannels != null )
            {
                foreach ( VehiclePChannelInfo vehiclePChannelInfo in pChannels )
                {
                    if ( vehiclePChannelInfo == null )
                        throw new ArgumentException();
                }

                VehicleInfo vehicle = new VehicleInfo { VciType = vciType, PChannels = new VehiclePChannelInfo[ pChannels.Length ] };
                Array.Copy( pChannels, vehicle.PChannels, vehicle.PChannels.Length );
                return vehicle;
            }
            else
            {
                return Create( vciType );
            }
        }

        public string VciType { get; private set; }

        public string TCPIPAddress { get; private set; }

        /// <summary>
        /// When no address is set, the VCI type and the P-channel strings joined with
        /// Const.AddressSeparator fill the format. Otherwise the default object ToString is used.
        /// </summary>
        public override string ToString()
        {
            if ( this.TCPIPAddress == null )
            {
                return String.Format( Const.TCPIPInfoFormat, this.VciType, String.Join( Const.AddressSeparator, this.PChannels.Select( _ => _.ToString() ).ToArray() ) );
            }

            return base.ToString();
        }

        public VehiclePChannelInfo[] PChannels { get; private set; }

        public static bool TryParse( string value, out VehicleInfo vehicleInfo )
        {
            if ( value == null )
                throw new ArgumentNullException();

            Match match = VehicleInfo.tcpIpAddressParser.Match( value );
            // A count of zero means the pattern did not match the whole value at all, so parsing
            // fails without creating an instance.
            if ( match.Captures.Count == 0 )
            {
                vehicleInfo = null;
                return false;
            }

            string vciType = match.Groups[ Const.VciTypeCaptureName ].Value;
            string ip = null;

            // A group that did not take part in the match yields an empty string rather than null,
            // so the check below also covers values that have no IP part.
            ip = match.Groups[ Const.IPCaptureName ].Value;

            List<VehiclePChannelInfo> pChannels = new List<VehiclePChannelInfo>();

            // Without an IP part, the result is a vehicle with an empty P-channel array, and
            // TryParse still returns true.
            if ( String.IsNullOrEmpty( ip ) == false )
            {
                match = VehicleInfo.tcpIpParser.Match( ip );

                // check captures count because match will also return true for the empty string
                if ( match.Captures.Count != 1 )
                {
                    vehicleInfo = null;
                    return false;
                }

                var matches = match.Groups[ Const.TCPIPAddressesCaptureName ].Value.Split(
                    new char[] { ',' }
                    );

                foreach ( var m in matches )
                {
                    match = VehicleInfo.tcpIpPortParser.Match( m );  // should be tcp_ip:port format

                    // check captures count because match will also return true for the empty string
                    if ( match.Captures.Count == 1 )
                    {
                        GroupCollection groups = match.Groups;
                        string tcpIpAddress = groups[ Const.IPCaptureName ].Value;
                        string port = groups[ Const.PortCaptureName ].Value;

                        VehiclePChannelInfo pChannelInfo = VehiclePChannelInfo.Create( tcpIpAddress, port );
                        pChannels.Add( pChannelInfo );
                    }
                }
            }

            vehicleInfo = Create( vciType, pChannels.ToArray() );

            return true;
        }

        #region private

        /// <summary>
        /// The regexes are static and compiled once, so every parse shares them. Matching ignores
        /// case and culture.
        /// </summary>
        private static Regex tcpIpAddressParser = new Regex(
                Const.TcpIpAddressPattern,
                RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase
            );

        private static Regex tcpIpParser = new Regex(
                Const.TcpIpPattern,
                RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase
            );

        private static Regex tcpIpPortParser = new Regex(
                Const.TcpIpPortPattern,
                RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase
            );

        #endregion
    }
}
