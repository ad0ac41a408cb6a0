/*
 * Adapts the directory-service contract to the Pythia TDS server by translating data objects in
 * both directions and routing every call through the data-procurement cache inherited from the
 * base class. Each public method builds a request, calls dpCacheInstance.Execute with the
 * interface name "IWrappedTDSServer" and a method name, and then maps the outcome to an ErrorCode.
 * Find converts the returned TDS records into directory-service records, while Register and
 * Deregister convert one record the other way. Any exception is logged and reported as
 * ErrorCode.Invalid, so no exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.Pythia.Interface;

namespace WELTADOR.Taurus.PythiaProvider.Implementation
{
	/// <summary>
	/// The interface and method strings passed to dpCacheInstance.Execute must match the names
	/// under which the provider registered the IWrappedTDSServer methods, or the call cannot be
	/// routed.
	/// </summary>
	public class DirectoryServiceImplementation :
		AbstractBaseRemoteDataAccess<IDirectoryService>, IDirectoryService
	{
		public DirectoryServiceImplementation(IDataProcurementProvider prov, IDataProcurementCache cache)
			:
			base(prov, cache)
		{
		}

		/// <summary>
		/// Looks up all services registered under serviceName and copies each match into a new
		/// DirectoryServiceInformationDO, keeping the order in which the server returned them.
		/// </summary>
		public ErrorCode Find(string serviceName, out IList<IDirectoryServiceInformation> serviceInfos)
		{
#region Log
			const String SOURCE = @"PythiaProvider\DirectoryServiceImplementation.cs";
			LocalLogger.Enter(SOURCE, new[] { serviceName }, "Find",
				"DirectoryServiceImplementation");
#endregion Log
			var result = ErrorCode.Invalid;
			// Created before the try block, so callers always receive a non-null list, and it
			// stays empty when the lookup fails or throws.
			serviceInfos = new List<IDirectoryServiceInformation>(); // Ergebnisse

			try
			{
				TDSInformationDO[] pythiaServices = null; // von Pythia

				// Find service with pythia
				result = dpCacheInstance.Execute(out pythiaServices,
					"IWrappedTDSServer", "FindService",
					serviceName);

				// Any code other than OK skips the transformation and is returned as is, together
				// with the empty list.
				if (result == ErrorCode.OK)
				{
					// Transformation
					foreach (var pythiaService in pythiaServices)
					{
						var directoryService = new DirectoryServiceInformationDO();

						// When the source has no attributes, the Attributes property of the new
						// object is left unassigned rather than set to an empty collection.
						if (pythiaService.Attributes != null)
						{
							directoryService.Attributes = new DirectoryServiceAttributesDO();

							foreach (var attribute in pythiaService.Attributes)
							{
								directoryService.Attributes.Add(attribute);
							}
						}

						directoryService.Format = pythiaService.Format;
						// The location is swapped rather than copied by value: a Pythia Bob
						// becomes Alice, and every other Pythia value becomes Bob; Register and
						// Deregister apply the inverse mapping.
						directoryService.Location = pythiaService.Location == Pythia.Interface.Location.Bob ?
							DirectoryServiceLocation.Alice : DirectoryServiceLocation.Bob;
						directoryService.Performance = pythiaService.Performance;
						directoryService.Protocol = pythiaService.Protocol;
						directoryService.ServiceName = pythiaService.ServiceName;
						directoryService.Uri = pythiaService.Uri;

						serviceInfos.Add(directoryService);
					}
				}
			}
			catch (System.Exception e)
			{
#region Log
				LocalLogger.Catch(e, SOURCE, new[] { serviceName },
					"Find", "DirectoryServiceImplementation");
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception",
					SOURCE, new[] { serviceName }, "Find", "DirectoryServiceImplementation");
#endregion Log
				result = ErrorCode.Invalid;
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new[] { serviceName },
				"Find", "DirectoryServiceImplementation");
#endregion Log
			return result;
		}

		/// <summary>
		/// Converts serviceInfo into a TDSInformationDO and asks the server to store it. A null
		/// serviceInfo throws on the first property access, and the catch block reports that as
		/// Invalid.
		/// </summary>
		public ErrorCode Register(IDirectoryServiceInformation serviceInfo)
		{
#region Log
			const String SOURCE = @"PythiaProvider\DirectoryServiceImplementation.cs";
			LocalLogger.Enter(SOURCE, new Object[] { serviceInfo }, "Register",
				"DirectoryServiceImplementation");
#endregion Log
			var result = ErrorCode.Invalid;

			try
			{
				ITDSInformation pythiaServiceInfo = new TDSInformationDO();
				if ( serviceInfo.Attributes != null )
				{
					// Copies the attributes into a new dictionary, so later changes to the
					// caller's collection do not alter the request.
					pythiaServiceInfo.Attributes = new SerializableDictionary<string, string>(serviceInfo.Attributes);
				}
				pythiaServiceInfo.Format = serviceInfo.Format;
				// Example: a DirectoryServiceLocation.Alice is sent as Pythia Bob, and any other
				// value is sent as Pythia Alice, which mirrors the mapping in Find.
				pythiaServiceInfo.Location = serviceInfo.Location == DirectoryServiceLocation.Alice ?
					Pythia.Interface.Location.Bob : Pythia.Interface.Location.Alice;
				pythiaServiceInfo.Performance = serviceInfo.Performance;
				pythiaServiceInfo.Protocol = serviceInfo.Protocol;
				pythiaServiceInfo.ServiceName = serviceInfo.ServiceName;
				pythiaServiceInfo.Uri = serviceInfo.Uri;

				var isRegistrated = false;
				result = dpCacheInstance.Execute(out isRegistrated,
					"IWrappedTDSServer", "RegisterService",
					pythiaServiceInfo);
				// An OK transport result still depends on the server's boolean, and false is
				// turned into Invalid. When the call fails, its error code is kept instead.
				if (result == ErrorCode.OK)
				{
					result = isRegistrated ? ErrorCode.OK : ErrorCode.Invalid;
				}
			}
			catch (System.Exception e)
			{
#region Log
				LocalLogger.Catch(e, SOURCE, new Object[] { serviceInfo }, "Register",
					"DirectoryServiceImplementation");
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception",
					SOURCE, new Object[] { serviceInfo }, "Register",
					"DirectoryServiceImplementation");
#endregion Log
				result = ErrorCode.Invalid;
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[] { serviceInfo }, "Register",
				"DirectoryServiceImplementation");
#endregion Log
			return result;
		}

		/// <summary>
		/// Performs the same conversion as Register, because the server identifies the entry to
		/// remove from a complete TDSInformationDO, and then uses the same OK/false-to-Invalid
		/// rule.
		/// </summary>
		public ErrorCode Deregister(IDirectoryServiceInformation serviceInfo)
		{
#region Log
			const String SOURCE = @"PythiaProvider\DirectoryServiceImplementation.cs";
			LocalLogger.Enter(SOURCE, new Object[] { serviceInfo }, "Deregister",
				"DirectoryServiceImplementation");
#endregion Log
			var result = ErrorCode.Invalid;

			try
			{

				ITDSInformation pythiaServiceInfo = new TDSInformationDO();
				if ( serviceInfo.Attributes != null )
				{
					pythiaServiceInfo.Attributes = new SerializableDictionary<string, string>(serviceInfo.Attributes);
				}
				pythiaServiceInfo.Format = serviceInfo.Format;
				pythiaServiceInfo.Location = serviceInfo.Location == DirectoryServiceLocation.Alice ?
					Pythia.Interface.Location.Bob : Pythia.Interface.Location.Alice;
				pythiaServiceInfo.Performance = serviceInfo.Performance;
				pythiaServiceInfo.Protocol = serviceInfo.Protocol;
				pythiaServiceInfo.ServiceName = serviceInfo.ServiceName;
				pythiaServiceInfo.Uri = serviceInfo.Uri;

				var isDeregistrated = false;
				result = dpCacheInstance.Execute(out isDeregistrated,
					"IWrappedTDSServer", "DeregisterService",
					pythiaServiceInfo);
				if (result == ErrorCode.OK)
				{
					result = isDeregistrated ? ErrorCode.OK : ErrorCode.Invalid;
				}
			}
			catch (System.Exception e)
			{
#region Log
				LocalLogger.Catch(e, SOURCE, new Object[] { serviceInfo },
					"Deregister", "DirectoryServiceImplementation");
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception",
					SOURCE, new Object[] { serviceInfo }, "Deregister",
					"DirectoryServiceImplementation");
#endregion Log
				result = ErrorCode.Invalid;
			}
#region Log
			LocalLogger.Leave(result, SOURCE, new Object[] { serviceInfo }, "Deregister",
				"DirectoryServiceImplementation");
#endregion Log
			return result;
		}

		/// <summary>
		/// A fixed identifier for this directory service, independent of the provider's own Name.
		/// </summary>
		public string Name
		{
			get
			{
				return "TaurusDirectoryService";
			}
		}
	}
}
