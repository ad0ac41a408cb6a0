/*
 * Holds the state shared by every `Procurement` partial: the cache singletons, the provider list,
 * the data mapping and the optional emulator. `ApplicationInitialized` fills these in a fixed
 * order, and the cache is saved before base termination or shutdown.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Argo.Application;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementProvider.Interface;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
	public partial class Procurement: PluginBase, ICommunicationBase
	{
		private readonly CacheStorage storage = CacheStorage.GetInstance();
		private readonly CacheSlowdown slowdown = CacheSlowdown.GetInstance();
        private readonly CacheSupport support = CacheSupport.GetInstance();
        private readonly CacheSoapAdmin soapAdmin = CacheSoapAdmin.GetInstance();

        /// <summary>
        /// Sorted ascending by `Weight` during startup; every provider loop in the other partials
        /// relies on this order to decide which provider answers first.
        /// </summary>
        private ThreadSafeList<IDataProcurementProvider> provider = new ThreadSafeList<IDataProcurementProvider>();
		private DataMapping mapping = new DataMapping();
		/// <summary>
		/// Stays null unless an emulator plugin is found at startup; every use is guarded by a null
		/// check.
		/// </summary>
		private IDataProcurementEmulator emulator;

		#region PluginBase

		public override ErrorCode Terminate()
		{
            // The save result is ignored, so only the base class's code is returned.
            storage.SaveCache();
            return base.Terminate();
        }

		public override ErrorCode Shutdown()
		{
			storage.SaveCache();
            return base.Shutdown();

        }

		public override ErrorCode ApplicationInitialized()
		{
			LocalLogger.Enter();
			ErrorCode erg = ErrorCode.Invalid;

			try
            {
                //Meldet alle verfuegbaren Provider
                IList<IDataProcurementProvider> items = new List<IDataProcurementProvider>();
                erg = Dispatcher.QueryPlugins(out items);
                if (erg == ErrorCode.OK)
                {
                    // Providers are initialized in the order returned by the dispatcher; the first
                    // failure stops the loop, and neither that provider nor any later one is
                    // added.
                    foreach (var item in items)
                    {
                        LocalLogger.Progress(LogLevel.DEBUG, string.Format("Provider {0} hinzugefuegt", item.Name));
                        erg = item.Initialize();
                        if (erg != ErrorCode.OK) break;
                        provider.Add(item);
                    }
                    if (erg == ErrorCode.OK)
                    {
                        provider.Sort((IDataProcurementProvider a, IDataProcurementProvider b) => {
                            return a.Weight.CompareTo(b.Weight);
                        });
                        var providerString = new List<String>();
                        foreach (var item in provider)
                        {
                            providerString.Add(item.Name);
                        }
                        // Receives the provider names after sorting, so the mapping sees them in
                        // weight order.
                        erg = mapping.Load(providerString);

                        if (erg == ErrorCode.OK)
                        {
                            erg = storage.LoadCache();
                            if (erg == ErrorCode.OK)
                            {
                                // Initial caching runs over `items`, in dispatcher order, not over
                                // the sorted `provider` list.
                                foreach (IDataProcurementProvider item in items)
                                {
                                    erg = item.ExecuteInitialCaching();
                                    if (erg != ErrorCode.OK) break;
                                }

                                if (erg == ErrorCode.OK)
                                {
                                    // Even when every provider reports success, missing required
                                    // cache data leads to a FATAL log and asks the dispatcher to
                                    // terminate instead of finishing base initialization.
                                    if (storage.CheckInitialCaching() == ErrorCode.OK)
                                    {
                                        LocalLogger.Log(LogLevel.INFO, "DataProcurement erfolgreich initialisiert");
                                        erg = base.ApplicationInitialized();
                                    }
                                    else
                                    {
                                        LocalLogger.Log(LogLevel.FATAL, "Notwendige Zwischenspeicherdaten nicht geladen");
                                        erg = this.Dispatcher.Terminate();
                                    }
                                        
                                }
                            }
                        }
                    }
                }

                //Emulator
                IList<IDataProcurementEmulator> emulator = null;
                // The emulator lookup runs even when the steps above failed, and only the first
                // emulator found is used.
                ErrorCode res = Dispatcher.QueryPlugins(out emulator);
                if (ErrorCode.OK == res && null != emulator && emulator.Count > 0)
                {
                    this.emulator = emulator[0];
                }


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
        #endregion

        #region InterchangeSupport

        /// <summary>
        /// is alive required for Ipc-connections to other processes: TCP, NamedPipe
        /// </summary>
        public bool IsAlive()
        {
            return true;
        }

        #endregion

    }
}
