/*
 * Keeps a live set of vehicle access objects for the hosts named in the configuration and hands
 * callers a snapshot of it. The constructor loads the configuration once. Each GetVehicleList call
 * reloads the host list through UpdateVehicleList before copying the set. That call drops entries
 * that fail Refresh or whose IP left the configuration, unless they are in Debug state. It then
 * creates a VirgoAccessImplementation for every configured IP not yet present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// \brief VehicleAccessManager to manage all connections to virgo FZIs
    public class VirgoAccessManager
    {
        #region Instance Fields

        private const string MyClassFile = "WsmProvider\\VirgoAccess\\VirgoAccessManager.cs";

        /// <summary>
        /// Holds every currently accepted vehicle; it is filled and pruned only by
        /// UpdateVehicleList.
        /// </summary>
        ThreadSafeList<IVehicleAccess> vehicles;

        /// <summary>
        /// Vehicle access provider instance
        /// </summary>
        readonly IDataProcurementProvider provider;

        /// <summary>
        /// DPC instance
        /// </summary>
        readonly IDataProcurementCache dpCacheInstance;

        /// <summary>
        /// configuration
        /// </summary>
        Configuration cfg;

        #endregion //Instance Fields

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="prov">Data provider instance</param>
        /// <param name="cache">Data cache instance</param>
        public VirgoAccessManager(IDataProcurementProvider prov, IDataProcurementCache cache)
        {
            provider = prov;
            dpCacheInstance = cache;
            vehicles = new ThreadSafeList<IVehicleAccess>();
            this.cfg = new Configuration();
            // A failed load is only logged, so the instance is still built, and the failure shows
            // up later when LoadVirgoAccessList fails.
            LoadVirgoAccessConfig();
        }

        #endregion //Construction

        #region Private Methods

        /// <summary>
        /// Update the vehicle list from the configuration
        /// </summary>
        /// <param name="msg">OUT Parameter<br/>Returns an error message if an error occurs</param>
        /// <returns>Returns true if vehicle list update was successful, otherwise returns false</returns>
        private bool UpdateVehicleList(out string msg)
        {
            msg = string.Empty;

            // Without a fresh host list, nothing is pruned or added, and msg carries the reason to
            // the caller.
            if (!cfg.LoadVirgoAccessList(out msg)) { return false; }

            // Removals are gathered here and applied in a second loop, so the list is not changed
            // while it is being enumerated.
            List<IVehicleAccess> removeItems = new List<IVehicleAccess>();

            #region Check which virgo access vehicles have to be removed
            foreach (IVehicleAccess vehicle in vehicles)
            {
                // Refresh also contacts the device, so any vehicle that cannot be reached is
                // dropped, whatever the configuration says.
                if (vehicle.Refresh() != ErrorCode.OK)
                {
                    removeItems.Add(vehicle);
                }
                else
                {
                    //the vehicles IP address is not part of the configuration anymore => remove
                    if (!cfg.VirgoAccessList.Contains(vehicle.Connection.IPAddress) && vehicle.State != VehicleAccessState.Debug)
                    {
                        removeItems.Add(vehicle);
                    }
                }
            }

            foreach (IVehicleAccess vehicle in removeItems)
            {
                (vehicle as VirgoAccessImplementation).Dispose();
                // Dispose runs before removal, so a dropped vehicle is released even though
                // callers may still hold it from an earlier snapshot.
                vehicles.Remove(vehicle);
            }
            #endregion

            #region Add vehicles from the virgo access list to the vehicles list
            //iterate over all known IP addresses from the config
            foreach (string ipAddress in cfg.VirgoAccessList)
            {
                // IP match is exact string equality, so the same host written differently in the
                // configuration gives a second entry.
                if (!vehicles.Exists(dva => dva.Connection.IPAddress == ipAddress))
                {
                    // The URI is the configured IP as host, plus port and path from cfg.
                    UriBuilder httpBuilder = new UriBuilder("http", ipAddress, cfg.VirgoAccessHttpPort, cfg.VirgoAccessHttpUrlPath);
                    //ADD NEW CONNECTION
                    try
                    {
                        // The constructor throws when its first Refresh does not return OK, so
                        // unreachable hosts are never added; the configured timeout is given in
                        // seconds and converted there.
                        VirgoAccessImplementation curFzi = new VirgoAccessImplementation(provider, dpCacheInstance, httpBuilder.Uri, cfg.VirgoAccessHttpTimeout);
                        vehicles.Add(curFzi);
                    }
                    catch (Exception ex)
                    {
                        // Only the last failed host's message survives in msg, and the method
                        // still returns true below.
                        msg = "Die URL '" + httpBuilder.ToString() + "' fuer den Virgo-Fahrzeugzugang ist ungueltig: \n" + ex.Message;
                        
                        LocalLogger.Log(LogLevel.Fatal, msg, MyClassFile, new object[] { null }, "UpdateVehicleList", "VirgoAccessManager");
                    }
                }
            }
            #endregion

            // True means the host list was loaded, even if some hosts could not be added.
            return true;
        }

        /// <summary>
        /// Load all configuration settings from the configuration file
        /// </summary>
        private void LoadVirgoAccessConfig()
        {
            string myMsg = "";

            if (!this.cfg.Load(out myMsg))
            {
                myMsg = "Fehler beim Lesen der Konfiguration des Funktionsblocks VirgoAccessProvider:\n" + myMsg;
                LocalLogger.Log(LogLevel.Fatal, myMsg, MyClassFile, new object[] {}, "LoadVirgoAccessConfig", "VirgoAccessManager");
            }
            else
            {
                myMsg = "Die Konfiguration des Funktionsblocks VirgoAccessProvider wurde erfolgreich eingelesen:\n"+ this.cfg.Report();
                LocalLogger.Log(LogLevel.Info, myMsg, MyClassFile, new object[] {}, "LoadVirgoAccessConfig", "VirgoAccessManager");
            }
        }

        #endregion // Private Methods

        #region Public Methods      

        /// <summary>
        /// Returns ErrorCode.OK with a fresh list copied from the internal set; on any failure it
        /// returns Invalid.
        /// </summary>
        public ErrorCode GetVehicleList(out IList<IVehicleAccess> list)
        {
            LocalLogger.Enter(MyClassFile, new object[] { null }, "GetVehicleList", "VirgoAccessManager");
            ErrorCode res = ErrorCode.Invalid;

            // A new list is built on every call, so callers can change it without touching the
            // internal set.
            list = new List<IVehicleAccess>();

            try
            {
                string msg;
                // A failed update leaves the list empty and res Invalid.
                if (!UpdateVehicleList(out msg))
                {
                    LocalLogger.Log(LogLevel.Fatal, msg, MyClassFile, new object[] { null }, "GetVehicleList", "VirgoAccessManager");
                }
                else
                {
                    foreach (IVehicleAccess vehicle in vehicles)
                    {
                        list.Add(vehicle);
                    }
                    res = ErrorCode.OK;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, MyClassFile, new object[] { null }, "GetVehicleList", "VirgoAccessManager");
                LocalLogger.Log(LogLevel.Fatal, "Fehler durch geworfene Exception", MyClassFile, new object[] { null }, "GetVehicleList", "VirgoAccessManager");
                // Exceptions from Refresh, Dispose or the copy end up here instead of reaching the
                // caller.
                res = ErrorCode.Invalid;
            }

            LocalLogger.Leave(res, MyClassFile, new object[] { null }, "GetVehicleList", "VirgoAccessManager");
            return res;
        }

        #endregion //Public Methods

        /// <summary>
        /// Exposes the same Configuration instance used internally, so changes made through it
        /// affect the next update.
        /// </summary>
        public Configuration Configuration
        {
            get
            {
                return cfg;
            }
        }
    }

}
