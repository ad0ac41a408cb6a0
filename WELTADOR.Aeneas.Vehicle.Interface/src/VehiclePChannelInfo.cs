using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Physikalischer Kanal
    /// </summary>
    public class VehiclePChannelInfo
    {
        #region Fields
        private string m_connection;
        private string m_name;
        /// <summary>
        /// New channels start as Disconnected until the VCP opens them.
        /// </summary>
        private PChannelConnectionState m_connectionState = PChannelConnectionState.Disconnected;
        #endregion
        internal VehiclePChannelInfo() { }

        #region Create Factories
        /// <summary>
        /// Erstellt eine neue Schnittstelleninformationen mit den angegebenen Werten.
        /// </summary>
        /// <param name="name">Name der Schnittstelle.</param>
        /// <param name="channelConnectionString">Verbindungsdaten.</param>
        /// <returns>Neue Schnittstelleninformationsinstanz.</returns>
        /// <exception cref="ArgumentNullException">Name des Kanals fehlt.</exception>
        public static VehiclePChannelInfo Create(string name, string channelConnectionString)
        {
            // Only the name is required. The connection string may be null.
            if (name == null) throw new ArgumentNullException("name");

            return new VehiclePChannelInfo() { m_name = name, m_connection = channelConnectionString };
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Konvertiert die aktuellen Informationen in eine Textrepräsentation.
        /// </summary>
        public override string ToString()
        {
            // Null and empty connections both print as "?", e.g. "CH2:?", so the two cannot be
            // told apart from the text.
            if (String.IsNullOrEmpty(m_connection))
                return String.Format("{0}:?", m_name);
            else
                return String.Format("{0}:{1}", m_name, m_connection);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Verbindungstext, der den Kanal spezifisch adressiert.
        /// </summary>
        public string Connection
        {
            get { return m_connection; }
        }

        /// <summary>
        /// Bezeichner des Kanal-Adapters.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }
        /// <summary>
        /// Status, ob der Kanal von der VCP bereits geöffnet wurde.
        /// </summary>
        public PChannelConnectionState ConnectionState
        {
            get { return m_connectionState; }
            set { m_connectionState = value; }
        }
        #endregion
    }
}
