/*
 * Contract for a source of vehicle accesses, returned as a list through an out parameter together
 * with an ErrorCode.
 */
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace WELTADOR.Taurus.VehicleAccessProvider.Interface
{
    /// <summary>
    /// Provider, der Fahrzeugzugänge liefert.
    /// </summary>
    public interface IVehicleAccessProvider
    {
        ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList);
    }
}
