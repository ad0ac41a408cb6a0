/*
 * Wraps one device reached through the ISPI agent service behind the IVehicleAccess interface.
 * Allocate reserves the device, stores its handle, reads the device state once, marks the object
 * Allocated and queues GetDeviceStateRunner on the thread pool. The runner re-reads the state
 * about every five seconds and stops when Release zeroes the handle or sets the abort flag, or
 * when no successful Refresh has happened for over 120 seconds; it then deletes the cached state
 * entry. Every Execute call here is made under vehicleLock, and the runner and the callers share
 * the ThreadSafeType fields that VehicleAccessManager.ParseFullDeviceStateEx fills from each state
 * result.
 */
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Configuration;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataStorageProvider.Interface;
using WELTADOR.Taurus.DirectoryServiceProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using TDSServerInterface;
using System.Diagnostics;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Provider für den Zugriff auf die WSM-Schnittstelle (ISPI Service).
    /// </summary>
    public class VehicleAccessImplementation : AbstractBaseRemoteDataAccess<IVehicleAccess>, IVehicleAccess
    {
        private readonly IIspiAgentService wsmImpl = null;
        /// <summary>
        /// Used only by DeleteFromCache, to drop the cached device-state entry once polling ends.
        /// </summary>
        private readonly IDataProcurementCacheAdmin dpCacheAdmin = null;

        /// <summary>
        /// Backing stores for the IVehicleAccess properties; `this` is handed to
        /// ParseFullDeviceStateEx, which fills them from each state result.
        /// </summary>
        protected ThreadSafeType<string> id = new ThreadSafeType<string>();
        /// <summary>
        /// Zero means no reservation: Release writes 0, and the runner leaves its loop as soon as
        /// it sees 0.
        /// </summary>
        protected ThreadSafeType<long> handle = new ThreadSafeType<long>();
        protected ThreadSafeType<string> name = new ThreadSafeType<string>();
        protected ThreadSafeType<string> type = new ThreadSafeType<string>();
        protected ThreadSafeType<string> serial = new ThreadSafeType<string>();
        protected ThreadSafeType<string> vin = new ThreadSafeType<string>();
        protected ThreadSafeType<string> firmware = new ThreadSafeType<string>();
        protected ThreadSafeType<int> ignitionVoltage = new ThreadSafeType<int>();
        protected ThreadSafeType<int> batteryVoltage = new ThreadSafeType<int>();
        protected ThreadSafeType<string> visualId = new ThreadSafeType<string>();
        protected ThreadSafeType<VehicleAccessState> state = new ThreadSafeType<VehicleAccessState>();
        protected ThreadSafeType<IVehicleAccessChannelInfo[]> channels = new ThreadSafeType<IVehicleAccessChannelInfo[]>();
        protected ThreadSafeType<IVehicleAccessConnectionInfo> connection = new ThreadSafeType<IVehicleAccessConnectionInfo>();
        protected ThreadSafeType<IVehicleAccessSessionInfo> session = new ThreadSafeType<IVehicleAccessSessionInfo>();

        /// <summary>
        /// Serializes every Execute call against the remote service, so a polling pass, Release and
        /// Refresh never interleave, and the handle check and the state call in the runner form one
        /// step.
        /// </summary>
        private object vehicleLock = new object();
        /// <summary>
        /// Set by Allocate and by each fully successful Refresh; the runner keeps polling only
        /// while the time since this value is at most MAXREFRESHTIMEOUTINSEC.
        /// </summary>
        private ThreadSafeType<DateTime> lastRefresh = DateTime.MinValue;
        /// <summary>
        /// Set to true by Release and reset to false by Allocate just before a new runner is
        /// queued.
        /// </summary>
        private ThreadSafeType<bool> abortDeviceStateExRunner = false;

        private const int GETDEVICESTATESLEEPINMS = 5000;
        private const int MAXREFRESHTIMEOUTINSEC = 120;

        public VehicleAccessImplementation(IIspiAgentService wsmImpl,
                    WELTADOR.Taurus.DataProcurementProvider.Interface.IDataProcurementProvider prov,
                    IDataProcurementCache cache,
                    IDataProcurementCacheAdmin admin)
            : base(prov, cache)
        {
            this.dpCacheAdmin = admin;
            this.wsmImpl = wsmImpl;
        }

        /// <summary>
        /// Routes a remote call through the data procurement cache under the service name
        /// "IspiAgentService". The returned code covers only the transport; the device's own result
        /// is in the error field of `result` and is mapped by VehicleAccessManager.GetErrorCode at
        /// each call site.
        /// </summary>
        protected virtual ErrorCode Execute<T>(out T result, string methodName, params object[] args)
        {
            return this.dpCacheInstance.Execute<T>(out result, "IspiAgentService", methodName, args);
        }

        /// <summary>
        /// Polling loop queued by Allocate. It is queued without a state object, so `o` is null and
        /// serves only as log context.
        /// </summary>
        void GetDeviceStateRunner(object o)
        {
            try
            {
                // Example: if the last successful Refresh was at 10:00:00, a check at 10:02:01
                // finds 121 s elapsed, which is more than 120, so the loop ends.
                while (!abortDeviceStateExRunner.Value && (DateTime.Now - lastRefresh.Value) <= TimeSpan.FromSeconds(MAXREFRESHTIMEOUTINSEC))
                {
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();

                    try
                    {
                        DeviceStateEx result = null;
                        ErrorCode eError = ErrorCode.Invalid;
                        lock (vehicleLock)
                        {
                            // A Release that has run since the last pass leaves the handle at 0;
                            // the break then leaves the while loop and skips the sleep.
                            if (handle.Value != 0)
                            {
                                eError = this.Execute<DeviceStateEx>(out result, "ivmGetDeviceState", id.Value);
                            }
                            else
                            {
                                break;
                            }

                            // The state is parsed only when both the transport code and the device
                            // code are OK. A device-level error skips the parse without writing a
                            // log entry.
                            if (eError == ErrorCode.OK && result != null && result.listEntryEx != null)
                            {
                                eError = VehicleAccessManager.GetErrorCode(result.error);
                                if (eError == ErrorCode.OK)
                                {
                                    VehicleAccessManager.ParseFullDeviceStateEx(result.listEntryEx, this);
                                }
                            }
                            else if (eError != ErrorCode.OK)
                            {
                                LocalLogger.Progress(LogLevel.error,
                                        "Fehler beim Cache-Aufruf: " + eError, o, Id);
                            }
                            else if (result == null)
                            {
                                LocalLogger.Progress(LogLevel.error,
                                        "DeviceStateEx == null", o, Id);
                            }
                            else if (result.listEntryEx == null)
                            {
                                LocalLogger.Progress(LogLevel.error,
                                        "DeviceStateEx.listEntryEx == null", o, Id);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LocalLogger.Catch(ex, o, Id);
                        LocalLogger.Log(LogLevel.error,
                            "Fehler durch geworfene Exception", o, Id);
                    }

                    stopwatch.Stop();

                    // Keeps passes about five seconds apart, with at least one second of sleep.
                    // Examples: a call taking 1200 ms gives 3800 ms of sleep, and a call taking
                    // 4500 ms gives 500, which is raised to 1000.
                    int sleepTimeInMs = Math.Max(GETDEVICESTATESLEEPINMS - (int)stopwatch.ElapsedMilliseconds, 1000);
                    Thread.Sleep(sleepTimeInMs);
                }

                // The flag tells Release apart from a session timeout. A loop that ended only
                // because the handle was 0, without Release, is logged as a timeout.
                if (abortDeviceStateExRunner)
                {
                    LocalLogger.Progress(LogLevel.info, "Abbruch durch ivmReleaseDevice", o, Id);
                }
                else
                {
                    LocalLogger.Progress(LogLevel.info, "Abbruch durch ausbleibendes ivmRefreshSession", o, Id);
                }

                // The key is built from the same service, method and id that the polling calls
                // used, so this removes the entry that Query reads with "FROM CACHED".
                DeleteFromCache();
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, o, Id);
                LocalLogger.Log(LogLevel.error,
                    "Fehler durch geworfene Exception", o, Id);
            }
        }

        /// <summary>
        /// Failure to build the key or to delete the entry is dropped without a log entry; only a
        /// successful delete is logged.
        /// </summary>
        protected virtual void DeleteFromCache()
        {
            string key = null;
            ErrorCode eError = this.dpCacheInstance.CalculateKey(out key, "IspiAgentService", "ivmGetDeviceState", this.id.Value);
            if(eError == ErrorCode.OK)
            {
                eError = this.dpCacheAdmin.DeleteCacheElement(key);
                if (eError == ErrorCode.OK)
                {
                    LocalLogger.Progress(LogLevel.info, $"Cache-Eintrag für ivmGetDeviceStateEx({this.id}) erfolgreich geloescht");
                }
            }
        }
        
        /// <summary>
        /// Null owner or address becomes empty. The returned code is the device-level code from the
        /// reservation or from the first state read, or Invalid after an exception.
        /// </summary>
        public ErrorCode Allocate(string owner, string ipAddress)
        {
            LocalLogger.Enter(owner, ipAddress, id);
            ErrorCode eError = ErrorCode.Invalid;

            try
            {
                owner = owner ?? string.Empty;
                ipAddress = ipAddress ?? string.Empty;

                string ipLock = ipAddress;
                string dbIp = null;

                // If this lookup succeeds, its address replaces the caller's address as the lock
                // address. Otherwise the caller's value is kept.
                eError = this.provider.QueryOemInfo<string>(out dbIp, "SELECT ipAddress FROM getHardwareInfo4Istap");
                if (eError == ErrorCode.OK)
                {
                    LocalLogger.Log(LogLevel.info, "Ersetze ip_lock-Parameter durch neuen Wert '" + dbIp + "'.", owner, ipAddress, Id);
                    ipLock = dbIp;
                }

                // The reservation is made with one default Trigger and empty IRAM reservation
                // data.
                Trigger[] trigger = new Trigger[1];
                trigger[0] = new Trigger();

                IramReservationData iramData = new IramReservationData();

                ReserveDevice resultDevice = null;
                lock (vehicleLock)
                {
                    eError = this.Execute<ReserveDevice>(out resultDevice, "ivmReserveDevice", id.Value, owner, ipLock, String.Empty, trigger, iramData);
                }
                if (eError == ErrorCode.OK && resultDevice != null)
                {
                    eError = VehicleAccessManager.GetErrorCode(resultDevice.error);
                }

                if (eError == ErrorCode.OK)
                {
                    // A nonzero handle is what keeps the runner polling.
                    this.handle.Value = resultDevice.handle;

                    DeviceStateEx resultDeviceState = null;
                    {
                        lock (vehicleLock)
                        {
                            // The explicit cast reads the same value as `id.Value`.
                            eError = this.Execute<DeviceStateEx>(out resultDeviceState, "ivmGetDeviceState", (string)this.id);
                            if (eError == ErrorCode.OK && resultDeviceState != null)
                            {
                                eError = VehicleAccessManager.GetErrorCode(resultDeviceState.error);

                                if (eError == ErrorCode.OK)
                                {
                                    VehicleAccessManager.ParseFullDeviceStateEx(resultDeviceState.listEntryEx, this);
                                
                                }
                                // Allocated is set and the runner is started whenever a state
                                // result came back, whatever its device code. That code is still
                                // what Allocate returns.
                                this.state.Value = VehicleAccessState.Allocated;
                                // Both values must be reset before queueing. Otherwise the
                                // runner's loop condition fails at once, because of the initial
                                // DateTime.MinValue or because Release set the flag to true
                                // earlier.
                                this.lastRefresh.Value = DateTime.Now;
                                this.abortDeviceStateExRunner.Value = false;

                                // A refused work item is only logged. Allocate still returns the
                                // code from the state read, and no polling takes place.
                                if (!ThreadPool.QueueUserWorkItem(new WaitCallback(GetDeviceStateRunner)))
                                {
                                    LocalLogger.Log(LogLevel.error, "Fehler beim Hinzufügen einer Aufgabe in den ThreadPool", owner, ipAddress, this.Id);
                                }


                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, owner, ipAddress, this.Id);
                LocalLogger.Log(LogLevel.error, "Fehler durch geworfene Exception", owner, ipAddress, this.Id);

                eError = ErrorCode.Invalid;
            }

            LocalLogger.Leave(eError, owner, ipAddress, this.Id);
            return eError;
        }

        /// <summary>
        /// Ends the reservation. The flag, the state and the zero handle are set under the same
        /// lock as the runner's pass, so the runner stops at its next check. The handle is cleared
        /// even if the release call fails.
        /// </summary>
        public ErrorCode Release()
        {
            LocalLogger.Enter(Id);
            ErrorCode eError = ErrorCode.Invalid;

            try
            {
                ReleaseDevice result = null;
                lock (vehicleLock)
                {
                    abortDeviceStateExRunner.Value = true;
                    this.state.Value = VehicleAccessState.Released;
                    eError = this.Execute<ReleaseDevice>(out result, "ivmReleaseDevice", this.handle.Value);
                    this.handle.Value = 0;
                }
                if (eError == ErrorCode.OK && result != null)
                {
                    eError = VehicleAccessManager.GetErrorCode(result.error);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, Id);
                LocalLogger.Log(LogLevel.error, "Fehler durch geworfene Exception", Id);

                eError = ErrorCode.Invalid;
            }

            LocalLogger.Leave(eError, Id);
            return eError;
        }

        /// <summary>
        /// Extends the session. Only a result that is OK at both the transport and the device level
        /// moves lastRefresh, so callers must call this successfully at intervals of no more than
        /// 120 seconds to keep the runner polling.
        /// </summary>
        public ErrorCode Refresh()
        {
            LocalLogger.Enter(Id);
            ErrorCode eError = ErrorCode.Invalid;

            try
            {
                RefreshSession result = null;
                lock (vehicleLock)
                {
                    eError = this.Execute<RefreshSession>(out result, "ivmRefreshSession", this.handle.Value);
                    if (eError == ErrorCode.OK && result != null)
                    {
                        eError = VehicleAccessManager.GetErrorCode(result.error);

                        if (eError == ErrorCode.OK)
                        {
                            lastRefresh.Value = DateTime.Now;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, Id);
                LocalLogger.Log(LogLevel.error, "Fehler durch geworfene Exception", Id);

                eError = ErrorCode.Invalid;
            }

            LocalLogger.Leave(eError, Id);
            return eError;
        }

        /// <summary>
        /// Reads one field of the cached device state for this device. The id is passed as the
        /// query argument, and `args` is used only for logging. A rejected name returns Invalid
        /// with `result` left at default(S).
        /// </summary>
        public override ErrorCode Query<S>(out S result, string property, params object[] args)
        {
            LocalLogger.Enter(null, property, args, Id);

            ErrorCode error = ErrorCode.Invalid;

            result = default(S);

            try
            {
                // The property name is put into the SQL text, so only letters, digits, '_', '.',
                // '[' and ']' are accepted, for example "channels[0].name". The null check comes
                // first because Regex.IsMatch throws on null. A null name formats to "listEntryEx."
                // with nothing after it.
                if (property == null || Regex.IsMatch(property, @"^[A-Za-z0-9_.\[\]]*$"))
                {
                    // Example: the property "serial" gives "SELECT listEntryEx.serial FROM CACHED
                    // ivmGetDeviceState".
                    string sql = String.Format("SELECT listEntryEx.{0} FROM CACHED ivmGetDeviceState", property);
                    error = this.provider.QueryOemInfo<S>(out result, sql, (string)this.id);
                }
                else
                {
                    LocalLogger.Log(LogLevel.error, "Ungültiger Eigenschaftsname", null, property, args, Id);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, property, args, Id);
                LocalLogger.Log(LogLevel.error, "Fehler durch geworfene Exception", null, property, args, Id);

                error = ErrorCode.Invalid;
            }

            LocalLogger.Leave(error, null, property, args, Id);

            return error;
        }

        #region IVehicleAccess interface

        /// <summary>
        /// The id names the device in each state request and in the cache key of DeleteFromCache.
        /// Changing it while the runner is active makes later passes poll, and the final delete
        /// target, a different id.
        /// </summary>
        public string Id
        {
            get
            {
                return this.id.Value;
            }
            set
            {
                this.id.Value = value;
            }
        }

        /// <summary>
        /// Setting 0 here stops the runner at its next pass, just as Release does.
        /// </summary>
        public long Handle
        {
            get
            {
                return this.handle.Value;
            }
            set
            {
                this.handle.Value = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name.Value;
            }
            set
            {
                this.name.Value = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type.Value;
            }
            set
            {
                this.type.Value = value;
            }
        }

        public string Serial
        {
            get
            {
                return this.serial.Value;
            }
            set
            {
                this.serial.Value = value;
            }
        }

        public string Vin
        {
            get
            {
                return this.vin.Value;
            }
            set
            {
                this.vin.Value = value;
            }
        }

        public string Firmware
        {
            get
            {
                return this.firmware.Value;
            }
            set
            {
                this.firmware.Value = value;
            }
        }

        public int IgnitionVoltage
        {
            get
            {
                return this.ignitionVoltage.Value;
            }
            set
            {
                this.ignitionVoltage.Value = value;
            }
        }

        public int BatteryVoltage
        {
            get
            {
                return this.batteryVoltage.Value;
            }
            set
            {
                this.batteryVoltage.Value = value;
            }
        }

        public string VisualId
        {
            get
            {
                return this.visualId.Value;
            }
            set
            {
                this.visualId.Value = value;
            }
        }

        /// <summary>
        /// Within this class, only Allocate (to Allocated) and Release (to Released) write this
        /// value.
        /// </summary>
        public VehicleAccessState State
        {
            get
            {
                return this.state.Value;
            }
            set
            {
                this.state.Value = value;
            }
        }

        public IVehicleAccessChannelInfo[] Channels
        {
            get
            {
                return this.channels.Value;
            }
            set
            {
                this.channels.Value = value;
            }
        }

        public IVehicleAccessConnectionInfo Connection
        {
            get
            {
                return this.connection.Value;
            }
            set
            {
                this.connection.Value = value;
            }
        }

        public IVehicleAccessSessionInfo Session
        {
            get
            {
                return this.session.Value;
            }
            set
            {
                this.session.Value = value;
            }
        }

        #endregion
    }
}
