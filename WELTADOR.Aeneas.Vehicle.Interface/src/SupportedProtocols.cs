namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Enthält die von Aeneas unterstützten Diagnoseprotokolle.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// UDS (Unified Diagnostic Services) - Diagnoseprotokoll
        /// </summary>
        Uds,
        /// <summary>
        /// KWP2000v2 - Diagnoseprotokoll
        /// </summary>
        Kwp
    }
}
