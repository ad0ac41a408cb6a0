using System;
using System.Text.RegularExpressions;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Adresse des VCI/VCP-Fahrzeug.
    /// </summary>
    public class VehicleUri
    {
        /// <summary>
        /// A null VCP part becomes "InProcess". TryParse passes group values, which are never null,
        /// so there an empty VCP part stays empty.
        /// </summary>
        internal VehicleUri(string vciUri, string vcpUri)
        {
            if (vciUri == null) throw new ArgumentNullException("vciUri");

            this.m_vcpUri = vcpUri ?? "InProcess";
            this.m_vciUri = vciUri;
        }

        #region Properties
        /// <summary>
        /// Textrepräsentation der VCI- und VCP-Adresse des Fahrzeugs.
        /// </summary>
        public string Value
        {
            get { return "VCI://" + m_vciUri + "@VCP://" + m_vcpUri; }
        }
        #endregion
        #region Members
        /// <summary>
        /// Versucht die Adressangaben für VCI/VCP zu bestimmen.
        /// <para>Gilt die Parsing-Prozedur, wird die gültige VCI/VCP-Adresse als Ergebnisparameter geliefert, andernfalls wird dieser auf <c>null</c> gesetzt.</para>
        /// </summary>
        /// <param name="uri">Zeichengleiche Adresse des VCI/VCP-Paares.</param>
        /// <param name="result">VCI/VCP-Adresse des Fahrzeugs.</param>
        /// <returns><c>True</c>, wenn die Adresse gemäß Adressenvorgaben für VCI/VCP gültig ist, andernfalls <c>False</c>.</returns>
        /// <remarks>Die Adresse hat folgende Konvention: <code>VCI://[VCI-Uri]@VCP://[VCP-Uri]</code></remarks>
        public static bool TryParse(string uri, out VehicleUri result)
        {
            // Set first, so result is null on every false return. A null uri throws
            // ArgumentNullException from Regex.Match.
            result = null;
            // Parse VCI-Uri
            Match matchResult = s_parseRegex.Match(uri);
            if (matchResult.Captures.Count == 0)
            {
                return false; // unknown
            }
            GroupCollection groups = matchResult.Groups;
            string vciUri = groups["VciUri"].Value;
            string vcpUri = groups["VcpUri"].Value;
            result = new VehicleUri(vciUri, vcpUri);

            return true;
        }
        #endregion
        #region Fields
        private static Regex s_parseRegex = new Regex(
            @"VCI://(?<VciUri>.*)@VCP://(?<VcpUri>.*)",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private string m_vciUri;
        private string m_vcpUri;

        #endregion
        #region Overrides

        /// <summary>
        /// Liefert die Textrepräsentation von VCI/VCP-Adresse des Fahrzeugs.
        /// </summary>
        public override string ToString()
        {
            return this.Value;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Adresse der VCI.
        /// </summary>
        public string VciUri
        {
            get { return m_vciUri; }
        }

        /// <summary>
        /// Adresse der VCP.
        /// </summary>
        public string VcpUri
        {
            get { return m_vcpUri; }
        }
        #endregion
    }
}
