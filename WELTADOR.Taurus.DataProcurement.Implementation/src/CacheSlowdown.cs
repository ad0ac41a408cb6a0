/*
 * Injects configurable delays into keyed operations. A caller passes a key to DoCacheSlowdown,
 * which first switches the active phase if that key is the trigger of a loaded phase, then sleeps
 * for the milliseconds the active phase maps to the key. Phases come from an XML profile checked
 * against an embedded schema. A phase without a trigger becomes active when loaded, while
 * triggered phases wait in a dictionary keyed by their trigger. The one shared instance loads an
 * initial profile from the application's cfg folder if that file exists, and admin calls read, set
 * or reset delays in the active phase and track registered keys.
 */
using System;
using System.IO;
using System.Threading;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurement.Support;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    
    
    using System.Collections.Generic;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;
    using WELTADOR.Taurus.DataProcurementCache.Interface;
    
    
    public class CacheSlowdown : IDataProcurementCacheSlowdown
    {
        
		/// <summary>
		/// One phase: maps keys to delays in milliseconds, and carries the name used to detect a
		/// phase change and the trigger key that activates it, which stays null for a phase that
		/// becomes active at load.
		/// </summary>
		public class SlowdownPhase : ThreadSafeDictionary<string, int>
		{
			public string Trigger = null;
			public string Name = "Standard";
		}

        /// <summary>
        /// Holds the shared instance, which GetInstance creates on first use.
        /// </summary>
        private static ThreadSafeType<CacheSlowdown> singleton = new ThreadSafeType<CacheSlowdown>();

        /// <summary>
        /// Active phase read by DoCacheSlowdown, GetCacheSlowdown and GetCurrentPhase and written
        /// by SetCacheSlowdown. Load, reset and triggers replace it as a whole, so a delay set by
        /// hand lasts only until the next switch.
        /// </summary>
        private SlowdownPhase currentPhase = new SlowdownPhase();

        /// <summary>
        /// Guards the compare-and-replace in SwitchToTriggeredPhase.
        /// </summary>
        private object currentPhaseLock = new object();

        /// <summary>
        /// Triggered phases keyed by their trigger string, cleared and refilled by
        /// LoadCacheSlowdownProfile; a second phase with the same trigger makes Add throw and the
        /// load return Invalid.
        /// </summary>
        private ThreadSafeDictionary<string, SlowdownPhase> phaseDict = new ThreadSafeDictionary<string, SlowdownPhase>();

		/// <summary>
		/// Keys collected by RegisterKey and handed out as copies by GetRegisteredKeys.
		/// </summary>
		private ThreadSafeList<string> registeredKeys = new ThreadSafeList<string>();

		/// <summary>
		/// Private, so the only way to get an instance is GetInstance. Without the file the
		/// instance starts with an empty phase named "Standard" and no triggers.
		/// </summary>
		private CacheSlowdown()
		{
			string xmlResource = Path.Combine(Pathfinder.MirroredApplicationPath, "cfg\\InitialCacheSlowdown.xml");
			if (File.Exists(xmlResource))
			{
				LoadCacheSlowdownProfile(xmlResource);
			}
		}

        /// <summary>
        /// Makes the phase registered for this trigger key active. Phases are compared by Name, so
        /// a triggered phase whose name equals the active one's, e.g. two phases both left at the
        /// default "Standard", does not replace it.
        /// </summary>
        private void SwitchToTriggeredPhase(string key)
        {
            SlowdownPhase potentialPhase = null;
            if (this.phaseDict.TryGetValue(key, out potentialPhase))
            {
                lock (this.currentPhaseLock)
                {
                    if ((this.currentPhase.Name != potentialPhase.Name))
                    {
                        this.currentPhase = potentialPhase;
                    }
                }
            }
        }
        
        /// <summary>
        /// Turns any schema validation message into an XmlException, logs it and throws it, so the
        /// load stops inside doc.Load and LoadCacheSlowdownProfile returns Invalid.
        /// </summary>
        private void ValidationCallBack(object sender, ValidationEventArgs e)
        {
            XmlException exception = new XmlException(e.Message);
            LocalLogger.Exception(exception, sender, e);
            throw exception;
        }

        /// <summary>
        /// Blocks the calling thread. Example: if the active phase maps key A to 250, the call
        /// sleeps 250 ms and returns OK. An unmapped key or a delay of zero or less returns OK at
        /// once. Any exception is logged and turned into Invalid instead of being thrown.
        /// </summary>
        public ErrorCode DoCacheSlowdown(string key)
        {
            ErrorCode result = ErrorCode.OK;
            try
            {
                int ms = 0;
                // Runs before the lookup, so a trigger key already gets the delay defined in the
                // phase it has just activated.
                this.SwitchToTriggeredPhase(key);
                if (this.currentPhase.TryGetValue(key, out ms))
                {
                    if ((ms > 0))
                    {
                        LocalLogger.Progress(LogLevel.Extensive, string.Format("Verlangsamung von {0} um {1} Millisekunden gestartet", key, ms), key);
                        Thread.Sleep(ms);
                        LocalLogger.Progress(LogLevel.Extensive, string.Format("Verlangsamung von {0} abgeschlossen", key, ms), key);
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, key);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", key);
                result = ErrorCode.Invalid;
            }
            return result;
        }
        
        /// <summary>
        /// Reads only the active phase. An unmapped key returns Invalid with ms 0, so callers can
        /// tell "not configured" apart from an explicit 0.
        /// </summary>
        public ErrorCode GetCacheSlowdown(string key, out int ms)
        {
            LocalLogger.Enter(key);
            ErrorCode result = ErrorCode.Invalid;
            ms = 0;
            try
            {
                if (this.currentPhase.TryGetValue(key, out ms))
                {
                    result = ErrorCode.OK;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, key);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", key);
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result, key);
            return result;
        }

		/// <summary>
		/// Replaces the whole setup: the active phase is reset and the triggers are cleared before
		/// the file is read. A missing file therefore leaves an empty "Standard" phase with no
		/// triggers and returns Invalid.
		/// </summary>
		public ErrorCode LoadCacheSlowdownProfile(string fileName)
		{
			LocalLogger.Enter(fileName);
			ErrorCode result = ErrorCode.Invalid;
			try
			{
				this.ResetCacheSlowdown();
				this.phaseDict.Clear();
				if (File.Exists(fileName))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.ValidationType = System.Xml.ValidationType.Schema;
					Assembly assembly = Assembly.GetExecutingAssembly();
					// The schema is an embedded resource named after this class's namespace
					// followed by "CacheSlowdownProfile.xsd".
					using (Stream xsdStream = assembly.GetManifestResourceStream(this.GetType().Namespace + ".CacheSlowdownProfile.xsd"))
					{
						settings.Schemas.Add(null, XmlReader.Create(xsdStream));
						settings.ValidationEventHandler += new ValidationEventHandler(this.ValidationCallBack);
						using (XmlReader validationReader = XmlReader.Create(fileName, settings))
						{
							XmlDocument doc = new XmlDocument();
							doc.Load(validationReader);
							XmlNodeList list = doc.GetElementsByTagName("phase");
							// For each phase element, the name attribute overrides the default
							// "Standard", and each method child supplies a key and a delay.
							foreach (XmlElement phase in list)
							{
								XmlNodeList methodList = phase.GetElementsByTagName("method");
								SlowdownPhase currentPhase = new SlowdownPhase();
								string name = phase.GetAttribute("name");
								if (!string.IsNullOrEmpty(name))
								{
									currentPhase.Name = name;
								}
								foreach (XmlElement method in methodList)
								{
									string key = method.GetAttribute("key");
									string slowdown = method.GetAttribute("slowdown");
									int ms = 0;
									// A slowdown value that will not parse is logged and skipped,
									// and the rest of the phase still loads.
									if (int.TryParse(slowdown, out ms))
									{
										currentPhase.Add(key, ms);
									}
									else
									{
										LocalLogger.Progress(LogLevel.Metric, "Konnte Slowdown Wert nicht parsen", fileName);
									}
								}
								// A phase with a trigger goes into phaseDict. A phase without one
								// becomes active at once, so if several lack a trigger the last
								// one in document order wins.
								string trigger = phase.GetAttribute("trigger");
								if (!string.IsNullOrEmpty(trigger))
								{
									currentPhase.Trigger = trigger;
									this.phaseDict.Add(trigger, currentPhase);
								}
								else
								{
									this.currentPhase = currentPhase;
								}
							}
							result = ErrorCode.OK;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex, fileName);
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", fileName);
				result = ErrorCode.Invalid;
			}
			LocalLogger.Leave(result, fileName);
			return result;
		}

        /// <summary>
        /// Replaces the active phase with an empty "Standard" one. Triggered phases stay loaded, so
        /// a later trigger key can still switch to them.
        /// </summary>
        public ErrorCode ResetCacheSlowdown()
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.OK;
            try
            {
                this.currentPhase = new SlowdownPhase();
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Writes into the active phase through the indexer, which adds the key or overwrites its
        /// delay; the value is lost when the phase switches.
        /// </summary>
        public ErrorCode SetCacheSlowdown(string key, int ms)
        {
            LocalLogger.Enter(key, ms);
            ErrorCode result = ErrorCode.OK;
            try
            {
                this.currentPhase[key] = ms;
                LocalLogger.Log(LogLevel.Medium, string.Format("Verlangsamung von {0} auf {1} ms gesetzt", key, ms), key, ms);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, key, ms);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", key, ms);
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result, key, ms);
            return result;
        }
        
        /// <summary>
        /// Reports "Standard" unless the loaded or triggered phase set a name.
        /// </summary>
        public ErrorCode GetCurrentPhase(out string name)
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.OK;
            name = null;
            try
            {
                if ((currentPhase != null))
                {
                    name = currentPhase.Name;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }

		/// <summary>
		/// Records a key so admin clients can list it. This has no effect on any delay.
		/// </summary>
		public ErrorCode RegisterKey(string key)
		{
            LocalLogger.Enter(key);
            ErrorCode result = ErrorCode.OK;
            try
            {
				this.registeredKeys.Add(key);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, key);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", key);
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result, key);
            return result;
		}

		/// <summary>
		/// Returns a new List copied from the internal one, so callers cannot change the registered
		/// keys through it.
		/// </summary>
		public ErrorCode GetRegisteredKeys(out IList<string> keys)
		{
			LocalLogger.Enter();
			ErrorCode result = ErrorCode.OK;
			keys = null;
			try
			{
				keys = new List<string>(registeredKeys);
			}
			catch (Exception ex)
			{
				LocalLogger.Catch(ex);
				LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
				result = ErrorCode.Invalid;
			}
			LocalLogger.Leave(result);
			return result;
		}

		/// <summary>
		/// The first call builds the instance, which also loads the initial profile file if it
		/// exists.
		/// </summary>
		public static CacheSlowdown GetInstance()
		{
			if (singleton.Value == null)
			{
				singleton.Value = new CacheSlowdown();
			}
			return singleton.Value;
		}
    }
}
