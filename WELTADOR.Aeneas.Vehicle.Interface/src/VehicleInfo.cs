using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Fahrzeuginformationen
    /// </summary>
    /// <example>
    ///     <para> Create:		VehicleInfo.Create(vciType, TCPIPAddress)</para>
    /// </example>
    public class VehicleInfo
    {
        #region Fields
        private string m_TCPIPAddress;

        private string m_vciType;
        private VehiclePChannelInfo[] m_pchannels;
        #endregion
        /// <summary>
        /// Internal, so outside this assembly instances come only from Create or TryParse.
        /// </summary>
        internal VehicleInfo() { }

        #region Create Factories

        /// <summary>
        /// Erstellt eine neue Fahrzeuginformationsinstanz anhand des Namens des Gerätetreiber.
        /// </summary>
        /// <param name="vciType">Name des Gerätetreiber.</param>
        /// <returns>Neue Fahrzeuginformationsinstanz.</returns>
        /// <exception cref="ArgumentNullException">Der Name des Treibers fehlt.</exception>
        public static VehicleInfo Create(string vciType)
        {
            if (vciType == null) throw new ArgumentNullException("vciType");

            // Starts with an empty channel array rather than null, so the channel branch of
            // ToString can join it.
            return new VehicleInfo() { m_vciType = vciType, m_pchannels = new VehiclePChannelInfo[0] };
        }

        /// <summary>
        /// Erstellt eine neue Fahrzeuginformationsinstanz anhand des Names eines Ethernet-Gerätetreiber und der IP-Adresse des Fahrzeugs.
        /// </summary>
        /// <param name="vciType">Name des Gerätetreiber.</param>
        /// <param name="TCPIPAddress">IP-Adresse des Fahrzeugs.</param>
        /// <returns>Neue Fahrzeuginformationsinstanz.</returns>
        /// <exception cref="ArgumentNullException">Der Name des Treibers fehlt.</exception>
        public static VehicleInfo Create(string vciType, string TCPIPAddress)
        {
            if (vciType == null) throw new ArgumentNullException("vciType");

            // This overload leaves the channel array unset, so PChannels returns null for these
            // instances.
            return new VehicleInfo() { m_TCPIPAddress = TCPIPAddress, m_vciType = vciType };
        }

        /// <summary>
        /// Erstellt eine neue Fahrzeuginformationsinstanz anhand des Namens des Gerätetreiber und der physikalischen Kanalverbindungsdaten.
        /// </summary>
        /// <param name="vciType">Name des Gerätetreiber.</param>
        /// <param name="pchannels">physikalische Kanalverbindungsdaten.</param>
        /// <returns>Neue Fahrzeuginformationsinstanz.</returns>
        /// <exception cref="ArgumentNullException">Der Name des Treibers fehlt.</exception>
        /// <exception cref="ArgumentException">Keines der Elemente in <paramref name="pchannels"/> darf null sein.</exception>
        public static VehicleInfo Create(string vciType, VehiclePChannelInfo[] pchannels)
        {
            if (vciType == null) throw new ArgumentNullException("vciType");
            // Null is treated as "no channels".
            if (pchannels == null) pchannels = new VehiclePChannelInfo[0];
            // All elements are checked before anything is built, so a rejected call creates no
            // instance.
            foreach (VehiclePChannelInfo item in pchannels) { if (item == null) throw new ArgumentException("Keines der Elemente darf null sein", "pchannels"); }

            VehicleInfo result = new VehicleInfo();
            result.m_vciType = vciType;
            result.m_pchannels = new VehiclePChannelInfo[pchannels.Length];
            // Shallow copy. Later changes to the caller's array do not affect this instance, but
            // the channel objects themselves are shared.
            Array.Copy(pchannels, result.m_pchannels, result.m_pchannels.Length);
            return result;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Name des Gerätetreibers.
        /// </summary>
        public string VciType
        {
            get { return m_vciType; }
        }

        /// <summary>
        /// IP-Adresse des Fahrzeugs.
        /// </summary>
        public string TCPIPAddress
        {
            get { return m_TCPIPAddress; }
        }

        /// <summary>
        /// Physikalische Kanalverbindungsdaten.
        /// </summary>
        public VehiclePChannelInfo[] PChannels
        {
            // Returns the internal array itself, so writing into it changes this instance.
            get { return m_pchannels; }
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Konvertiert die aktuellen Informationen in eine Textrepräsentation.
        /// <para>Die Angabe des Fahzeugs und der VCP muss gesondert erfolgen.</para>
        /// </summary>
        public override string ToString()
        {
            // The channel form is produced only when no IP address is set. Otherwise
            // Object.ToString returns the type name. Example: "Vci1[PChannels={CH1:a,CH2:?}]".
            if (m_TCPIPAddress == null)
            {
                string str = string.Join(",", Array.ConvertAll<VehiclePChannelInfo, string>(m_pchannels ?? new VehiclePChannelInfo[0], (VehiclePChannelInfo pchannel) => { return pchannel.ToString(); }));
                // The doubled braces in the format string produce literal braces.
                return string.Format("{0}[PChannels={{{1}}}]", m_vciType, str);
            }
            else
            {
                return base.ToString();
            }
        }
        #endregion
        #region Parse
        #region Parsing Fields
        /// <summary>
        /// Every part is optional and the pattern is unanchored, so any input matches, at worst
        /// with an empty VciName at position 0. The greedy bracket group runs to the last "]":
        /// "Vci1[PChannels={CH1:a}]" gives VciName "Vci1" and VciVars "PChannels={CH1:a}".
        /// </summary>
        private static Regex s_parseLevel1 = new Regex(
            @"(?<VciName>[\w\s]*)(?:\[(?<VciVars>.*)\])?",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Greedy and unanchored: captures everything between the first "PChannels={" and the last
        /// "}".
        /// </summary>
        private static Regex s_parsePChannels = new Regex(
            @"PChannels={(?<PChannelsCsvList>.*)}",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// The name cannot contain ":", so the text is split at the first colon. "CH1:tcp:13400"
        /// gives the name "CH1" and the connection "tcp:13400". The name may be empty.
        /// </summary>
        private static Regex s_parseChannelText =
        new Regex(@"^(?<ChannelName>[\w\s]*):(?<ChannelConnectionString>.*)$",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        #endregion

        /// <summary>
        /// Konvertiert die Textrepräsentation der Fahrzeuginformationen in <see cref="VehicleInfo"/>.
        /// </summary>
        /// <param name="vciUri">Textrepräsentation der Fahrzeuginformationen.</param>
        /// <param name="result">Bei Erfolg wird die gültige VCI-Beschreibung übergeben.</param>
        /// <returns>true, wenn die Konvertierung erfolgreich.</returns>
        /// <exception cref="ArgumentNullException">Die Textrepräsentation fehlt.</exception>
        public static bool TryParse(string vciUri, out VehicleInfo result)
        {
            if (vciUri == null) throw new ArgumentNullException("vciUri");

            Match matchResult;

            // Parse VCI-Uri
            matchResult = s_parseLevel1.Match(vciUri);
            if (matchResult.Captures.Count == 0)
            {
                result = null;
                return false; // unknown
            }
            GroupCollection groups = matchResult.Groups;
            string vciName = groups["VciName"].Value;
            string vciVars = null;
            // A missing group yields an empty string, not null, so input without brackets produces
            // a VehicleInfo with no channels.
            vciVars = groups["VciVars"].Value;

            List<VehiclePChannelInfo> pchannels = new List<VehiclePChannelInfo>();
            if (!String.IsNullOrEmpty(vciVars))
            {
                matchResult = s_parsePChannels.Match(vciVars);
                // Bracket content without a "PChannels={...}" part makes the whole parse fail.
                if (matchResult.Captures.Count != 1)
                {
                    result = null;
                    return false; // unknown
                }
                groups = matchResult.Groups;
                string pchannelList = groups["PChannelsCsvList"].Value;
                // Splits at every comma, so a connection string cannot contain a comma. Whitespace
                // around entries is kept.
                string[] csvElements = pchannelList.Split(',');
                foreach (string csvElement in csvElements)
                {
                    matchResult = s_parseChannelText.Match(csvElement);
                    // Entries without a colon are skipped instead of failing the parse:
                    // "{CH1:a,junk}" yields one channel.
                    if (matchResult.Captures.Count == 1)
                    {
                        groups = matchResult.Groups;
                        string channelName = groups["ChannelName"].Value;
                        // The "?" that ToString writes for a missing connection is read back as
                        // the literal connection "?", not as empty.
                        string channelConnectionString = groups["ChannelConnectionString"].Value;
                        VehiclePChannelInfo entry = VehiclePChannelInfo.Create(channelName, channelConnectionString);
                        pchannels.Add(entry);
                    }
                }
            }
            // Create copies the array again and rejects an empty-but-null name only by the null
            // check, so an empty VciName is accepted.
            result = Create(vciName, pchannels.ToArray());
            return true;
        }
        #endregion
    }
}
