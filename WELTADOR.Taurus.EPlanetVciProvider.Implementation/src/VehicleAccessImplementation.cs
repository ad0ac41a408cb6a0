/*
 * Holds one vehicle's descriptive data and reservation state, with each field in its own
 * ThreadSafeType wrapper. Provider fills the fields when it builds the vehicle list. Allocate
 * moves a ready vehicle to reserved, records the owner in a new session and stamps a handle from
 * the current time. Release puts it back to ready, clears the owner and zeroes the handle. Query
 * passes straight through to the base remote data access class, with entry and exit logging around
 * it.
 */
using System;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataProcurementCache.Interface;

namespace WELTADOR.Taurus.EPlanetVciProvider.Implementation
{
    public class VehicleAccessImplementation : AbstractBaseRemoteDataAccess<IVehicleAccess>, IVehicleAccess
    {
        #region Konstanten
        private const int GETDEVICESTATESLEEPINMS = 5000;
        private const int MAXREFRESHTIMEOUTINSEC = 120;
        #endregion Konstanten

        #region Members
        private ThreadSafeType<String> id = new ThreadSafeType<string>();
        private ThreadSafeType<Int64> handle = new ThreadSafeType<Int64>();
        private ThreadSafeType<String> name = new ThreadSafeType<string>();
        private ThreadSafeType<String> type = new ThreadSafeType<string>();
        private ThreadSafeType<String> serial = new ThreadSafeType<string>();
        private ThreadSafeType<String> vin = new ThreadSafeType<string>();
        private ThreadSafeType<String> firmware = new ThreadSafeType<string>();
        private ThreadSafeType<Int32> ignitionVoltage = new ThreadSafeType<Int32>();
        private ThreadSafeType<Int32> batteryVoltage = new ThreadSafeType<Int32>();
        private ThreadSafeType<String> visualId = new ThreadSafeType<string>();
        private ThreadSafeType<VehicleAccessState> state = new ThreadSafeType<VehicleAccessState>();
        private ThreadSafeType<IVehicleAccessChannelInfo[]> channels = new ThreadSafeType<IVehicleAccessChannelInfo[]>();
        private ThreadSafeType<IVehicleAccessConnectionInfo> connection = new ThreadSafeType<IVehicleAccessConnectionInfo>();
        private ThreadSafeType<IVehicleAccessSessionInfo> session = new ThreadSafeType<IVehicleAccessSessionInfo>();
        /// <summary>
        /// Held for the whole state check and update in Allocate, so two concurrent callers cannot
        /// both see ready and both reserve.
        /// </summary>
        private readonly object allocateLock = new object();

        #endregion Members

        /// <summary>
        /// Provider passes itself and its data procurement cache, which are handed to the base
        /// class unchanged.
        /// </summary>
        public VehicleAccessImplementation(IDataProcurementProvider prov, IDataProcurementCache cache) : base(prov, cache) { }

        #region IVehicleAccess Members

        /// <summary>
        /// Returns OK only when the state was ready. The notFound and reserved states map to their
        /// own error codes. Any other state returns Invalid and changes nothing. ipAddress is only
        /// logged.
        /// </summary>
        public ErrorCode Allocate(string owner, string ipAddress)
        {
            LocalLogger.Enter(@"PassThruDeviceProvider\VehicleAccessImplementation.cs", owner, ipAddress);
            ErrorCode err = ErrorCode.Invalid;

            lock (allocateLock)
            if (state.Value == VehicleAccessState.ready)
            {
                // The new session carries only the owner; any Id or Name from an earlier session
                // is not copied.
                VehicleAccessSessionInfoDO sessionInfo = new VehicleAccessSessionInfoDO();
                sessionInfo.Owner = owner;
                session.Value = sessionInfo;
                state.Value = VehicleAccessState.reserved;
                // The handle is the current local time in ticks, so it is nonzero while reserved.
                // Release sets it back to 0.
                handle.Value = DateTime.Now.Ticks;
                err = ErrorCode.OK;
            }
            else
                if (state.Value == VehicleAccessState.notFound)
            {
                err = VehicleAccessErrorCode.DeviceNotFound;
            }
            else
                    if (state.Value == VehicleAccessState.reserved)
            {
                err = VehicleAccessErrorCode.AlreadyReserved;
            }

            LocalLogger.Leave(err, @"PassThruDeviceProvider\VehicleAccessImplementation.cs", owner, ipAddress);
            return err;
        }

