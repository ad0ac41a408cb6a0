/*
 * Describes a physical channel by name and optional connection. It is built through Create,
 * printed with one of two Const format strings, and carries a settable connection state that
 * starts as Disconnected.
 */
using Solvitra.Common;
using System;

namespace Solvitra.Services.Implementation
{
    public class VehiclePChannelInfo
    {
        internal VehiclePChannelInfo()
        {
        }

        public static VehiclePChannelInfo Create( string vcpName, string port )
        {
            // Only the name is checked. A null or empty port is accepted and makes ToString use
            // the format without a port.
            if ( vcpName == null )
                throw new ArgumentNullException();

            VehiclePChannelInfo vehiclePChannelInfo = new VehiclePChannelInfo { Name = vcpName, Connection = port };
            return vehiclePChannelInfo;
        }

        public override string ToString()
        {
            if ( String.IsNullOrEmpty( this.Connection ) )
                return String.Format( Const.TCPIPChannelNameFormat, this.Name );
            
            return String.Format( Const.TCPIPChannelNameWithPortFormat, this.Name, this.Connection );
        }

        public string Connection { get; private set; }

        public string Name { get; private set; }

        public PChannelConnectionState ConnectionState { get; set; } = PChannelConnectionState.Disconnected;
    }

    public enum PChannelConnectionState
    {
        Disconnected,
        Connected
    }
}
