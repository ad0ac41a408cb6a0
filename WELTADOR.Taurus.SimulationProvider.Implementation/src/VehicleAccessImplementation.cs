/*
 * Represents one simulated vehicle access device whose descriptive properties are get/set wrappers
 * over ThreadSafeType fields, and whose reservation works as a small state machine. Allocate moves
 * the device from ONLINE to RESERVED, recording the owner in a new session and a tick-based
 * handle. Release puts it back to ONLINE with an owner-less session and a zero handle. Other
 * states make Allocate fail with a specific or generic error code, and Query only adds entry and
 * exit logging around the base class query.
 */
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using System;

namespace WELTADOR.Taurus.SimulationProvider.Implementation
{
	public class VehicleAccessImplementation : AbstractBaseRemoteDataAccess<IVehicleAccess>, IVehicleAccess
	{
		#region constants

		private const int GETDEVICESTATESLEEPINMS = 5000;
		private const int MAXREFRESHTIMEOUTINSEC = 120;

		#endregion // constants

		#region attributes

		/// <summary>
		/// Each property is stored in its own ThreadSafeType wrapper and read or written only
		/// through its Value; steps that must see several of them together rely on allocateLock.
		/// </summary>
		private ThreadSafeType<string> id = new ThreadSafeType<string> ();
		private ThreadSafeType<Int64> handle = new ThreadSafeType<Int64> ();
		private ThreadSafeType<string> name = new ThreadSafeType<string> ();
		private ThreadSafeType<string> type = new ThreadSafeType<string> ();
		private ThreadSafeType<string> serial = new ThreadSafeType<string> ();
		private ThreadSafeType<string> vin = new ThreadSafeType<string> ();
		private ThreadSafeType<string> firmware = new ThreadSafeType<string> ();
		private ThreadSafeType<int> ignitionVoltage = new ThreadSafeType<int> ();
		private ThreadSafeType<int> batteryVoltage = new ThreadSafeType<int> ();
		private ThreadSafeType<string> visualId = new ThreadSafeType<string> ();
		private ThreadSafeType<VehicleAccessState> state = new ThreadSafeType<VehicleAccessState> ();
		private ThreadSafeType<IVehicleAccessChannelInfo[]> channels = new ThreadSafeType<IVehicleAccessChannelInfo[]> ();
		private ThreadSafeType<IVehicleAccessConnectionInfo> connection = new ThreadSafeType<IVehicleAccessConnectionInfo> ();
		private ThreadSafeType<IVehicleAccessSessionInfo> session = new ThreadSafeType<IVehicleAccessSessionInfo> ();
		/// <summary>
		/// Serializes Allocate so the state check and the switch to RESERVED happen as one step,
		/// and two concurrent callers cannot both find the device ONLINE and both reserve it.
		/// </summary>
		private readonly object allocateLock = new object ();

		#endregion // attributes

		#region Constructor

		public VehicleAccessImplementation (IDataProcurementProvider prov, IDataProcurementCache cache)
			: base (prov, cache)
		{
		}

		#endregion Constructor

		#region Public Methods

		#region IVehicleAccess implementation

		public ErrorCode Allocate (string owner, string ipAddress)
		{
			LocalLogger.Enter (new object[] { owner, ipAddress }, "Allocate");
			// Stays Invalid for any state the chain below does not handle, so only ONLINE, UNKNOWN
			// and RESERVED produce a specific result.
			ErrorCode retVal = ErrorCode.Invalid;
			VehicleAccessSessionInfoDO sessionObj;

			// The lock statement has no braces, so it covers the whole if/else chain that follows,
			// and the logging after the chain runs outside the lock.
			lock (allocateLock)
			if (state.Value == VehicleAccessState.ONLINE)
			{
				sessionObj = new VehicleAccessSessionInfoDO ();
				sessionObj.Owner = owner;
				session.Value = sessionObj;
				state.Value = VehicleAccessState.RESERVED;
				// The handle is the current local time in ticks, so it is nonzero while the device
				// is reserved; Release resets it to 0.
				handle.Value = DateTime.Now.Ticks;
				retVal = ErrorCode.OK;
			}
			else if (state.Value == VehicleAccessState.UNKNOWN)
			{
				// A device in UNKNOWN state is reported as not found rather than as busy.
				retVal = VehicleAccessErrorCode.DeviceNotFound;
			}
			else if (state.Value == VehicleAccessState.RESERVED)
			{
				retVal = VehicleAccessErrorCode.AlreadyReserved;
			}

			LocalLogger.Leave (retVal, new object[] { owner, ipAddress }, "Allocate");
			return retVal;
		}

		//---------------------
		public ErrorCode Release ()
		{
			LocalLogger.Progress (LogLevel.Debug, "Release von Id " + id);
			ErrorCode retVal = ErrorCode.OK;
			VehicleAccessSessionInfoDO sessionObj;

			// clear identification
			sessionObj = new VehicleAccessSessionInfoDO ();
			// The owner is cleared while the session's Id and Name are carried over into a new
			// object, so a session reference obtained earlier through Session still shows the
			// previous owner.
			sessionObj.Owner = String.Empty;
			// Before any session exists the new session carries only the empty owner.
			if (session.Value != null)
			{
				sessionObj.Id = session.Value.Id;
				sessionObj.Name = session.Value.Name;
			}
			session.Value = sessionObj;

			// The state becomes ONLINE whatever it was before and the result is OK, so Release on
			// an UNKNOWN or already ONLINE device also makes it reservable.
			state.Value = VehicleAccessState.ONLINE;
			handle.Value = 0;

			LocalLogger.Leave (retVal, new object[] { }, "Release");
			return retVal;
		}

		//---------------------
		public ErrorCode Refresh ()
		{
			LocalLogger.Enter (new object[] { }, "Refresh");
			ErrorCode retVal = ErrorCode.OK;

			LocalLogger.Leave (retVal, new object[] { }, "Refresh");
			return retVal;
		}

		//---------------------
		public override ErrorCode Query<T> (out T result, string property, params object[] args)
		{
			LocalLogger.Enter (new object[] { null, property, args }, "Query");
			result = default (T);
			// The base class query assigns result and decides the error code; this override only
			// adds logging around it.
			ErrorCode retVal = base.Query<T> (out result, property, args);
			LocalLogger.Leave (retVal, new object[] { null, property, args }, "Query");
			return retVal;
		}

		#endregion // IVehicleAccess implementation

		#endregion // Public methods

		#region IVehicleAccess implementation

		//---------------------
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

		//---------------------
		public Int64 Handle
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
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

		//---------------------
		public VehicleAccessState State
		{
			get
			{
				return this.state.Value;
			}
			// Writing State directly skips Allocate's lock and checks; VehicleAccessInit uses this
			// setter to put the device ONLINE.
			set
			{
				this.state.Value = value;
			}
		}

		//---------------------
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

		//---------------------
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

		//---------------------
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


		#endregion // IVehicleAccess implementation
	}
}
