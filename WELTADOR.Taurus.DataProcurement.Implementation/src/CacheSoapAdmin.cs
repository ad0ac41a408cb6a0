/*
 * Exposes cache and slowdown administration over a SOAP remoting channel. The one instance from
 * GetInstance opens a server channel and publishes itself as "DataProcurementCacheAdmin". Each
 * remote call is passed on to the shared CacheStorage, CacheSlowdown or CacheSupport instance, and
 * ErrorCode results become bools, defaults or nulls so no error code or exception reaches the
 * client. Dispose closes the channel, and InitializeLifetimeService returning null keeps the
 * published object alive.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Core;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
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
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessManagement.Interface;
using WELTADOR.Taurus.VehicleAccessProvider.Interface;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
	using System;
	using System.Collections.Generic;
	
	public class CacheSoapAdmin : MarshalByRefObject, IDisposable, IDataProcurementCacheSoapAdmin
	{
		// Channel
		private IChannel soapChannel;
		
		
		// whole cache storage
		private readonly CacheStorage storage;
		
		// whole slowdown profile
		private readonly CacheSlowdown slowdown;
		
		// support proxy
		private readonly CacheSupport support;
		
		// ctor
		private CacheSoapAdmin()
		{
			// CacheSlowdown.GetInstance returns the one process-wide instance, so slowdown changes
			// made here act on the same phase that DoCacheSlowdown reads.
			storage = CacheStorage.GetInstance();
			slowdown = CacheSlowdown.GetInstance();
			support = CacheSupport.GetInstance();
			
			// low level soap channel creation
			CommunicationServices.ProvideChannel(CommunicationServices.Transport.Soap, CommunicationServices.Formatter.Soap, CommunicationServices.Direction.Server, "11201", TimeSpan.Zero, out soapChannel);
	        // mark this instance for remoting
	        ObjRef objRef = null;
	        // Publishing happens in the constructor, so the service is reachable as soon as
	        // GetInstance first runs.
	        CommunicationServices.PublishService(this, "DataProcurementCacheAdmin", typeof(IDataProcurementCacheSoapAdmin), out objRef);
		}
		
		// singleton pattern
		private static ThreadSafeType<CacheSoapAdmin> singleton = new ThreadSafeType<CacheSoapAdmin>();

		/// <summary>
		/// Reads the stored element's "Element" property by reflection, serializes that payload
		/// with storage.SerializeObject and wraps it in RawXmlData to send it as XML. An unknown
		/// key or any exception yields null.
		/// </summary>
		public object GetCacheElement(string key)
		{
			LocalLogger.Enter(key);
			object ret = null;
			try
			{
				AbstractBaseCacheElement element = null;
				if (storage.TryGetValue(key, out element))
				{
					PropertyInfo pi = element.GetType().GetProperty("Element");
					object val = pi.GetValue(element, null);
					string res = storage.SerializeObject(val, false);
					ret = new RawXmlData(res);
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex,key);
				LocalLogger.Log(LogLevel.Error,"Fehler durch Exception",key);
			}
			LocalLogger.Leave(ret, key);
			return ret;
		}

		/// <summary>
		/// A key without a delay in the active phase returns 0, the same as an explicit 0.
		/// </summary>
		public int GetCacheSlowdown(string key)
		{
			LocalLogger.Enter(key);
			int slow;
			if (slowdown.GetCacheSlowdown(key, out slow) != ErrorCode.OK)
			{
				slow = 0;
			}
			LocalLogger.Leave(slow, key);
			return slow;
		}

		/// <summary>
		/// Returns null if listing fails. The cast holds because GetRegisteredKeys always hands out
		/// a List&lt;string&gt;.
		/// </summary>
		public string[] GetCacheSlowdownKeys()
		{
			LocalLogger.Enter();
			IList<string> list = null;
			string[] ret = null;
			if (slowdown.GetRegisteredKeys(out list) == ErrorCode.OK)
			{
				// ToArray gives the remote caller a plain string array.
				ret = (list as List<string>).ToArray();
			}
			LocalLogger.Leave(ret);
			return ret;
		}

		public string GetCurrentCacheSlowdownPhase()
		{
			LocalLogger.Enter();
			string profile;
			if (slowdown.GetCurrentPhase(out profile) != ErrorCode.OK)
			{
				profile = null;
			}
			LocalLogger.Leave(profile);
			return profile;
		}

		/// <summary>
		/// The array is sized from storage.Count before the loop. Each entry holds the key, the
		/// last change as a long time-of-day string, and the method name that support looks up from
		/// the key and the element's full type name.
		/// </summary>
		public CacheSoapInfo[] ListCacheElements()
		{
			LocalLogger.Enter();
			CacheSoapInfo[] soapList = new CacheSoapInfo[storage.Count];
			int soapI = 0;
			foreach (KeyValuePair<string, AbstractBaseCacheElement> pair in storage)
			{
				PropertyInfo pi = pair.Value.GetType().GetProperty("Element");
				CacheSoapInfo soap = new CacheSoapInfo();
				soap.Key = pair.Key;
				soap.LastChange = pair.Value.LastChange.ToLongTimeString();	
				soap.Method = support.TryGetMethodName(pair.Key, pi.PropertyType.FullName);
				soapList[soapI++] = soap; 
			}
			LocalLogger.Leave(soapList);
			return soapList;
		}

		/// <summary>
		/// CacheSlowdown loads only from a path, so the XML text is written to a temporary file,
		/// loaded, and then deleted. Returns false on any failure, schema validation errors
		/// included.
		/// </summary>
		public bool LoadCacheSlowdownProfile(string xmlString)
		{
			LocalLogger.Enter(xmlString);
			bool ret = false;
			try
			{
				string fileName = System.IO.Path.GetTempFileName();
				
				using (TextWriter tw = new StreamWriter(fileName))
				{
					tw.Write(xmlString);
				}
				if (slowdown.LoadCacheSlowdownProfile(fileName) == ErrorCode.OK)
				{
					ret = true;
				}
				File.Delete(fileName);
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex, xmlString);
				LocalLogger.Log(LogLevel.Error, "Fehler durch Exception", xmlString);
			}
			LocalLogger.Leave(ret, xmlString);
			return ret;
		}

		public bool ResetCacheSlowdown()
		{
			LocalLogger.Enter();
			// Clears only the active phase; triggered phases stay in place.
			bool ret = (slowdown.ResetCacheSlowdown() == ErrorCode.OK);
			LocalLogger.Leave(ret);
			return ret;
		}

		public bool SetCacheSlowdown(string key, int ms)
		{
			LocalLogger.Enter(key,ms);
			// The delay lasts only until the active phase next changes.
			bool ret = (slowdown.SetCacheSlowdown(key, ms) == ErrorCode.OK);
			LocalLogger.Leave(ret, key, ms);
			return ret;
		}

		public bool SaveCacheStorage()
		{
			LocalLogger.Enter();
			// Returns true only if SaveCache reports OK.
			bool ret = (storage.SaveCache() == ErrorCode.OK);
			LocalLogger.Leave(ret);
			return ret;
		}

		/// <summary>
		/// The first call creates the instance, which opens the channel and publishes the service.
		/// </summary>
		public static CacheSoapAdmin GetInstance()
		{
			if (singleton.Value == null)
			{
				singleton.Value = new CacheSoapAdmin();
			}
			return singleton.Value;
		}

		#region IDisposable Members

		/// <summary>
		/// Exceptions while closing are only logged, so Dispose never throws.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// low level soap channel close
				if (soapChannel != null)
				{
					CommunicationServices.CloseChannel(soapChannel);
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
			}
		}

		#endregion

		// never timeout
		public override object InitializeLifetimeService()
		{
   			// A null lease tells remoting never to expire the published object.
   			return null;
		}
	}
}
