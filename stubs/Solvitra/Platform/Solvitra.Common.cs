// Stand-in for Solvitra.Common and Solvitra.Common.Diagnostics of the Solvitra services platform
// (not rebuilt here): the constants the Solvitra services use, the error objects and the singleton helper.
using System;
using System.Reflection;

namespace Solvitra.Common
{
    /// <summary>
    /// Constants of the platform: service types, model series keys, and the vehicle URI grammar
    /// "VCI://&lt;type&gt;[PChannels={&lt;name&gt;[:&lt;port&gt;],...}]@VCP://&lt;vcp&gt;".
    /// </summary>
    public static class Const
    {
        // FDType of each service; equal to the ServiceName of its proxy.
        public const string FastTrackServiceType_String = "Fasttrack";
        public const string FastTrackServiceType_StringDirect = "FasttrackDirect";
        public const string AsterionServiceType_StringDirect = "AsterionDirect";
        public const string EchionServiceType_StringDirect = "Echion";

        // Keys of the model series per management extension.
        public const string FastTrackMgmExtensionWeltador7Name = "FastTrackMgmExtensionWeltador7";
        public const string AsterionMgmExtensionWeltador7Name = "AsterionMgmExtensionWeltador7";

        public const string VehicleInfoPattern = "VCI://(?<VciUri>.*)@VCP://(?<VcpUri>.*)";
        public const string VehicleInfoFormat = "VCI://{0}@VCP://{1}";
        public const string VciUriCaptureName = "VciUri";
        public const string VcpUriCaptureName = "VcpUri";

        public const string TcpIpAddressPattern = @"^(?<VciType>[^\[]*)(?:\[(?<IP>.*)\])?$";
        public const string TcpIpPattern = @"^PChannels=\{(?<TCPIPAddresses>[^}]*)\}$";
        public const string TcpIpPortPattern = @"^\s*(?<IP>[^:,\s]+)(?::(?<Port>\d*))?";
        public const string VciTypeCaptureName = "VciType";
        public const string IPCaptureName = "IP";
        public const string TCPIPAddressesCaptureName = "TCPIPAddresses";
        public const string PortCaptureName = "Port";

        public const string TCPIPInfoFormat = "{0}[PChannels={{{1}}}]";
        public const string AddressSeparator = ",";
        public const string TCPIPChannelNameFormat = "{0}:?";
        public const string TCPIPChannelNameWithPortFormat = "{0}:{1}";
    }

    /// <summary>
    /// Marks an interface whose implementation is reached through a passthrough helper.
    /// </summary>
    public interface ITypeWrapperClass
    {
    }

    /// <summary>
    /// Number and text of an error.
    /// </summary>
    public class ExtendedErrorDescription
    {
        public int ErrorNumber { get; set; }

        public string ErrorText { get; set; }
    }

    /// <summary>
    /// An error as the platform records it: name, number, where it arose and its description.
    /// </summary>
    public class ErrorDeclaration
    {
        public string Name { get; set; }

        public int Number { get; set; }

        public string Path { get; set; }

        public ExtendedErrorDescription Description { get; set; }
    }

    public enum NotifyErrorOptions
    {
        Save
    }

    /// <summary>
    /// One instance of T per process.
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => new T());

        public static T GetInstance()
        {
            return instance.Value;
        }
    }
}

namespace Solvitra.Common.Diagnostics
{
    /// <summary>
    /// Reports an error of a method to the platform.
    /// </summary>
    public delegate void NotifyErrorHandler(MethodInfo method, ExtendedErrorDescription description, ErrorDeclaration declaration, NotifyErrorOptions options);
}
