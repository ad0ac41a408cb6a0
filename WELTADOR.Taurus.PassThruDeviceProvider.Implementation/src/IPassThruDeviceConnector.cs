/*
 * Contract for an object that tries to produce a vehicle access for a pass-thru device and reports
 * when it last checked its connection.
 */
using System;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    public interface IPassThruDeviceConnector
    {
        bool TryGetPassThruDevice(out IVehicleAccess access);

        DateTime? LastConnectionCheck { get; }

        bool IsRealPtt { get; }
    }
}
