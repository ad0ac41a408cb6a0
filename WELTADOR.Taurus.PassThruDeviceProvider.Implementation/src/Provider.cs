/*
 * Exposes pass-thru devices as vehicle accesses to the surrounding provider framework. Initialize
 * builds the connector list from PassThruFactory. If any connector exists, it starts a five-second
 * timer whose handler polls every connector and stores each result in m_Cache. GetVehicleList
 * serves a connector from that cache when its LastConnectionCheck is under 60 seconds old, and
 * otherwise asks the connector directly. Both paths copy the connector list while holding a lock
 * on it, and the cache is locked on each access because the timer handler runs on a thread-pool
 * thread.
 */
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using System;

using WELTADOR.Common.Logger;
using WELTADOR.Taurus.VehicleAccess.Interface;
using System.Timers;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    public class Provider : AbstractBaseProvider, IVehicleAccessProvider
    {
        #region Fields

        private const string NAME = "PassThruDeviceProvider";
        private const int WEIGHT = 100;
        /// <summary>
        /// Maps each connector to the access found by its last timer poll; an entry can hold null
        /// when the poll found no device.
        /// </summary>
        private System.Collections.Generic.Dictionary<IPassThruDeviceConnector, IVehicleAccess> m_Cache = new Dictionary<IPassThruDeviceConnector, IVehicleAccess>();
        internal System.Collections.Generic.List<IPassThruDeviceConnector> connectors;
        /// <summary>
        /// Stays null when no connectors exist and is set back to null by Shutdown;
        /// UpdateVehicleList compares against it to decide whether to re-enable the timer.
        /// </summary>
        private Timer m_PeriodicCacheUpdateTimer;

        #endregion

        #region IProvider Member

        public override ErrorCode Initialize()
        {
            ErrorCode errCode = base.Initialize();
            VehicleAccessInit();

            return errCode;
        }

        public override ErrorCode Shutdown()
        {
            if (m_PeriodicCacheUpdateTimer != null)
            {
                m_PeriodicCacheUpdateTimer.Stop();
                m_PeriodicCacheUpdateTimer.Dispose();
                m_PeriodicCacheUpdateTimer = null;
            }
            return base.Shutdown();
        }

        #endregion

        #region IAbstractBaseProvider Member

        public override string Name
        {
            get { return NAME; }
        }

        public override Int32 Weight
        {
            get { return WEIGHT; }
        }

        #endregion

        #region VehicleAccessProvider Member

        private void VehicleAccessInit()
        {
            LocalLogger.Enter();

            this.connectors = new List<IPassThruDeviceConnector>(PassThruFactory.CreateAllConnectors(this, this.dpCacheInstance));
            if (this.connectors == null || this.connectors.Count == 0)
            {
                LocalLogger.Log(LogLevel.Info, "Keine PassThru-Treiber gefunden.");
            }
            else
            {
                // The interval is 5000 ms. AutoReset is on, but the handler disables the timer
                // while it works and re-enables it at the end, so polls never overlap.
                m_PeriodicCacheUpdateTimer = new Timer(5000);
                m_PeriodicCacheUpdateTimer.AutoReset = true;
                m_PeriodicCacheUpdateTimer.Elapsed += new ElapsedEventHandler(UpdateVehicleList);
                m_PeriodicCacheUpdateTimer.Start();
            }

            LocalLogger.Leave();
        }

        public ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList)
        {
            try
            {
                LocalLogger.Enter();
                ErrorCode errCode = ErrorCode.OK;

                vehicleList = new List<IVehicleAccess>();

                List<IPassThruDeviceConnector> connectorList = new List<IPassThruDeviceConnector>();
                lock (connectors)
                {
                    if (connectors != null)
                    {
                        connectorList.AddRange(connectors);
                    }
                }
                foreach (IPassThruDeviceConnector connector in connectorList)
                {
                    IVehicleAccess access = null;

                    // LastConnectionCheck muss NACH der Verbindungsprüfung in FindPassThruDevice gesetzt werden.
                    TimeSpan delta = TimeSpan.MaxValue;
                    // delta starts at TimeSpan.MaxValue, so a connector that has never checked its
                    // connection always bypasses the cache. Example: a last check 45 s ago gives a
                    // delta of 45 s, which is under 60, so the cached entry is used if one exists.
                    if (connector.LastConnectionCheck.HasValue)
                    {
                        delta = DateTime.Now - connector.LastConnectionCheck.Value;
                    }

                    // falls weniger als 1 min vergangen -> cache
                    if (delta.TotalSeconds < 60 && TryGetCached(connector, out access))
                    {
                        if (access != null)
                        {
                            vehicleList.Add(access);

                            LocalLogger.Log(LogLevel.Debug, "PassThru-Gerät bereits ermittelt: " + access.Id);
                        }
                        // A cache hit holding null also skips the direct query: the last poll
                        // found no device, so nothing is added for this connector.
                        continue;
                    }
                    // Reached when the last check is 60 s or older, has never happened, or the
                    // connector has no cache entry yet; this result is not written into m_Cache.
                    if (connector.TryGetPassThruDevice(out access))
                    {
                        vehicleList.Add(access);

                        LocalLogger.Log(LogLevel.Debug, "PassThru-Gerät ermittelt: " + access.Id);
                    }
                }

                LocalLogger.Leave(errCode);
                return errCode;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                // On any exception the out list is replaced by an empty one, so callers never see
                // a partially filled list, and Undefined is returned.
                vehicleList = new List<IVehicleAccess>();
                return ErrorCode.Undefined;
            }
        }

        /// <summary>
        /// Returns true whenever the connector has an entry, even if the stored access is null.
        /// </summary>
        private bool TryGetCached(IPassThruDeviceConnector connector, out IVehicleAccess access)
        {
            lock (m_Cache)
            {
                return m_Cache.TryGetValue(connector, out access);
            }
        }

        private void UpdateVehicleList(object sender, ElapsedEventArgs e)
        {
            Timer timer = sender as Timer;
            try
            {
                LocalLogger.Enter();

                if (timer != null)
                {
                    // Disabling first keeps a slow round of device queries from overlapping with
                    // the next five-second tick.
                    timer.Enabled = false;
                }
                List<IPassThruDeviceConnector> connectorList = new List<IPassThruDeviceConnector>();
                lock (connectors)
                {
                    if (connectors != null)
                    {
                        connectorList.AddRange(connectors);
                    }
                }
                foreach (IPassThruDeviceConnector connector in connectorList)
                {
                    IVehicleAccess access = null;
                    // The return value is ignored. Whatever the connector assigned to the out
                    // parameter is stored, so a failed lookup still overwrites the earlier entry.
                    connector.TryGetPassThruDevice(out access);
                    lock (m_Cache)
                    {
                        this.m_Cache[connector] = access;
                    }
                }

                LocalLogger.Leave();
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
            }
            finally
            {
                // Re-enables only if this is still the provider's current timer; once Shutdown has
                // cleared the field, a handler already running does not restart the disposed
                // timer.
                if (timer != null && timer == m_PeriodicCacheUpdateTimer)
                {
                    timer.Enabled = true;
                }
            }
        }

        #endregion
    }
}
