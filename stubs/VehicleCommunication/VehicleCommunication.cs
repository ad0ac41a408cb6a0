// Stand-in for WELTADOR.Aeneas.VehicleCommunication.dll, the vehicle communication stack that
// talks to a diagnostic device and is not rebuilt here. The vehicle interface's VehicleCommunicationFactory loads
// it by reflection. This stand-in has no device: it only keeps track of opened connections.
using System;
using System.Collections.Generic;
using WELTADOR.Aeneas.Vehicle.Interface;

namespace WELTADOR.Aeneas.VehicleCommunication
{
    /// <summary>
    /// Fahrzeugkommunikationsdienst ohne Gerät: merkt sich nur die geöffneten Verbindungen.
    /// </summary>
    public class VehicleCommunication : IVehicleCommunication
    {
        #region Fields
        /// <summary>
        /// Ergebniscode, wenn eine Verbindung unbekannt ist.
        /// </summary>
        public const int UnknownConnection = 1;

        /// <summary>
        /// Ergebniscode, wenn ein Gerät gebraucht würde.
        /// </summary>
        public const int NoDevice = 2;

        /// <summary>
        /// Geöffnete Verbindungen mit ihrem Gerätetyp. Der Schlüssel ist die Cookie-Instanz selbst,
        /// da deren Setter nur in WELTADOR.Aeneas.Vehicle.Interface erreichbar sind.
        /// </summary>
        private readonly Dictionary<ConnectionCookieDO, string> m_connections = new Dictionary<ConnectionCookieDO, string>();
        #endregion

        #region IVehicleCommunication
        /// <summary>
        /// Merkt sich die neue Verbindung.
        /// </summary>
        public int Open(string oem, string deviceType, Dictionary<String, String> settings, out ConnectionCookieDO id)
        {
            id = new ConnectionCookieDO();
            lock (m_connections) { m_connections.Add(id, deviceType); }
            return 0;
        }

        /// <summary>
        /// Vergisst die Verbindung; 0 nur für eine geöffnete Verbindung.
        /// </summary>
        public int Close(ConnectionCookieDO id)
        {
            lock (m_connections) { return id != null && m_connections.Remove(id) ? 0 : UnknownConnection; }
        }

        /// <summary>
        /// Ohne Gerät gibt es nichts zu konfigurieren.
        /// </summary>
        public int ChangeSettings(ConnectionCookieDO id, Dictionary<String, String> settings)
        {
            return NoDevice;
        }

        /// <summary>
        /// Ohne Gerät wird nichts gesendet.
        /// </summary>
        public int SendTelegram(ConnectionCookieDO id, Dictionary<String, String> settings, TelegramBase[] messages, out TelegramBase[] responses)
        {
            responses = new TelegramBase[0];
            return NoDevice;
        }

        /// <summary>
        /// Ohne Gerät gibt es keine Fahrzeugregistrierung.
        /// </summary>
        public IVehicleCommunicationConfigurator GetConfigurator()
        {
            return null;
        }
        #endregion
    }
}
