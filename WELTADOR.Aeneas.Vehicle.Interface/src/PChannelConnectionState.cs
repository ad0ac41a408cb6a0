namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Physikalischer Verbindungsstatus.
    /// </summary>
    public enum PChannelConnectionState
    {
        /// <summary>
        /// Kanal ist nicht verfügbar.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Kanal ist einsatzbereit.
        /// </summary>
        Connected
    }
}
