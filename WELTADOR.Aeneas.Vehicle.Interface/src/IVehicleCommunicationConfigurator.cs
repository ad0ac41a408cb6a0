using System;


namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// API zur Manipulation der Fahrzeugkommunikationsinfrastruktur.
    /// </summary>
    public interface IVehicleCommunicationConfigurator
    {
        /// <summary>
        /// Registriert für das angegebene Fahrzeug die Treiberinformationen bezüglich der geforderten physikalischen Kanäle.
        /// </summary>
        /// <param name="info">Fahrzeugkommunikationsdaten.</param>
        /// <returns>Fahrzeugkommunikationsadresse.</returns>
        /// <exception cref="ApplicationException">Es besteht bereits eine Registrierung für das angegebene Fahrzeug.</exception>
        VehicleUri RegisterVehicle(VehicleInfo info);

        /// <summary>
        /// Registriert für das angegebene Fahrzeug die Treiberinformationen bezüglich der geforderten physikalischen Kanäle.
        /// </summary>
        /// <param name="info">Fahrzeugkommunikationsdaten.</param>
        /// <param name="vcpUri">Adresse der VCP-Schnittstelle in einem expandierten Format.</param>
        /// <returns>Fahrzeugkommunikationsadresse.</returns>
        /// <exception cref="ApplicationException">Es besteht bereits eine Registrierung für das angegebene Fahrzeug.</exception>
        VehicleUri RegisterVehicle(VehicleInfo info, string vcpUri);

        /// <summary>
        /// Entfernt alle physikalischen Kanalregistrierungsinformationen des angegebenen Fahrzeugs.
        /// </summary>
        /// <param name="info">Fahrzeugkommunikationsdaten.</param>
        void UnregisterVehicle(VehicleInfo info);

        /// <summary>
        /// Entfernt alle physikalischen Kanalregistrierungsinformationen des angegebenen Fahrzeugs.
        /// </summary>
        /// <param name="uri">Expandierte Adresse der Fahrzeugkommunikation.</param>
        void UnregisterVehicle(VehicleUri uri);
    }
}
