using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.Pythia.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;

// Version
[assembly: System.Reflection.AssemblyVersion("1.1.0.0")]

namespace WELTADOR.Taurus.VciProvider.Implementation {

	/// <summary>
	/// This class is hosted by a MarshalByRefObject class. The remote instance of the next higher provider
	/// cannot be used as outermost object, because it could get garbage collected. The tracking would not be
	/// recognized, because the remote instance simply does not know that the outermost instance is still direcly
	/// using the next instance. Furthermore, this class adds custom functionality to the accessible properties
	/// of the remote object.
	/// </summary>
	public class IVehicleAccessImplementation : MarshalByRefObject, IVehicleAccess {

		/// <summary>
		/// Remote instance's available functionality. 
		/// </summary>
		private readonly IVehicleAccess remoteProxy;

		/// <summary>
		/// Remote instance's available functionality using web service direct accessible properties.
		/// </summary>
		private readonly IVehicleAccessWebServiceCapable remoteWebService;

		/// <summary>
		/// Stores the remote instance.
		/// </summary>
		/// <param name="remoteProxy">Remote instance</param>
		public IVehicleAccessImplementation(IVehicleAccess remoteProxy) {
			// The other members call remoteProxy without a null check, so they expect a non-null
			// instance. GetVehicleList only wraps proxies that are not null.
			this.remoteProxy = remoteProxy;
			// The cast yields null when the remote object does not also implement
			// IVehicleAccessWebServiceCapable. Channels, Connection and Session then read only
			// from remoteProxy.
			this.remoteWebService = remoteProxy as IVehicleAccessWebServiceCapable;
		}

		/// <summary>
		/// Sets lifetime always to infinity.
		/// </summary>
		/// <returns>null</returns>
		public override object InitializeLifetimeService() {
			// !!! Attention: Infinit lifetime, so that means remote object will stay as long as server on !!!
			return null;
		}

		/// <summary>
		/// Provides remote instance's battery voltage.
		/// </summary>
		public int BatteryVoltage
		{
			get { return remoteProxy.BatteryVoltage; }
		}

		/// <summary>
		/// Provides remote instance's array of channel intrafaces. Enables the versatile access to multiple channels
		/// of one session, e.g. real and virtual channels.
		/// </summary>
		public IVehicleAccessChannelInfo[] Channels
		{
			get
			{
				IVehicleAccessChannelInfo[] result = null;
				// Data objects from the web service interface take priority. The plain proxy
				// property is asked only when they are unavailable or null.
				if (result == null && remoteWebService != null) {
					result = remoteWebService.ChannelDataObjects;
				}
				if (result == null && remoteProxy != null) {
					result = remoteProxy.Channels;
				}
				// Channels never returns null, so callers can enumerate it without a check.
				// Connection and Session have no such fallback and may return null.
				if (result == null) {
					result = new IVehicleAccessChannelInfo[0];
				}
				return result;
			}
		}

		/// <summary>
		/// Provides remote instance's connection object.
		/// </summary>
		public IVehicleAccessConnectionInfo Connection
		{
			get
			{
				IVehicleAccessConnectionInfo result = null;
				if (result == null && remoteWebService != null) {
					result = remoteWebService.ConnectionDataObject;
				}
				if (result == null && remoteProxy != null) {
					result = remoteProxy.Connection;
				}
				return result;
			}
		}

		/// <summary>
		/// Provides remote instance's session object.
		/// </summary>
		public IVehicleAccessSessionInfo Session
		{
			get
			{
				IVehicleAccessSessionInfo result = null;
				if (result == null && remoteWebService != null) {
					result = remoteWebService.SessionDataObject;
				}
				if (result == null && remoteProxy != null) {
					result = remoteProxy.Session;
				}
				return result;
			}
		}

		/// <summary>
		/// Provides remote instance's device firmware version, e.g. of PassThru device.
		/// </summary>
		public string Firmware
		{
			get { return remoteProxy.Firmware; }
		}

