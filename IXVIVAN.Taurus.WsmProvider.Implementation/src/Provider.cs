using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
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
using System.Net.NetworkInformation;
using System.Net.Sockets;
using QueryOemParser = WELTADOR.Taurus.DataProcurement.Support.QueryOemParser;
using System.Xml.Serialization;
using WELTADOR.Taurus.Pythia.Interface;
using System.Security.Cryptography.X509Certificates;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Inventory-Cache-Data-Provider
    /// </summary>
    /// <remarks>
    /// reserved function names:
    /// - Operation names provided by the backends as documented in the DPE specification
    /// 
    /// required backends configuration:
    /// - IISPIAgentService
    /// </remarks>
    public partial class Provider : AbstractBaseProvider, IDataStorageProvider, IDealerInfoProvider, IDirectoryServiceProvider, ISecureConnectionInfoProvider, ISystemInfoProvider, IVehicleAccessProvider, IDataProcurementProvider, IVehicleAccessManagement, ICommunicationBase
    {
        #region CONST

        /// <summary>
        /// Providername
        /// </summary>
        private const string NAME = "WsmProvider";

        /// <summary>
        /// Weight
        /// </summary>
        private const int WEIGHT = 1;

        /// <summary>
        /// Default-Path für die Backend-Library im Regency
        /// </summary>
        private const string REGENCYBACKENDPATH = @"IXVIVAN\Environment\WsmRegency\IXVIVAN.Taurus.WsmProvider.RegencyBackend.dll";

        /// <summary>
        /// Default-Path für die Backend-Library der AgentWrapper Variante
        /// </summary>
        private const string AGENTWRAPPERBACKENDPATH = @"IXVIVAN\Environment\Wsm\IXVIVAN.Taurus.WsmProvider.AgentWrapper.dll";

        /// <summary>
        /// Default-Path für die Backend-Library der IspiAgentService Variante
        /// </summary>
        private const string ISPIAGENTSERVICEBACKENDPATH = @"IXVIVAN\Environment\Wsm\IXVIVAN.Taurus.WsmProvider.AgentBackend.dll";

        /// <summary>
        /// Default-Path für die Backend-Library der MockBackend Variante
        /// </summary>
        private const string MOCKBACKENDPATH = @"IXVIVAN\Environment\Wsm\IXVIVAN.Taurus.WsmProvider.MockBackend.dll";

        /// <summary>
        /// WSM-Cache-Konfigurationsdatei
        /// </summary>
        private const string WSMCACHECONFIGPATH = @"cfg\WsmCacheConfig.xml";

        /// <summary>
        /// Cachedb.xml im Inventory-Ordner
        /// </summary>
        private const string CACHEDBPATH = @"Inventory\DataProcurement\Cachedb.xml";

        /// <summary>
        /// Name des PYTHIA-Services
        /// </summary>
        private const string TDSSERVICENAME = "WELTADOR.Taurus.Pythia.Interface.ITDSServer";

        #endregion

        #region FIELDS
        /// <summary>
        /// Konfiguration für die Inventory-Cache-Funktionen
        /// </summary>
        private readonly XmlDocument cacheConfig = new XmlDocument();

        /// <summary>
        ///  Implementierung der Inventory-Cache API
        /// </summary>
        private readonly IIspiAgentService wsmImpl;

        /// <summary>
        ///  flag for mocking of chain-behaviour (Multiple Pythias)
        /// </summary>
        private readonly bool isMockBackend;

        /// <summary>
        ///  Instanz für den <see cref="IDataStorage" />-Provider
        /// </summary>
        private IDataStorage localDataStorageImpl;

        /// <summary>
        ///  Simple-Instanz für die <see cref="IDirectoryService"/>
        /// </summary>
        private IDirectoryService localDirectoryServiceImpl;

        /// <summary>
        /// Flag für Fallback-Sprache-Status
        /// </summary>
        private ThreadSafeType<bool> isFallbackLanguageOrBrand = false;

        /// <summary>
        /// Aktuell von Pythia registrierter Descriptor
        /// </summary>
        private DirectoryServiceInformationDO registeredPythia = null;

        /// <summary>
        /// Instanz für den <see cref="IVehicleAccess" />-Provider
        /// </summary>
        private VehicleAccessManager vaManager;

        /// <summary>
        /// Liste mit den Fahrzeugzugängen
        /// </summary>
        private ThreadSafeList<IVehicleAccessManagementAccess> vaManagementList = new ThreadSafeList<IVehicleAccessManagementAccess>();

        /// <summary>
        /// Liste mit den Fahrzeugzugängen IP-Adresse zu Name
        /// </summary>
        private ThreadSafeDictionary<string, string> vaManagementNameToIpDict = new ThreadSafeDictionary<string, string>();
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Picks and loads the backend assembly, then reads and schema-validates the cache
        /// configuration. Any failure throws, so no Provider exists without both a backend instance
        /// and a loaded configuration.
        /// </summary>
        public Provider()
        {
            #region Bestimme Backend Implementierung

            // Search order is mock, then Regency, then AgentWrapper. This default path is kept
            // only when none of those three files exists. All paths are relative to
            // Pathfinder.BasePath.
            string backendPath = Path.Combine(Pathfinder.BasePath, ISPIAGENTSERVICEBACKENDPATH);

            // überprüfe, ob ein MockBackend vorhanden ist
            if (File.Exists(Path.Combine(Pathfinder.BasePath, MOCKBACKENDPATH)))
            {
                backendPath = Path.Combine(Pathfinder.BasePath, MOCKBACKENDPATH);
            	// Set only here. It lowers the log level for a missing language or brand to Debug
            	// and stops remote Pythia publishing after the first success.
            	isMockBackend = true;
            }
            else if (File.Exists(Path.Combine(Pathfinder.BasePath, REGENCYBACKENDPATH)))
            {
                // sonst verwende Backends im Regency-Pfad
                backendPath = Path.Combine(Pathfinder.BasePath, REGENCYBACKENDPATH);
            }
            else if (File.Exists(Path.Combine(Pathfinder.BasePath, AGENTWRAPPERBACKENDPATH)))
            {
                // sonst verwende das AgentWrapper-Backend
                backendPath = Path.Combine(Pathfinder.BasePath, AGENTWRAPPERBACKENDPATH);
            }
            // sonst wird ISPIAGENTSERVICEBACKENDPATH genommen, s.o.

            if (!File.Exists(backendPath))
                throw new FileNotFoundException("Kein Backend gefunden");

            // überprüft, ob der gefundene Pfad für Wsm-Dlls schon im Resolver registriert ist und fügt ihn ggfs. hinzu
            Resolver.Register(Path.GetDirectoryName(backendPath));

            // Assembly.LoadFile does not probe the loaded file's folder for its references, which
            // is why that folder is registered with the Resolver first.
            Assembly assembly = Assembly.LoadFile(backendPath);

            // Lade die Implementierung
            Type[] assemblyTypes = assembly.GetTypes();
            // The first type that implements IIspiAgentService wins, and it needs a public
            // parameterless constructor for Activator.CreateInstance. Later matching types are
            // ignored.
            foreach (Type type in assemblyTypes)
            {
                if (type.GetInterface(typeof(IIspiAgentService).FullName) != null)
                {
                    this.wsmImpl = (IIspiAgentService) Activator.CreateInstance(type);

                    LocalLogger.Log(LogLevel.Info,
                        String.Format("Backend aus {0} erfolgreich geladen", backendPath));
                    break;
                }
            }

            // An assembly without an implementing type fails construction here rather than at the
            // first backend call.
            if (wsmImpl == null) // Backend wurde nicht gefunden
                throw new ArgumentNullException("Kein Backend erzeugt");

            #endregion

            #region Verarbeitung der Konfiguration

            // Verarbeite das Configfile     
            string configPath = Path.Combine(Pathfinder.MirroredApplicationPath, WSMCACHECONFIGPATH);
            // The schema is taken from the checker for this config path, so the file is validated
            // while it is loaded, not afterwards.
            ConfigurationChecker configChecker = new ConfigurationChecker();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.Schemas.Add(configChecker.GetSchemaDefinition(configPath));
            settings.ValidationType = ValidationType.Schema;
            // The callback throws, so the first validation error aborts Load and ends up in the
            // catch below.
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

            try
            {
                using (XmlReader cfgReader = XmlReader.Create(configPath, settings))
                {
                    cacheConfig.Load(cfgReader);
                }
            }
            catch (Exception)
            {
                // A missing file, malformed XML and a schema violation all become the same
                // InvalidDataException. The inner exception is not kept, but schema errors were
                // already logged by the callback.
                string error = String.Format("Fehlerhafte Konfigurationsdatei {0}", configPath);

                LocalLogger.Log(LogLevel.Error, error);

                throw new InvalidDataException(error);
            }
            #endregion
        }

        /// <summary>
        /// Validator für XML-Schema
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arguments</param>
        private void ValidationCallBack(Object sender, ValidationEventArgs e)
        {
            // Throwing instead of only logging turns each validation event into a load failure.
            var exception = new XmlException(e.Message);

            LocalLogger.Exception(exception, sender, e);

            throw exception;
        }
        #endregion

        #region Inventory cache API

        /// <summary>
        /// Custom ErrorCode
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <returns>
        /// Custom ErrorCode
        /// </returns>
        private ErrorCode GetCustomErrorCode(Exception ex)
        {
            // Used as the error mapper of every cached backend call, see FillCacheConfigDO.
            LocalLogger.Catch(ex, ex);

            // Anything that is not one of the recognized SOAP faults maps to Invalid.
            var result = ErrorCode.Invalid;
            
            if (ex is System.Web.Services.Protocols.SoapException)
            {
                string exMsg = ex.Message;
                // Matching is on the fault text from the agent. Both "Could not ..." prefixes map
                // to FileNotFound, and the memory text maps only on an exact match.
                if(exMsg.StartsWith("Could not gather inventory"))
                {
                    result = DataStorageErrorCode.FileNotFound;
                }
                else if (exMsg.StartsWith("Could not delete"))
                {
                    result = DataStorageErrorCode.FileNotFound;
                }
                else if (exMsg == "No more memory available!")
                {
                    result = DataStorageErrorCode.InsufficientStorageSpace;
                }
            }

            LocalLogger.Leave(result, ex);

            return result;
        }

        /// <summary>
        /// Konfiguration für die Inventory-Cache-Funktionen
        /// </summary>
        /// <param name="implMi">MethodInfo der Backend-Methode</param>
        /// <returns>
        /// Konfiguration für die Cache-Funktionen
        /// </returns>
        private CacheConfigDO FillCacheConfigDO(MethodInfo implMi)
        {
            LocalLogger.Enter(implMi);

            // Erzeuge eine Konfiguration
            var config = (CacheConfigDO)CacheConfigDO.DEFAULT.Clone();

            // Initialisiere Konfiguration
            config.ReturnType = implMi.ReturnType;
            // Every registered method shares this mapping from SOAP faults to error codes.
            config.GetCustomErrorCode = new CustomErrorCode(GetCustomErrorCode);

            // prüfe, ob die Methode in synchronous vorhanden ist
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(this.cacheConfig.NameTable);
            // The XPath has no prefix and the namespace manager is empty, so only elements in no
            // namespace match. A method listed under both sections is treated as synchronous.
            string path = string.Format("/wsmCacheConfig/synchronous[@name='{0}']", implMi.Name);
            var element = cacheConfig.SelectSingleNode(path, nsmgr) as XmlElement;

            // A method in neither section keeps the DEFAULT settings, apart from ReturnType and
            // the error mapper.
            if (element != null)
            {
                // Attributes that are left out keep their default values. bool.Parse and int.Parse
                // throw on values such as "yes" or "1.5", which aborts cache registration.
                config.Async = false;

                string cacheString = element.GetAttribute("cache");
                if (!String.IsNullOrEmpty(cacheString))
                {
                    config.Cache = bool.Parse(cacheString);
                }

                string timeoutString = element.GetAttribute("timeout");
                if (!String.IsNullOrEmpty(timeoutString))
                {
                    config.Timeout = int.Parse(timeoutString);
                }

                string persistentString = element.GetAttribute("persistent");
                if (!String.IsNullOrEmpty(persistentString))
                {
                    config.Persistent = bool.Parse(persistentString);
                }

                LocalLogger.Progress(LogLevel.Debug,
                    string.Format("Methode {0} eingelesen", implMi.Name),
                    implMi);
            }
            else
            {
                // prüfe, ob die Methode in asynchronous vorhanden ist
                path = string.Format("/wsmCacheConfig/asynchronous[@name='{0}']", implMi.Name);
                element = cacheConfig.SelectSingleNode(path, nsmgr) as XmlElement;

                if (element != null)
                {
                    // Asynchronous entries are always cached, since there is no cache attribute
                    // here to switch it off.
                    config.Async = true;
                    config.Cache = true;

                    string timeoutString = element.GetAttribute("timeout");
                    if (!String.IsNullOrEmpty(timeoutString))
                    {
                        config.Timeout = int.Parse(timeoutString);
                    }

                    string initialCachingString = element.GetAttribute("initialCaching");
                    if (!String.IsNullOrEmpty(initialCachingString))
                    {
                        config.InitialCaching = bool.Parse(initialCachingString);
                    }

                    string persistentString = element.GetAttribute("persistent");
                    if (!String.IsNullOrEmpty(persistentString))
                    {
                        config.Persistent = bool.Parse(persistentString);
                    }

                    string noCacheFatalErrorString = element.GetAttribute("noCacheFatalError");
                    if (!String.IsNullOrEmpty(noCacheFatalErrorString))
                    {
                        config.NoCacheFatalError = bool.Parse(noCacheFatalErrorString);
                    }

                    string maxUpdateFrequencyString = element.GetAttribute("maxUpdateFrequency");
                    if (!String.IsNullOrEmpty(maxUpdateFrequencyString))
                    {
                        config.MaxUpdateFrequency = int.Parse(maxUpdateFrequencyString);
                    }

                    LocalLogger.Progress(LogLevel.Debug,
                        string.Format("Methode {0} eingelesen", implMi.Name),
                        implMi);
                }
            }

            LocalLogger.Leave(config, implMi);

            return config;
        }

        /// <summary>
        /// Registriert Cache-Funktionen
        /// </summary>
        /// <returns>
        /// ErrorCode.OK, wenn die Cache-Funktionen erfolgreich initialisiert werden konnten,
        /// ansonsten ein anderer ErrorCode
        /// </returns>
        protected override ErrorCode RegisterCacheFunctions()
        {
            LocalLogger.Enter();

            var result = ErrorCode.OK;

            var functions = new List<MethodInfo>();

            // Sammle alle Methodeninformationen, die an der Operation-Schnittstelle benötigt werden
            foreach (Type type in typeof(IIspiAgentService).GetInterfaces())
            {
                // On an interface, GetInterfaces yields only the interfaces it inherits.
                // Operations are therefore taken from those base interfaces, not from members
                // declared directly on IIspiAgentService.
                functions.AddRange(type.GetMethods());
            }

            // Each operation name must exist as a public method on the backend type. An overloaded
            // name makes GetMethod throw, and a missing one leaves implMi null, which then fails
            // in FillCacheConfigDO.
            foreach (MethodInfo operationInfo in functions)
            {
                // Bekomme die Methodeninformationen der Implementierung
                MethodInfo implMi = this.wsmImpl.GetType().GetMethod(operationInfo.Name);

                // Registriere die Funktion
                result = base.RegisterForCaching(
                    FillCacheConfigDO(implMi),
                    implMi.Name,
                    this.wsmImpl,
                    implMi.DeclaringType.Name,
                    implMi.Name
                    );

                // Registration stops at the first error. Later operations stay unregistered and
                // that error is returned.
                if (result != ErrorCode.OK)
                    break;
            }

            LocalLogger.Leave(result);

            return result;
        }
        #endregion

        #region Provider Impl.
        /// <summary>
        /// Provider initialisieren
        /// </summary>
        /// <returns>
        /// Provider initialisiert
        /// </returns>
        public override ErrorCode Initialize()
        {
            // The three inits run even if the base fails, and only the base result is returned.
            // The directory service goes last because it registers the own Pythia and contacts
            // remote hosts.
            var errorCode = base.Initialize();

            this.VehicleAccessInit();
            this.DataStorageInit();
            this.DirectoryServiceInit();

            return errorCode;
        }

        /// <summary>
        /// Provider heruntergefahren
        /// </summary>
        /// <returns>
        /// Provider heruntergefahren
        /// </returns>
        public override ErrorCode Shutdown()
        {
            // The own Pythia is deregistered before the base provider shuts down. Errors there are
            // only logged.
            this.DirectoryServiceShutdown();

            return base.Shutdown();
        }

        /// <summary>
        /// Query-Operation für OEM-spezifische Abfragen
        /// </summary>
        /// <typeparam name="T">Datentyp des Ergebnisses</typeparam>
        /// <param name="result">Ergebnis der Abfrage</param>
        /// <param name="query">Konkreter Query-String</param>
        /// <param name="args">Variable Liste von Argumenten</param>
        /// <exception cref="ArgumentNullException">
        /// Wird ausgelöst, wenn die Provider-Implementierung nicht zur Verfügung steht
        /// </exception>
        /// <returns>
        /// <see cref="ErrorCode.OK" />, wenn die Anfrage erfolgreich beantwortet wurde,
        /// ansonsten ein anderer <see cref="ErrorCode" />
        /// </returns>
        public override ErrorCode QueryOemInfo<T>(out T result, string query, params object[] args)
        {
            LocalLogger.Enter(query, args);

            var err = DataProcurementProviderErrorCode.NoQueryAnswer;
            result = default(T);

            try
            {
                QueryOemParser.QueryCommand command;
                string containerName;
                string propertyName;
                bool cacheOnly;
                KeyValuePair<string, string> filterEntry;

                bool outcome = false;
                // A parse error is not returned directly. Outcome stays false and the query goes
                // to the base provider.
                err = QueryOemParser.Parse(query, out command, out containerName, out propertyName, out cacheOnly, out filterEntry);
                if (err == ErrorCode.OK)
                {
                    // Only a Get on container "*" for IsFallbackLanguageOrBrand is answered here.
                    if (command == QueryOemParser.QueryCommand.Get && containerName == "*")
                    {
                        switch (propertyName)
                        {
                            case "IsFallbackLanguageOrBrand":
                                // T must be bool or object. Any other type throws
                                // InvalidCastException and the call returns Invalid. The flag
                                // turns true once GetDealerInfo or GetSystemInfo uses a fallback
                                // value, and those methods never reset it.
                                result = (T)(object)(this.isFallbackLanguageOrBrand.Value);
                                outcome = true;
                                break;

                        }

                    }
                }
                if (!outcome)
                {
                    err = base.QueryOemInfo(out result, query, args);
                }
          }
            catch (Exception e)
            {
                LocalLogger.Catch(e, query, args);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", query, args); // Fehlermeldung kommt von Exception
                err = ErrorCode.Invalid;
            }

            LocalLogger.Leave(err, query, args);

            return err;
        }

        /// <summary>
        /// Providername
        /// </summary>
        public override string Name
        {
            get { return NAME; }
        }

        /// <summary>
        /// Gewichtung
        /// </summary>
        public override int Weight
        {
            get { return WEIGHT; }
        }

        #endregion
    }
}
