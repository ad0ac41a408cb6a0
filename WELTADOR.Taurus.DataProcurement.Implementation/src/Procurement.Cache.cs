/*
 * Exposes the shared cache to callers, and controls and tunes it, by delegating to the `storage`,
 * `support` and `slowdown` singletons held in fields of this `Procurement` instance. The cache
 * control and admin methods share one pattern. They log entry, start from `ErrorCode.Invalid` and
 * do their single storage operation. Any exception is logged and turned into `Invalid`. The exit
 * is logged with the final code in `finally`. The SOAP-support and slowdown methods are bare
 * pass-throughs with no try/catch, so exceptions from `support` or `slowdown` reach the caller
 * unchanged.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurementCache.Interface;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
	public partial class Procurement: IDataProcurementCacheControl, IDataProcurementCacheAdmin, IDataProcurementCacheSlowdown
	{
		#region IDataProcurementCacheControl

		/// <summary>
		/// Every call constructs a new `CacheImplementation` that holds a reference back to this
		/// `Procurement`; if construction throws, `cache` stays null and the result is `Invalid`.
		/// </summary>
		public ErrorCode GetCacheInstance(out IDataProcurementCache cache)
		{
            LocalLogger.Enter();
            ErrorCode erg = ErrorCode.Invalid;
            cache = null;

			try
            {
                cache = new CacheImplementation(this);
                erg = ErrorCode.OK;
            }
			catch(Exception ex)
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

		public ErrorCode RegisterForSerialization(String key, SerializationInfoDO info)
        {
            LocalLogger.Enter(key, info);
            ErrorCode erg = ErrorCode.Invalid;

            try
            {
                // The storage's own result code is returned as is; only an exception is mapped to
                // `Invalid` here.
                erg = storage.RegisterSerializationInfo(key, info);
            }
			catch(Exception ex)
            {
                LocalLogger.Catch(ex, key, info);
                LocalLogger.Log(LogLevel.ERROR);
                erg = ErrorCode.Invalid;
            }
            finally
            {
                LocalLogger.Leave(erg);
            }
            return erg;
        }

		#endregion

		#region IDataProcurementCacheAdmin

		/// <summary>
		/// Returns `OK` whether or not the key existed, so deleting an absent key is not an error.
		/// </summary>
		public ErrorCode DeleteCacheElement(String key)
        {
            LocalLogger.Enter(key);
            ErrorCode erg = ErrorCode.Invalid;

            try
            {
                if (storage.ContainsKey(key))
                {
                    storage.Remove(key);
                }
                erg = ErrorCode.OK;
            }
			catch(Exception ex)
            {
                LocalLogger.Catch(ex, key);
                LocalLogger.Log(LogLevel.ERROR);
                erg = ErrorCode.Invalid;
            }
            finally
            {
                LocalLogger.Leave(erg);
            }
            return erg;
        }

		/// <summary>
		/// The result stays `Invalid` both when the key is absent and when `ConvertElement` yields
		/// null, so a caller cannot tell these two cases apart from the code alone.
		/// </summary>
		public ErrorCode GetCacheElement<T>(String key, out CacheElement<T> element)
        {
            LocalLogger.Enter(key);
            ErrorCode erg = ErrorCode.Invalid;
            element = null;

            try
            {
                if (storage.ContainsKey(key))
                {
                    // Conversion to `CacheElement<T>` is left to the storage; the type requested
                    // by the caller is not checked against the stored element first.
                    element = storage.ConvertElement<T>(storage[key]);
                    if (element != null)
                        erg = ErrorCode.OK;
                }
            }
			catch(Exception ex)
            {
                LocalLogger.Catch(ex, key);
                LocalLogger.Log(LogLevel.ERROR, key);
                erg = ErrorCode.Invalid;
            }
            finally
            {
                LocalLogger.Leave(erg, key);
            }
            return erg;
        }

		/// <summary>
		/// Builds one info entry per stored item in the storage's enumeration order; if an
		/// exception occurs midway, the out list keeps the entries added so far while the result is
		/// `Invalid`.
		/// </summary>
		public ErrorCode ListCacheElements(out IList<IDataProcurementCacheInfo> cacheInfos)
        {
            LocalLogger.Enter();
            ErrorCode erg = ErrorCode.Invalid;
            cacheInfos = null;

			try
            {
                cacheInfos = new List<IDataProcurementCacheInfo>();
                foreach (var item in storage)
                {
                    // The reported type comes from the declared type of the stored value's
                    // `Element` property, found by reflection, not from the runtime type of the
                    // value it holds; a value without that property makes `prop` null and ends in
                    // the catch block.
                    var prop = item.Value.GetType().GetProperty("Element");
                    var cacheInfo = new CacheInfoDO()
                    {
                        Key = item.Key,
                        Type = prop.PropertyType.FullName,
                        LastChange = item.Value.LastChange,
                        Method = support.TryGetMethodName(item.Key, prop.PropertyType.FullName)
                    };
                    cacheInfos.Add(cacheInfo);
                }
                erg = ErrorCode.OK;
            }
			catch(Exception ex)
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

		public ErrorCode SetCacheElement<T>(String key, CacheElement<T> element)
        {
            LocalLogger.Enter(key, element);
            ErrorCode erg = ErrorCode.Invalid;

			try
            {
                // Indexer assignment adds a new entry or silently replaces an existing one under
                // the same key.
                storage[key] = element;
                erg = ErrorCode.OK;
            }
			catch(Exception ex)
            {
                LocalLogger.Catch(ex, key, element);
                LocalLogger.Log(LogLevel.ERROR, key, element);
                erg = ErrorCode.Invalid;
            }
            finally
            {
                LocalLogger.Leave(erg, key, element);
            }
            return erg;
        }

		public ErrorCode SaveCacheStorage()
        {
            LocalLogger.Enter();
            ErrorCode erg = ErrorCode.Invalid;

            try
            {
                // Returns the storage's save result; this is the same call that `Terminate` and
                // `Shutdown` make, where the result is ignored.
                erg = storage.SaveCache();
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
        #endregion
        #region Soap support


        public ErrorCode RegisterCachedMethods(string interfaceName, string methodName, string returnType)
        {
            // No logging or exception handling here, unlike the cache methods above.
            return support.AddMethod(interfaceName, methodName, returnType);
        }

        #endregion

        #region IDataProcurementCacheSlowdown

        public ErrorCode DoCacheSlowdown(String key)
        {
            // The slowdown methods below only forward to the `slowdown` singleton, so all state
            // and validation for keys, delays and profiles live there.
            return slowdown.DoCacheSlowdown(key);
        }

        public ErrorCode GetCacheSlowdown(string key, out int ms)
        {
            return slowdown.GetCacheSlowdown(key, out ms);
        }

        public ErrorCode LoadCacheSlowdownProfile(string fileName)
        {
            return slowdown.LoadCacheSlowdownProfile(fileName);
        }

        public ErrorCode ResetCacheSlowdown()
        {
            return slowdown.ResetCacheSlowdown();
        }

        public ErrorCode SetCacheSlowdown(string key, int ms)
        {
            return slowdown.SetCacheSlowdown(key, ms);
        }

        public ErrorCode GetCurrentPhase(out string name)
        {
            return slowdown.GetCurrentPhase(out name);
        }

        /// <summary>
        /// Registriert einen Schlüssel für das Slowdown-Profil (wird benötigt zum Entfernen nicht mehr vorhandener Schlüssel in der Profilliste)
        /// </summary>
        /// <param name="key">Der Schlüssel</param>
        public ErrorCode RegisterKey(string key)
        {
            return slowdown.RegisterKey(key);
        }

        /// <summary>
        /// Returns the list of all registered keys
        /// </summary>
        /// <param name="keys">the list of keys</param>
        public ErrorCode GetRegisteredKeys(out IList<string> keys)
        {
            return slowdown.GetRegisteredKeys(out keys);
        }
        #endregion
    }
}
