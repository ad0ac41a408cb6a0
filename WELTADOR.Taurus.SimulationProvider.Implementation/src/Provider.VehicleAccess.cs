/*
 * Builds the provider's one simulated vehicle access device and reports it as the only vehicle.
 * Initialize calls VehicleAccessInit, which creates the device with fixed identity data, an
 * Ethernet connection and a single opened channel on the local host address, and marks it ONLINE.
 * GetVehicleList then hands out that same instance, so every caller shares one device and its
 * reservation state.
 */
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WELTADOR.Taurus.SimulationProvider.Implementation
{
	public partial class Provider : AbstractBaseProvider, IVehicleAccessProvider, IDataProcurementProvider
	{
		#region Public Methods

		private void VehicleAccessInit ()
		{
			LocalLogger.Enter (new object[] { }, "VehicleAccessInit");

			// create one single virtual PassThru-device object
			simulationDevice = new VehicleAccessImplementation (this, dpCacheInstance);
			// fill in data
			simulationDevice.Id = "DurangoSim";
			simulationDevice.Name = "Simuliertes PassThru-Gerät";
			simulationDevice.Type = "EPLANET";
			simulationDevice.Serial = "12345";
			simulationDevice.Vin = "EP11025";
			simulationDevice.VisualId = "#ffff43";
			VehicleAccessConnectionInfoDO connectionInfo = new VehicleAccessConnectionInfoDO ();
			// The connection and the channel both take their address from HostInfo.Localhost, so
			// the simulated device appears at the address of the machine running the provider.
			connectionInfo.IPAddress = HostInfo.Localhost.Address.ToString ();
			connectionInfo.MACAddress = "0";
			connectionInfo.Type = VehicleAccessConnectionType.ETHERNET;
			connectionInfo.NetworkMask = "255.255.255.0";
			simulationDevice.Connection = connectionInfo;
			// The array has one slot and the loop fills each slot before the first channel is set
			// up; adding channels means raising both the array size and the loop bound.
			VehicleAccessChannelInfoDO[] channels = new VehicleAccessChannelInfoDO[1];
			for (int i = 0; i < 1; ++i)
				channels[i] = new VehicleAccessChannelInfoDO ();
			channels[0].Type = "EPLANET";
			channels[0].Name = "ETHERNET";
			channels[0].IPAddress = HostInfo.Localhost.Address.ToString ();
			channels[0].Port = 9300;
			channels[0].State = VehicleAccessChannelState.OPENED;
			simulationDevice.Channels = channels;
			// Setting ONLINE makes the device reservable right away, because Allocate reserves a
			// device only from this state.
			simulationDevice.State = VehicleAccessState.ONLINE;

			LocalLogger.Log (LogLevel.Info, String.Format (CultureInfo.InvariantCulture, "PassThru-Objekt erzeugt: {0}", simulationDevice.Id));

			LocalLogger.Leave (null, new object[] { }, "VehicleAccessInit");
		}

		#endregion // Public Methods

		#region IVehicleAccessProvider implementation

		//---------------------
		public ErrorCode GetVehicleList (out IList<IVehicleAccess> vehicleList)
		{
			LocalLogger.Enter (new object[] { null }, "GetVehicleList");

			ErrorCode retVal = ErrorCode.OK;

			// A fresh list is built on each call; before VehicleAccessInit has run it stays empty,
			// and the result code is OK either way.
			vehicleList = new List<IVehicleAccess> ();
			if (simulationDevice != null)
			{
				// list one existing PassThru-device
				vehicleList.Add (simulationDevice);
			}

			LocalLogger.Leave (retVal, new object[] { null }, "GetVehicleList");

			return retVal;
		}

		#endregion // IVehicleAccessProvider implementation
	}


}
