using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Aeneas.Vehicle.Interface;

namespace WELTADOR.Aeneas.Vehicle.Interface
{
    /// <summary>
    /// Bietet Consumern die Möglichkeit, die Verbindungen abzufragen,
    /// die eine VCP angelgt hat und verwaltet.
    /// </summary>
    public interface IVehicleConnection
    {
        /// <summary>
        /// Liefert eine Liste von Verbindungsdaten.
        /// </summary>
        /// <returns>Liste von Verbindungsdaten.</returns>
        IList<VehicleConnectionInfoDO> GetVehicleConnections();
    }
}
