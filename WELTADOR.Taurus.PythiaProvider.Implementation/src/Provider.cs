/*
 * Plugs the Pythia directory service into the provider framework. During startup,
 * RegisterCacheFunctions registers every method of IWrappedTDSServer with the cache, all of them
 * backed by one shared WrappedTDSServer instance. Initialize then builds the
 * DirectoryServiceImplementation that GetDirectoryService hands out. CustomErrorCodeHandler turns
 * the exceptions thrown by the wrapper back into ErrorCode values for the cache.
 */
using System;
using System.Reflection;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.DirectoryServiceProvider.Interface;

namespace WELTADOR.Taurus.PythiaProvider.Implementation
{
	public class Provider : AbstractBaseProvider,
		IDirectoryServiceProvider
	{
		private const string NAME = "PythiaProvider";
		private const int WEIGHT = 1;

		private DirectoryServiceImplementation localDirectoryServiceImpl;

		/// <summary>
		/// Turns the message of an InvalidOperationException back into an ErrorCode when that
		/// message parses as an integer. For example, a message "5" becomes (ErrorCode)5. Any other
		/// exception type, or any text that does not parse, yields Invalid.
		/// </summary>
		private ErrorCode CustomErrorCodeHandler(Exception ex)
		{
#region Log
			const String SOURCE = @"WsmProvider\Provider.cs";
			LocalLogger.Catch(ex, SOURCE, new Object[] { ex },
				"GetCustomErrorCode", "Provider");
#endregion Log
			var errorCode = ErrorCode.Invalid;
			if (ex is System.InvalidOperationException)
			{
				var error = ex.Message;
				var result = 0;
				if (Int32.TryParse(error, out result))
				{
					errorCode = (ErrorCode)result;
				}
			}
#region Log
			LocalLogger.Leave(errorCode, SOURCE, new Object[] { ex },
				"GetCustomErrorCode", "Provider");
#endregion Log
			return errorCode;
		}

		protected override ErrorCode RegisterCacheFunctions()
		{
#region Log
			const String SOURCE = @"PythiaProvider\Provider.cs";
			LocalLogger.Enter(SOURCE, new Object[] { }, "RegisterCacheFunctions",
				"Provider");
#endregion Log
			var result = ErrorCode.OK;
			// This one instance connects to the server in its constructor, so a failed connection
			// throws out of this method, because no try block surrounds it.
			var instance = new WrappedTDSServer();

			// Uses reflection so that any method added to IWrappedTDSServer is registered
			// automatically under its interface name and method name.
			foreach (var m in typeof(IWrappedTDSServer).GetMethods())
			{
				// CacheConfig initialisieren
				var cacheConfig = (CacheConfigDO)CacheConfigDO.DEFAULT.Clone();
				cacheConfig.ReturnType = m.ReturnType;
				cacheConfig.GetCustomErrorCode = CustomErrorCodeHandler;
				cacheConfig.Cache = false;
				cacheConfig.Timeout = 30;
				cacheConfig.Async = false;

				// Only lookups are cached, while register and deregister calls always reach the
				// server.
				if (m.Name == "FindService")
				{
					cacheConfig.Cache = true;
				}

				// Cachemodus für Funktion aktivieren
				result = RegisterForCaching(cacheConfig, m.Name, instance,
					m.DeclaringType.Name, m.Name);
				// Stops at the first failed registration and returns its code, so methods after it
				// are left unregistered.
				if (result != ErrorCode.OK)
				{
					break;
				}
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[] { }, "RegisterCacheFunctions",
				"Provider");
#endregion Log
			return result;
		}

		public Provider()
		{
		}

		public override ErrorCode Initialize()
		{
			var result = base.Initialize();
			// Runs even when base.Initialize fails, and the base result is returned unchanged.
			localDirectoryServiceImpl = new DirectoryServiceImplementation(this, dpCacheInstance);
			return result;
		}

		public ErrorCode GetDirectoryService(out IDirectoryService dirService)
		{
#region Log
			const String SOURCE = @"PythiaProvider\Provider.cs";
			LocalLogger.Enter(SOURCE, new Object[1], "GetDirectoryService", "Provider");
#endregion Log
			var result = ErrorCode.Invalid;
			dirService = null;

			try
			{
				// Before Initialize has run, this field is null, so the method then returns OK
				// with a null dirService.
				dirService = localDirectoryServiceImpl;

				result = ErrorCode.OK;
			}
			catch (System.Exception e)
			{
#region Log
				LocalLogger.Catch(e, SOURCE, new Object[1], "GetDirectoryService",
					"Provider");
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception",
					SOURCE, new Object[1], "GetDirectoryService", "Provider");
#endregion Log
				result = ErrorCode.Invalid;
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[1], "GetDirectoryService",
				"Provider");
#endregion Log
			return result;
		}

		public override string Name
		{
			get
			{
				return NAME;
			}
		}

		public override int Weight
		{
			get
			{
				return WEIGHT;
			}
		}
	}
}
