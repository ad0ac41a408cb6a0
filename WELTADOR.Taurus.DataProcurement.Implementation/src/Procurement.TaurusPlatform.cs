/*
 * Answers platform queries by asking the registered providers, in the order of the `provider` list
 * (sorted by ascending `Weight` at startup), and using only those that implement the matching
 * provider interface. The list getters gather results from every matching provider. Dealer info
 * and secure connection info stop at the first provider that answers `OK`. System info collects
 * all answers and merges them through `mapping`. Returned objects pass through `GetProxy`, and
 * when an emulator plugin was found at startup it completes preset data on the single-object
 * results. Exceptions become `ErrorCode.Invalid`.
 */
#region Using-Directives

using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataSourceServiceProvider.Interface;
using WELTADOR.Taurus.DataStorage.Interface;
using WELTADOR.Taurus.DataStorageProvider.Interface;
using WELTADOR.Taurus.DealerInfo.Interface;
using WELTADOR.Taurus.DealerInfoProvider.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.DirectoryServiceProvider.Interface;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using WELTADOR.Taurus.SecureConnectionInfoProvider.Interface;
using WELTADOR.Taurus.SystemInfo.Interface;
using WELTADOR.Taurus.SystemInfoProvider.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;
using ISystemInfo = WELTADOR.Taurus.SystemInfo.Interface.ISystemInfo;
using IVehicleAccess = WELTADOR.Taurus.VehicleAccess.Interface.IVehicleAccess;

