using System;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// DO, die ein Cookie definiert, anhand dessen die VehicleCommunication eine Verbindung wiederfindet.
    /// </summary>
    [Serializable]
    public class ConnectionCookieDO
    {
        /// <summary>
        /// ID der Verbindung. Anhand dieser Id kann eine Verbindung wieder gefunden werden.
        /// </summary>
        public Guid Id
        {
            get { return id; }
            // The setter is internal, so code outside this assembly can read the id but not assign
            // it. An instance that was never filled holds Guid.Empty.
            internal set { id = value; }
        }

        /// <summary>
        /// OEM-Identifizierer
        /// </summary>
        public string Oem
        {
            get { return m_oem; }
            internal set { m_oem = value; }
        }

        /// <summary>
        /// ID der Verbindung. Anhand dieser Id kann eine Verbindung wieder gefunden werden.
        /// </summary>
        private Guid id = Guid.Empty;

        private string m_oem;
    }

}
