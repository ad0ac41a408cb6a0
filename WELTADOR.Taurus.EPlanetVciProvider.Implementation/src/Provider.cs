/*
 * Exposes the vehicles reported by the remote vehicle connection service as IVehicleAccess objects
 * for the data procurement framework. Initialize connects through EPlanetFactory and fetches the
 * connection list once. GetVehicleList rebuilds the whole list on each call, reconnecting first if
 * no proxy is held. Each reported vehicle becomes a new VehicleAccessImplementation in the ready
 * state, with a vci connection and two channels that point at the same vehicle address and port.
 * The proxy and the last fetched list are fields shared by both paths.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using System.Timers;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;

namespace WELTADOR.Taurus.EPlanetVciProvider.Implementation
{
    public class Provider : AbstractBaseProvider, IVehicleAccessProvider
    {
        #region Konstanten

        private const string NAME = "EPlanetVciProvider";
        private const int WEIGHT = 80;

        #endregion

        #region Konstruktoren

        public Provider()
        {

        }
        #endregion

        #region Privater Klassen Member
        /// <summary>
        /// Remote proxy from EPlanetFactory. It is null when no connection could be made, and
        /// UpdateVehicleList then retries the connect.
        /// </summary>
        private WELTADOR.Aeneas.Vehicle.Interface.IVehicleConnection ePlanetVehicleAccess = null;
        /// <summary>
        /// Last list fetched from the service. It is overwritten on every update and set to null
        /// when no proxy is available.
        /// </summary>
        private IList<WELTADOR.Aeneas.Vehicle.Interface.VehicleConnectionInfoDO> ePlanetVehicles = null;
        #endregion

        #region AbstractBaseProvider Implementation

        /// <summary>
        /// The base result is returned unchanged, so a missing vehicle service does not fail
        /// initialization. It is only logged by VehicleAccessInit.
        /// </summary>
        public override ErrorCode Initialize()
        {
            ErrorCode err = base.Initialize();
            VehicleAccessInit();
            return err;
        }

        public override ErrorCode Shutdown()
        {
            return base.Shutdown();
        }

        public override string Name
        {
            get { return NAME; }
        }

        public override int Weight
        {
            get { return WEIGHT; }
        }
        #endregion

        #region VehicleAccess

        #region private Methoden

        /// <summary>
        /// Stellt die Verbindung zum ePlanet-VehicleAccess her und fragt eine Liste von ePlanet-Fahrzeugen ab.
        /// </summary>
        private void VehicleAccessInit()
        {
            LocalLogger.Enter(@"EPlanetVciProvider\Provider.VehicleAccess.cs");

            // May return null when the service is unreachable. Neither branch below throws on
            // that.
            ePlanetVehicleAccess = EPlanetFactory.ConnectToVehicleAccess();

            if (ePlanetVehicleAccess == null)
            {
                LocalLogger.Log(LogLevel.debug, "Kein VehicleAccess gefunden.", @"EPlanetVciProvider\Provider.VehicleAccess.cs");
            }
            else
            {
                ePlanetVehicles = ePlanetVehicleAccess.GetVehicleConnections();
            }

            LocalLogger.Leave(null, @"EPlanetVciProvider\Provider.VehicleAccess.cs");
        }

        /// <summary>
        /// Fragt die Liste der ePlanet-Fahrzeuge ab und erzeugt für jedes ein ePlanetVehicleAccessImplementation
        /// </summary>
        /// <returns>eine Liste von ePlanetVehicleAccessImplementation mit den verfügbaren Fahrzeugen</returns>
        private List<IVehicleAccess> UpdateVehicleList()
        {
            LocalLogger.Enter(@"EPlanetVciProvider\Provider.VehicleAccess.cs");

            List<IVehicleAccess> tmpList = new List<IVehicleAccess>();

            // Lazy reconnect, so a service that starts after Initialize is picked up on the next
            // list request.
            if (ePlanetVehicleAccess == null)
            {
                ePlanetVehicleAccess = EPlanetFactory.ConnectToVehicleAccess();
            }

            // Asks for a fresh list on every call, so vehicles that have appeared or vanished on
            // the service side show up at once.
            ePlanetVehicles = ePlanetVehicleAccess != null ? ePlanetVehicleAccess.GetVehicleConnections() : null;

            if (ePlanetVehicles != null)
            {
                foreach (WELTADOR.Aeneas.Vehicle.Interface.VehicleConnectionInfoDO vehicle in ePlanetVehicles)
                {
                    // New objects are built on every call, so a reservation made on an object from
                    // an earlier list is not carried into this one. Each new object starts as
                    // ready.
                    VehicleAccessImplementation newEplanetVehicle = new VehicleAccessImplementation(this, dpCacheInstance);

                    //Vehicle-Infos
                    newEplanetVehicle.Id = vehicle.VehicleId;
                    newEplanetVehicle.Type = vehicle.VehicleType;
                    newEplanetVehicle.Vin = vehicle.Vin;

                    //Connection
                    VehicleAccessConnectionInfoDO conInfo = new VehicleAccessConnectionInfoDO();
                    // The connection address is the VcpIpAddress, while both channels below use
                    // the vehicle's own IP address.
                    conInfo.IPAddress = vehicle.VcpIpAddress;
                    conInfo.MACAddress = "0";
                    conInfo.Type = VehicleAccessConnectionType.vci;
                    // The mask is fixed and does not come from the service data.
                    conInfo.NetworkMask = "255.255.255.0";
                    newEplanetVehicle.Connection = conInfo;

                    //Channels
                    VehicleAccessChannelInfoDO[] channelInfos = new VehicleAccessChannelInfoDO[2];
                    for (int i = 0; i < channelInfos.Length; ++i)
                        channelInfos[i] = new VehicleAccessChannelInfoDO();

                    channelInfos[0].Type = "Ethernet";
                    channelInfos[0].Name = "Ethernet";
                    channelInfos[0].IPAddress = vehicle.VehicleIpAddress;
                    channelInfos[0].Port = vehicle.VehiclePort;
                    channelInfos[0].State = VehicleAccessChannelState.free;

                    channelInfos[1].Type = "EPLANET";
                    channelInfos[1].Name = "EPLANET";
                    channelInfos[1].IPAddress = vehicle.VehicleIpAddress;
                    channelInfos[1].Port = vehicle.VehiclePort;
                    channelInfos[1].State = VehicleAccessChannelState.free;

                    newEplanetVehicle.Channels = channelInfos;

                    //State
                    newEplanetVehicle.State = VehicleAccessState.ready;

                    //Vehicle in Temporäre Liste einfügen
                    tmpList.Add(newEplanetVehicle);
                    // InvariantCulture keeps the numbers in the log the same whatever the
                    // machine's regional settings are.
                    LocalLogger.Log(LogLevel.information, String.Format(System.Globalization.CultureInfo.InvariantCulture, "ePlanet-Fahrzeug gefunden\nID: {0}\nIP: {1} \nPort: {2} \nBasisstation-IP: {3}",
                    vehicle.VehicleId,
                    vehicle.VehicleIpAddress,
                    vehicle.VehiclePort,
                    vehicle.VcpIpAddress
                    ), @"EPlanetVciProvider\Provider.VehicleAccess.cs");
                }
            }
            else
            {
                // With no proxy or no list, the caller still gets an empty, non-null list.
                LocalLogger.Log(LogLevel.warning, "Die Liste der ePlanet-Fahrzeuge ist NULL", @"EPlanetVciProvider\Provider.VehicleAccess.cs");
            }

            LocalLogger.Leave(tmpList, @"EPlanetVciProvider\Provider.VehicleAccess.cs");

            return tmpList;

        }

        #endregion



        #region öffentliche Methoden

        /// <summary>
        /// Returns OK whenever UpdateVehicleList returns normally. An unreachable service shows up
        /// as an empty list, not as an error code.
        /// </summary>
        public ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList)
        {
            LocalLogger.Enter(@"EPlanetVciProvider\Provider.VehicleAccess.cs");
            ErrorCode err = ErrorCode.OK;

            vehicleList = UpdateVehicleList();

            LocalLogger.Leave(err, @"EPlanetVciProvider\Provider.VehicleAccess.cs");
            return err;
        }

        #endregion
        #endregion

    }
}
