/*
 * Pairs a required VCI URI with an optional VCP URI. TryParse splits a string into the two parts
 * with one static regex, and Value joins them back with Const.VehicleInfoFormat. The constructor
 * rejects a null VCI URI and stores a null VCP URI as an empty string.
 */
using System;
using System.Text.RegularExpressions;
using Solvitra.Common;

namespace Solvitra.Services.Implementation
{
    public class VehicleUri
    {
        internal VehicleUri( string vciUri, string vcpUri )
        {
            if ( vciUri == null )
                throw new ArgumentNullException();
            this.VciUri = vciUri;
            this.VcpUri = vcpUri ?? "";
        }

        public string Value
        {
            get
            {
                return String.Format( Const.VehicleInfoFormat, this.VciUri, this.VcpUri );
            }
        }

        public static bool TryParse( string value, out VehicleUri vehicleUri )
        {
            vehicleUri = null;

            // A null value makes Regex.Match throw ArgumentNullException instead of returning
            // false. A VCP group that does not take part in the match yields an empty string.
            Match match = VehicleUri.vehicleUriParser.Match( value );
            if ( 0 == match.Captures.Count )
            {
                return false;
            }

            GroupCollection groups = match.Groups;
            string vciUri = groups[ Const.VciUriCaptureName ].Value;
            string vcpUri = groups[ Const.VcpUriCaptureName ].Value;

            vehicleUri = new VehicleUri( vciUri, vcpUri );
            return true;
        }

        public override string ToString()
        {
            return Value;
        }

        public string VciUri { get; private set; }

        public string VcpUri { get; private set; }

        static Regex vehicleUriParser = new Regex(
            Const.VehicleInfoPattern,
            RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase
            );
    }
}