		/// <summary>
		/// Provides remote instance's unique handle.
		/// </summary>
		public long Handle
		{
			get { return remoteProxy.Handle; }
		}

		/// <summary>
		/// Provides remote instance's unique identifier.
		/// </summary>
		public string Id
		{
			get { return remoteProxy.Id; }
		}

		/// <summary>
		/// Provides remote instance's ignition voltage.
		/// </summary>
		public int IgnitionVoltage
		{
			get { return remoteProxy.IgnitionVoltage; }
		}

		/// <summary>
		/// Provides remote instance's device name, e.g. of PassThru device.
		/// </summary>
		public string Name
		{
			get { return remoteProxy.Name; }
		}

		/// <summary>
		/// Provides remote instance's device serial identifier, e.g. of PassThru device.
		/// </summary>
		public string Serial
		{
			get { return remoteProxy.Serial; }
		}

		/// <summary>
		/// Provides remote instance's enumeration value for the access state.
		/// </summary>
		public VehicleAccessState State
		{
			get { return remoteProxy.State; }
		}

		/// <summary>
		/// Provides remote instance's device type, e.g. of PassThru device.
		/// </summary>
		public string Type
		{
			get { return remoteProxy.Type; }
		}

		/// <summary>
		/// Provides remote instance's vehicle identification number.
		/// </summary>
		public string Vin
		{
			get { return remoteProxy.Vin; }
		}

		/// <summary>
		/// Provides remote instance's visally identifier. For example, this alias is optained by pairing remote
		/// DoIP gateway instances and provides the synchronized visual number on the physically connected device.
		/// It makes the communcation with the user more clear and comfortable.
		/// </summary>
		public string VisualId
		{
			get { return remoteProxy.VisualId; }
		}

		/// <summary>
		/// Performs allocation of the gateway instance using input parameters.
		/// Sets state, access and lock level of corresponding target objects and timestamps access information.
		/// </summary>
		/// <param name="owner">Owner name</param>
		/// <param name="ipAddress">Owner ip address</param>
		/// <returns>ErrorCode result</returns>
		public ErrorCode Allocate(string owner, string ipAddress) {
			// The remote error code is passed on unchanged. State, lock level and owner
			// bookkeeping happen on the remote side.
			return remoteProxy.Allocate(owner, ipAddress);
		}

		/// <summary>
		/// Processes generic query action on remote instance.
		/// </summary>
		/// <typeparam name="T">Type of property</typeparam>
		/// <param name="result">Result by reference</param>
		/// <param name="property">Property name</param>
		/// <param name="args">Arguments</param>
		/// <returns>ErrorCode result</returns>
		public ErrorCode Query<T>(out T result, string property, params object[] args) {
			// The out value is whatever the remote call assigns. Callers should rely on it only
			// when the returned code is OK.
			return remoteProxy.Query<T>(out result, property, args);
		}

		/// <summary>
		/// Dispatch refresh to remote instance.
		/// </summary>
		/// <returns>ErrorCode result</returns>
		public ErrorCode Refresh() {
			return remoteProxy.Refresh();
		}

		/// <summary>
		/// Performs release of the gateway instance and sets corresponding target object's level to ReadOnly.
		/// </summary>
		/// <returns>ErrorCode result of Task</returns>
		public ErrorCode Release() {
			// Release is forwarded as is. The remote side decides what happens when nothing was
			// allocated.
			return remoteProxy.Release();
		}

	} // IVehicleAccessImplementation class

	/// <summary>
	/// Class for accessing all respectively requested vehicles and implementing provider.
	/// Used to instantiate and test requested vehicles on endpoint with specific configuration.
	/// </summary>
	public class Provider : AbstractBaseProvider, IVehicleAccessProvider, IDataProcurementProvider {

		/// <summary>
		/// The name.
		/// </summary>
		private const string NAME = "VciAccessProvider";

