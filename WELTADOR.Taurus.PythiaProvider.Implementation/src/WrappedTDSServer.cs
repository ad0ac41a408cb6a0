/*
 * Wraps the remote TDS server behind a plain interface that turns error codes into thrown
 * exceptions, so that the cache layer can pass them to the provider's error handler. The
 * constructor opens the remoting connection once, and every later call reuses the proxy it
 * produced. Each method returns a value only on success and otherwise throws an
 * InvalidOperationException that carries the server's error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.Pythia.Interface;

namespace WELTADOR.Taurus.PythiaProvider.Implementation
{
	// Wrapped Pythia, da Pythia Remote-Objekt ist und Exceptions zum Server laufen
	// kann man vom Client so nicht fangen ...
	public interface IWrappedTDSServer
	{
		bool DeregisterService(TDSInformationDO serviceInfo);
		TDSInformationDO[] FindService(string serviceName);
		bool RegisterService(TDSInformationDO serviceInfo);
	}

	public class WrappedTDSServer : IWrappedTDSServer
	{
		private const int PYTHIAREMOTINGPORT = 11010;

		private readonly ITDSServer localTDSServer;

		public WrappedTDSServer()
		{
			// TCP/Binary Verbindung
			var result = CommunicationServices.ConnectToService(string.Format("tcp://localhost:{0}/TDSServer",
				PYTHIAREMOTINGPORT), CommunicationServices.Transport.Tcp,
				CommunicationServices.Formatter.Binary, null, TimeSpan.Zero,
				out localTDSServer);

			if (result != ErrorCode.OK)
			{
				throw new RemotingException("Fehler beim Verbinden mit Pythia");
			}
		}

		public TDSInformationDO[] FindService(string serviceName)
		{
#region Log
			const String SOURCE = @"PythiaProvider\WrappedTDSServer.cs";
			LocalLogger.Enter(SOURCE, new[] { serviceName }, "FindService", "WrappedTDSServer");
#endregion Log
			TDSInformationDO[] result = null;
			IList<ITDSInformation> foundServices = null;
			var error = localTDSServer.FindService(serviceName, out foundServices); // Fehler wird vom Remoting geworfen
			// An OK result with a null list also throws, so callers never receive a null array
			// from this method.
			if (error == ErrorCode.OK && foundServices != null)
			{
				result = new TDSInformationDO[foundServices.Count];
				for (var i = 0; i < foundServices.Count; i++)
				{
					// Each entry must actually be a TDSInformationDO, or the cast throws
					// InvalidCastException.
					result[i] = (TDSInformationDO)foundServices[i];
				}
			}
			else
			{
				// The provider's handler can map this back to an ErrorCode only if the message
				// text parses as an integer.
				throw new InvalidOperationException(error.ToString());
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new[] { serviceName }, "FindService",
				"WrappedTDSServer");
#endregion Log
			return result;
		}

		public bool RegisterService(TDSInformationDO serviceInfo)
		{
#region Log
			const String SOURCE = @"PythiaProvider\WrappedTDSServer.cs";
			LocalLogger.Enter(SOURCE, new Object[] { serviceInfo }, "RegisterService",
				"WrappedTDSServer");
#endregion Log
			var result = false;
			var error = localTDSServer.RegisterService(serviceInfo); // Fehler wird vom Remoting geworfen
			if (error == ErrorCode.OK)
			{
				result = true;
			}
			else
			{
				// Unlike the other two methods, this message is built from error.value and not
				// from error itself.
				throw new InvalidOperationException(error.value.ToString());
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[] { serviceInfo }, "RegisterService",
				"WrappedTDSServer");
#endregion Log
			return result;
		}

		public bool DeregisterService(TDSInformationDO serviceInfo)
		{
#region Log
			const String SOURCE = @"PythiaProvider\WrappedTDSServer.cs";
			LocalLogger.Enter(SOURCE, new Object[] { serviceInfo }, "DeregisterService",
				"WrappedTDSServer");
#endregion Log
			var result = false;
			var error = localTDSServer.DeregisterService(serviceInfo); // Fehler wird vom Remoting geworfen
			if (error == ErrorCode.OK)
			{
				result = true;
			}
			else
			{
				// The error code leaves as an exception message, so the cache's error handler can
				// translate it back into an ErrorCode.
				throw new InvalidOperationException(error.ToString());
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[] { serviceInfo }, "DeregisterService",
				"WrappedTDSServer");
#endregion Log
			return result;
		}
	}
}