#endregion

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
	public partial class Procurement : ITaurusPlatform
	{
		#region Private Methods

		/// <summary>
		/// Liefert ggf. den RemoteProxy
		/// </summary>
		/// <typeparam name="T">Datentyp des Proxies</typeparam>
		/// <param name="input">Das Objekt bei lokalem Aufruf</param>
		/// <returns>Das Objekt bei remote Aufruf, ansonsten das durchgereichte lokale Objekt</returns>
		private T GetProxy<T>(T input) where T : class
		{
			// If `input` is a remote data access wrapper for `T`, its `RemoteProxy` is handed out
			// instead; anything else, including null, is returned unchanged.
			LocalLogger.Enter(input);
			T erg = input;
			if (input is AbstractBaseRemoteDataAccess<T>)
			{
				erg = (input as AbstractBaseRemoteDataAccess<T>).RemoteProxy;
			}
			LocalLogger.Leave(erg, input);
			return erg;
		}

		#endregion

		#region ITaurusPlatform


		public ErrorCode GetDataStorageList(out IList<IDataStorage> storageList)
		{
			LocalLogger.Enter();

			// Starts at `OK`, so with no matching provider the result is `OK` with an empty list.
			ErrorCode erg = ErrorCode.OK;

			storageList = new List<IDataStorage>();
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as IDataStorageProvider;
				    if (providerItem != null)
				    {
				        IDataStorage tmp = null;
				        // `erg` is overwritten for each matching provider, so the returned code is
				        // that of the last one asked; an earlier failure is lost while earlier
				        // successes stay in the list.
				        erg = providerItem.GetDataStorage(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            storageList.Add(GetProxy(tmp));
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}


		public ErrorCode GetDealerInfo(out IDealerInfo dealInfo)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			// If no provider implements the interface, the result stays `OK` with `dealInfo` null;
			// if all of them fail, the last failure code is returned.
			dealInfo = null;
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as IDealerInfoProvider;
				    if (providerItem != null)
				    {
				        IDealerInfo tmp = null;
				        erg = providerItem.GetDealerInfo(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            // Here the emulator completes the proxied object, whereas
				            // `GetSecureConnectionInfo` completes the object before proxying.
				            dealInfo = GetProxy(tmp);
                            if (emulator != null)
						        emulator.CompletePresetData(dealInfo, "GetDealerInfo");
				            // The first successful provider in weight order wins; later providers
				            // are not asked.
				            break;
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

		public ErrorCode GetDirectoryServiceList(out IList<IDirectoryService> dsList)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			dsList = new List<IDirectoryService>();
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as IDirectoryServiceProvider;
				    if (providerItem != null)
				    {
				        IDirectoryService tmp = null;
				        erg = providerItem.GetDirectoryService(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            dsList.Add(GetProxy(tmp));
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

		public ErrorCode GetSecureConnectionInfo(out ISecureConnectionInfo scInfo)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			scInfo = null;
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as ISecureConnectionInfoProvider;
				    if (providerItem != null)
				    {
				        ISecureConnectionInfo tmp = null;
				        erg = providerItem.GetSecureConnectionInfo(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            if (emulator != null)
				                emulator.CompletePresetData(tmp, "GetSecureConnectionInfo");
				            scInfo = GetProxy(tmp);
				            break;
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

		public ErrorCode GetSystemInfo(out ISystemInfo sysInfo)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			sysInfo = null;
			try
			{
				// Keyed by provider name; a second provider with the same `Name` makes `Add`
				// throw, which ends in the catch block as `Invalid`.
				var sysInfos = new Dictionary<string, ISystemInfo>();
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as ISystemInfoProvider;
				    if (providerItem != null)
				    {
				        ISystemInfo tmp;
				        erg = providerItem.GetSystemInfo(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            sysInfos.Add(item.Name, tmp);
				        }
				        else
				        {
				            // A failing provider is only logged, but it still leaves its code in
				            // `erg`.
				            LocalLogger.Progress(LogLevel.INFO, string.Format("GetSystemInfo für Provider {0} fehlgeschlagen", item.Name));
				        }
				    }
				}
				// This check sees only the last matching provider's code. With providers A (`OK`)
				// then B (failed), nothing is merged and B's code is returned. With A failed then
				// B `OK`, the merge runs on B's answer alone.
				if (erg == ErrorCode.OK)
				{
					ISystemInfo tmp;
					erg = mapping.Merge(out tmp, sysInfos);
					if (erg == ErrorCode.OK)
					{
						if (emulator != null)
							emulator.CompletePresetData(tmp, "GetSystemInfo");
						sysInfo = GetProxy(tmp);
					}
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

		public ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			vehicleList = new List<IVehicleAccess>();
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as IVehicleAccessProvider;
				    if (providerItem != null)
				    {
				        IList<IVehicleAccess> tmp = null;
				        erg = providerItem.GetVehicleList(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            // Each provider's vehicles are flattened into one list, and each
				            // vehicle is proxied on its own.
				            foreach (var access in tmp)
				            {
				                vehicleList.Add(GetProxy(access));
				            }
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

		#region IDataSourceServicePlatform

		public ErrorCode GetDataSourceServiceList(out IList<IDataSourceService> dsList)
		{
			LocalLogger.Enter();

			ErrorCode erg = ErrorCode.OK;

			dsList = new List<IDataSourceService>();
			try
			{
				foreach (IDataProcurementProvider item in provider)
				{
				    var providerItem = item as IDataSourceServiceProvider;
				    if (providerItem != null)
				    {
				        IDataSourceService tmp = null;
				        erg = providerItem.GetDataSourceService(out tmp);
				        if (erg == ErrorCode.OK)
				        {
				            dsList.Add(GetProxy(tmp));
				        }
				    }
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.ERROR);

				erg = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(erg);
			}
			return erg;
		}

        #endregion // IDataSourceServicePlatform

		public ErrorCode QueryOemInfo<T>(out T result, string query, params object[] args)
		{
			LocalLogger.Enter(query, args);

			ErrorCode errResult = ErrorCode.OK;
			result = default(T);
			try
			{
				// Unlike the other queries, every provider is asked, with no interface filter.
				foreach (var item in provider)
				{
					errResult = item.QueryOemInfo(out result, query, args);
					// Any answer other than `NoQueryAnswer`, including an error, ends the search.
					// If every provider returns `NoQueryAnswer`, that code is returned, and an
					// empty provider list returns `OK` with `default(T)`.
					if (errResult != DataProcurementProviderErrorCode.NoQueryAnswer)
						break;
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex, query, args);
				LocalLogger.Log(LogLevel.ERROR, query, args);

				errResult = ErrorCode.Invalid;
			}
			finally
			{
				LocalLogger.Leave(errResult, query, args);
			}
			return errResult;
		}




		#endregion
	}
}
