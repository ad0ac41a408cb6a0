/*
 * Opens one shared remoting connection over TCP with binary formatting to the VehicleSupplier
 * service and hands the cached proxy to later callers. A failed connect leaves the cache null, so
 * the next call tries again.
 */
using System;
using WELTADOR.Aeneas.VehicleCommunicationInterface;
using WELTADOR.Common.Communication;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Aeneas.Vehicle.Interface;
using System.Runtime.Remoting;

namespace WELTADOR.Taurus.EPlanetVciProvider.Implementation
{
    internal static class EPlanetFactory
    {
        /// <summary>
        /// Cached proxy. It stays null until a connect succeeds, so null means "not connected" and
        /// makes the next call retry.
        /// </summary>
        private static IVehicleConnection singleton;

        internal static IVehicleConnection ConnectToVehicleAccess()
        {
            LocalLogger.Enter(@"EPlanetVciProvider\EPlanetFactory.cs");
            try
            {
                // Once a proxy is held it is returned without contacting the service again.
                if (singleton == null)
                {
                    ErrorCode err = CommunicationServices.ConnectToService<IVehicleConnection>("tcp://localhost:20100/VehicleSupplier",
                        CommunicationServices.Transport.tcp, CommunicationServices.Formatter.bin,
                        "0", TimeSpan.Zero, out singleton);

                    if (err != ErrorCode.OK)
                    {
                        // A non-OK error code becomes a RemotingException so that it takes the
                        // same catch path as a transport failure.
                        throw new RemotingException("Connection failed");
                    }
                }
            }
            catch (RemotingException e)
            {
                LocalLogger.Catch(e, @"EPlanetVciProvider\EPlanetFactory.cs");
                // Discards anything the failed connect may have written through the out parameter,
                // so the caller gets null.
                singleton = null;
            }
            LocalLogger.Leave(singleton, @"EPlanetVciProvider\EPlanetFactory.cs");
            return singleton;
        }
    }
}