        /// <summary>
        /// Returns OK in every case and resets the vehicle to ready whatever its previous state
        /// was, including notFound.
        /// </summary>
        public ErrorCode Release()
        {
            // The id wrapper is converted to string through its cast, the same way the Id getter
            // reads it.
            LocalLogger.Progress(LogLevel.debug, "Release von Id " + (string)id,
                @"PassThruDeviceProvider\VehicleAccessImplementation.cs");
            ErrorCode err = ErrorCode.OK;

            // Keeps the previous session's Id and Name and blanks only the owner. With no previous
            // session, the new one has just the empty owner.
            VehicleAccessSessionInfoDO sessionInfo = new VehicleAccessSessionInfoDO();
            sessionInfo.Owner = System.String.Empty;
            if (session.Value != null)
            {
                sessionInfo.Id = session.Value.Id;
                sessionInfo.Name = session.Value.Name;
            }
            session.Value = sessionInfo;
            state.Value = VehicleAccessState.ready;
            handle.Value = 0;

            LocalLogger.Leave(err, @"PassThruDeviceProvider\VehicleAccessImplementation.cs");
            return err;
        }

        public ErrorCode Refresh()
        {
            LocalLogger.Enter(@"PassThruDeviceProvider\VehicleAccessImplementation.cs");
            ErrorCode err = ErrorCode.OK;

            LocalLogger.Leave(err, @"PassThruDeviceProvider\VehicleAccessImplementation.cs");
            return err;
        }

        #endregion

        #region AbstractDataProcurement Members

        /// <summary>
        /// Only adds logging around the base implementation. The error code and result come
        /// entirely from base.Query.
        /// </summary>
        public override ErrorCode Query<T>(out T result, string property, params object[] args)
        {
            LocalLogger.Enter(@"PassThruDeviceProvider\VehicleAccessImplementation.cs", property, args);

            ErrorCode err = ErrorCode.Invalid;

            result = default(T);
            err = base.Query<T>(out result, property, args);

            LocalLogger.Leave(err, @"PassThruDeviceProvider\VehicleAccessImplementation.cs", property, args);
            return err;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Each getter reads through the ThreadSafeType wrapper, by explicit cast or by Value, and
        /// each setter writes its Value. Every property therefore goes through its own wrapper, but
        /// there is no lock spanning two properties.
        /// </summary>
        public string Id
        {
            get
            {
                return (string)this.id;
            }
            set
            {
                this.id.Value = value;
            }
        }

        /// <summary>
        /// Set by Allocate from the clock and reset to 0 by Release. A direct set bypasses both.
        /// </summary>
        public Int64 Handle
        {
            get
            {
                return (long)this.handle;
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
                return (string)this.name;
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
                return (string)this.type;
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
                return (string)this.serial;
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
                return (string)this.vin;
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
                return (string)this.firmware;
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
                return (Int32)this.ignitionVoltage;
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
                return (Int32)this.batteryVoltage;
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
                return (string)this.visualId;
            }
            set
            {
                this.visualId.Value = value;
            }
        }

        /// <summary>
        /// Provider sets this to ready when it creates the object. Allocate switches only from
        /// ready to reserved, and Release always goes back to ready.
        /// </summary>
        public VehicleAccessState State
        {
            get
            {
                return (VehicleAccessState)this.state;
            }
            set
            {
                this.state.Value = value;
            }
        }

        /// <summary>
        /// Provider assigns a two-element array here: the Ethernet channel first, then the EPLANET
        /// channel.
        /// </summary>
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

        /// <summary>
        /// Provider fills this with the VcpIpAddress, a fixed mask and the vci type.
        /// </summary>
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

        /// <summary>
        /// Replaced by a new session object on each Allocate and each Release, never modified in
        /// place by this class.
        /// </summary>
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
        #endregion properties
    }
}
