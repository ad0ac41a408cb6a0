/*
 * Holds the state of one pass-through device and lets clients reserve and release it. Allocate
 * moves the state from Available to Reserved under a private lock. It also records the owner in a
 * new session and stamps a handle, then initialises every OmsConnector of the owning Provider.
 * Release puts the device back to Available, clears the owner and handle, and de-initialises the
 * same connectors. Both methods copy the Provider's connector list under that list's own lock, the
 * lock the Provider's timer and GetVehicleList also take. Query forwards to the base
 * implementation with logging, and the properties read and write the wrapped fields.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    /// <summary>
    /// One pass-through device exposed as a vehicle access. Each field sits in a ThreadSafeType
    /// wrapper, so it can be read and written from several threads.
    /// </summary>
    public class VehicleAccessImplementation : AbstractBaseRemoteDataAccess<IVehicleAccess>, IVehicleAccess
    {
        private const int GETDEVICESTATESLEEPINMS = 5000;
        private const int MAXREFRESHTIMEOUTINSEC = 120;

        private ThreadSafeType<string> id = new ThreadSafeType<string>();
        private ThreadSafeType<long> handle = new ThreadSafeType<long>();
        private ThreadSafeType<string> name = new ThreadSafeType<string>();
        private ThreadSafeType<string> type = new ThreadSafeType<string>();
        private ThreadSafeType<string> serial = new ThreadSafeType<string>();
        private ThreadSafeType<string> vin = new ThreadSafeType<string>();
        private ThreadSafeType<string> firmware = new ThreadSafeType<string>();
        private ThreadSafeType<int> ignitionVoltage = new ThreadSafeType<int>();
        private ThreadSafeType<int> batteryVoltage = new ThreadSafeType<int>();
        private ThreadSafeType<string> visualId = new ThreadSafeType<string>();
        private ThreadSafeType<VehicleAccessState> state = new ThreadSafeType<VehicleAccessState>();
        private ThreadSafeType<IVehicleAccessChannelInfo[]> channels = new ThreadSafeType<IVehicleAccessChannelInfo[]>();
        private ThreadSafeType<IVehicleAccessConnectionInfo> connection = new ThreadSafeType<IVehicleAccessConnectionInfo>();
        private ThreadSafeType<IVehicleAccessSessionInfo> session = new ThreadSafeType<IVehicleAccessSessionInfo>();
        /// <summary>
        /// Only Allocate takes this lock, and it covers just the check of state and the writes to
        /// session, state and handle. Two concurrent Allocate calls therefore cannot both see
        /// Available and both reserve.
        /// </summary>
        private readonly object allocateLock = new object();

        /// <summary>
        /// The provider handed to the base is later cast to Provider by Allocate and Release to
        /// reach its connectors. If it is another provider type, those methods still change state
        /// but call no connector.
        /// </summary>
        public VehicleAccessImplementation(IDataProcurementProvider prov, IDataProcurementCache cache)
            : base(prov, cache) { }

        /// <summary>
        /// Reserves only from Available. Unavailable maps to DeviceNotFound, Reserved to
        /// AlreadyReserved, and any other state stays Invalid. Exceptions are logged and return
        /// Undefined.
        /// </summary>
        public ErrorCode Allocate(string owner, string ipAddress)
        {
            try
            {
                LocalLogger.Enter(new object[2] { owner, ipAddress });
                ErrorCode errCode = ErrorCode.Invalid;
                // Carries the outcome out of the locked block, so the connector initialisation
                // below runs without holding allocateLock.
                bool reserved = false;
                lock (this.allocateLock)
                {
                    if (this.state.Value == VehicleAccessState.Available)
                    {
                        // A fresh session object is created with only Owner set. Any Id or Name of
                        // the previous session is not copied into the reservation, unlike in
                        // Release.
                        VehicleAccessSessionInfoDO sessionInfo = new VehicleAccessSessionInfoDO();
                        sessionInfo.Owner = owner;
                        this.session.Value = sessionInfo;
                        this.state.Value = VehicleAccessState.Reserved;
                        // The handle is the current tick count, so it is nonzero while reserved and
                        // differs for each reservation. Release sets it back to 0.
                        this.handle.Value = DateTime.Now.Ticks;
                        reserved = true;
                    }
                }
                if (reserved)
                {
                    // The connector list is copied under its lock and the connectors are called
                    // after the lock is released, so InitPTT never runs while the list is locked.
                    Provider passThruProvider = this.provider as Provider;
                    // If this check fails, for example when the provider is not a Provider, no
                    // connector is touched but the result is still OK because the device was
                    // reserved.
                    if (passThruProvider != null && passThruProvider.connectors != null)
                    {
                        List<IPassThruDeviceConnector> connectorList = new List<IPassThruDeviceConnector>();
                        lock (passThruProvider.connectors)
                        {
                            if (passThruProvider.connectors != null)
                            {
                                connectorList.AddRange(passThruProvider.connectors);
                            }
                        }
                        foreach (IPassThruDeviceConnector connector in connectorList)
                        {
                            OmsConnector omsConnector = connector as OmsConnector;
                            if (omsConnector != null)
                            {
                                // Every OmsConnector of the provider is initialised, not only the
                                // one behind this access.
                                omsConnector.InitPTT();
                            }
                        }
                    }
                    // OK is returned even when the list holds no OmsConnector. If InitPTT throws,
                    // the catch returns Undefined while the state is already Reserved with the new
                    // handle.
                    errCode = ErrorCode.OK;
                }
                else if (this.state.Value == VehicleAccessState.Unavailable)
                {
                    // Reached only when the locked check did not reserve. The state is read again
                    // outside the lock, so the reported reason reflects the state at this moment.
                    errCode = VehicleAccessErrorCode.DeviceNotFound;
                }
                else if (this.state.Value == VehicleAccessState.Reserved)
                {
                    errCode = VehicleAccessErrorCode.AlreadyReserved;
                }
                LocalLogger.Leave(errCode, new object[2] { owner, ipAddress });
                return errCode;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                return ErrorCode.Undefined;
            }
        }

        /// <summary>
        /// Resets the device whatever its current state, so releasing an unreserved device also
        /// returns OK.
        /// </summary>
        public ErrorCode Release()
        {
            try
            {
                // The explicit cast relies on a conversion defined by ThreadSafeType that yields
                // the wrapped id string.
                LocalLogger.Progress(LogLevel.Info, "Release von Id " + (string)this.id);
                ErrorCode errCode = ErrorCode.OK;
                // The new session has an empty owner but keeps the previous session's Id and Name,
                // if one existed.
                VehicleAccessSessionInfoDO sessionInfo = new VehicleAccessSessionInfoDO();
                sessionInfo.Owner = String.Empty;
                if (this.session.Value != null)
                {
                    sessionInfo.Id = this.session.Value.Id;
                    sessionInfo.Name = this.session.Value.Name;
                }
                this.session.Value = sessionInfo;
                this.state.Value = VehicleAccessState.Available;
                this.handle.Value = 0;
                // The state is already Available and the handle 0 before the connectors are
                // called. If DeInitPTT throws, the catch returns Undefined but the device stays
                // released.
                Provider passThruProvider = this.provider as Provider;
                if (passThruProvider != null && passThruProvider.connectors != null)
                {
                    List<IPassThruDeviceConnector> connectorList = new List<IPassThruDeviceConnector>();
                    lock (passThruProvider.connectors)
                    {
                        if (passThruProvider.connectors != null)
                        {
                            connectorList.AddRange(passThruProvider.connectors);
                        }
                    }
                    foreach (IPassThruDeviceConnector connector in connectorList)
                    {
                        OmsConnector omsConnector = connector as OmsConnector;
                        if (omsConnector != null)
                        {
                            // Mirrors Allocate by de-initialising every OmsConnector of the
                            // provider.
                            omsConnector.DeInitPTT();
                        }
                    }
                }
                LocalLogger.Leave(errCode);
                return errCode;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                return ErrorCode.Undefined;
            }
        }

        /// <summary>
        /// Only logs and always returns OK.
        /// </summary>
        public ErrorCode Refresh()
        {
            try
            {
                LocalLogger.Enter();
                ErrorCode errCode = ErrorCode.OK;
                LocalLogger.Leave(errCode);
                return errCode;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                return ErrorCode.Undefined;
            }            
        }

        /// <summary>
        /// Delegates to the base query and adds logging. On an exception, result is default(T) and
        /// Undefined is returned.
        /// </summary>
        public override ErrorCode Query<T>(out T result, string property, params object[] args)
        {
            try
            {
                // The property name and arguments are logged on entry and again with the result
                // code on exit, so both log lines can be matched.
                LocalLogger.Enter(property, args);

                result = default(T);
                // The base implementation is given the same property name and arguments, and its
                // error code is returned unchanged.
                ErrorCode result1 = base.Query<T>(out result, property, args);

                LocalLogger.Leave(result1, property, args);

                return result1;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                result = default(T);
                return ErrorCode.Undefined;
            }
        }

        #region IVehicleAccess Member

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

        public long Handle
        {
            get
            {
                return this.handle.Value;
            }
            // A caller can set any value here, including 0 while the state is Reserved. Release
            // always sets 0, and Allocate always writes the current tick count.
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

        public VehicleAccessState State
        {
            get
            {
                return this.state.Value;
            }
            // Setting the state here takes no allocateLock and skips the session reset and the
            // connector calls that Allocate and Release perform. Setting Available makes the
            // device reservable again at once.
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
                // Whatever is stored here becomes the source of the Id and Name that Release
                // copies into its new session.
                this.session.Value = value;
            }
        }

        #endregion
    }
}