		/// <summary>
		/// The weight.
		/// </summary>
		private const int WEIGHT = 100;

		/// <summary>
		/// The tds client
		/// </summary>
		private ITDSClient tdsClient;

		/// <summary>
		/// Initializes a new instance of the <see cref="Provider"/> class.
		/// </summary>
		public Provider() { }

		/// <summary>
		/// Initialize tds client and bubble up to parent.
		/// </summary>
		/// <returns>Codes to state invalid execution results.</returns>
		public override ErrorCode Initialize() {
			ErrorCode errorCode = base.Initialize();
			// The base error code is returned whatever the factory produces. A null client here is
			// created again, or rejected, on the first GetVehicleList call.
			this.tdsClient = TDSClientFactory.CreateTDSClient(new Version("1.0.0.0"));
			return errorCode;
		}

		/// <summary>
		/// Collect and return vehicle access object instances within list.
		/// </summary>
		/// <param name="list">Result value</param>
		/// <returns>Codes to state invalid execution results.</returns>
		/// <exception cref="InvalidOperationException">Kann Client des Verzeichnisdiensts nicht ermitteln</exception>
		public ErrorCode GetVehicleList(out IList<IVehicleAccess> list) {

			// This will not occur if provider is fully declared within configuration file
			if (null == this.tdsClient) {
				// This covers a provider whose Initialize was not called. If the factory still
				// returns null, listing cannot proceed and throws instead of returning an error
				// code.
				this.tdsClient = TDSClientFactory.CreateTDSClient(new Version("1.0.0.0"));
				if (null == this.tdsClient) {
					throw new InvalidOperationException("Kann Client des Verzeichnisdiensts nicht ermitteln");
				}
			}

			// Retrieve supported services
			IList<ITDSInformation> informations = null;
			IVehicleAccess remoteproxy = null;

			if (ErrorCode.OK == this.tdsClient.FindService("VirgoAccess", out informations)) {
				list = new List<IVehicleAccess>();

				// Retrieve remote devices' information
				foreach (ITDSInformation o in informations) {
					// A device whose connection fails or yields a null proxy is skipped without
					// error, so one unreachable device does not stop the rest from being listed.
					if (CommunicationServices.ConnectToService<IVehicleAccess>(o.Uri,
						CommunicationServices.Transport.Tcp,
						CommunicationServices.Formatter.Net,
						null,
						TimeSpan.Zero,
						out remoteproxy) == ErrorCode.OK && null != remoteproxy) {
						VehicleAccessState state = remoteproxy.State;
						// Each proxy is wrapped in a local object with infinite lifetime, so the
						// reference held by the caller keeps the remote connection in use.
						list.Add(new IVehicleAccessImplementation(remoteproxy));
					}
				}
				// OK is returned even when the directory lists no services or none of them
				// connect, leaving an empty list rather than null.
				return ErrorCode.OK;
			}
			// No device to adopt, failure
			// Provider informs the underlying layer, that is not able to manage any device.
			// Underlying layer provider MAY request vehicle access in different way.
			list = null;
			// The list is null only on this path, so callers must check the error code before
			// using it.
			return ErrorCode.Invalid;
		}

		/// <summary>
		/// Checks receive ability of the provider.
		/// </summary>
		/// <returns>Result flag</returns>
		public bool IsAlive() {
			// Because of "pseudo-inheritance", we always need to terminate the given "provider chain"
			return true;
		}

		/// <summary>
		/// Overridden provider name of this object.
		/// </summary>
		public override string Name
		{
			get { return NAME; }
		}

		/// <summary>
		/// Overriden provider weight of this object.
		/// Weights should be defined between 1 and 100. The higher the number, the higher the priority.
		/// </summary>
		public override int Weight
		{
			// 100 is the top of the documented 1 to 100 range, giving this provider the highest
			// priority.
			get { return WEIGHT; }
		}

	} // Provider class

} // WELTADOR.Taurus.VciProvider.Implementation namespace
