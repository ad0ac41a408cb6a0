/*
 * Hosts an application as a set of plugins described by an XML configuration stream.
 * DispatcherFactory returns a Dispatcher only when the requested major version matches. Initialize
 * then reads the plugin list, opens the application's IPC server channel, creates every plugin,
 * initializes each one with the dispatcher as host, starts them in list order and publishes the
 * communicating ones over remoting. Terminate reverses this at most once, including after a failed
 * Initialize. The shared plugin list is guarded by pluginLock so that running plugins can look
 * each other up through QueryPlugins. InitDiagnostics and RunDiagnostics check the same list
 * without starting anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Xml;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Configuration;
using WELTADOR.Common.Logger;

namespace WELTADOR.Argo.Application
{
    /// <summary>
    /// Liefert den Anwendungsrahmen der angeforderten Version.
    /// </summary>
    public static class DispatcherFactory
    {
        private static readonly Version version = new Version(1, 0, 0, 0);

        /// <summary>
        /// Ein neuer Anwendungsrahmen, oder null, wenn die Hauptversion nicht passt.
        /// </summary>
        public static IDispatcherExternal GetInstance(Version requested)
        {
            if (requested == null || requested.Major != version.Major)
                return null;
            return new Dispatcher();
        }
    }

    /// <summary>
    /// Der Anwendungsrahmen: liest die Pluginliste der Anwendungskonfiguration
    /// (&lt;applicationConfig&gt;&lt;plugin id assembly type [config]/&gt;...), stellt den IPC-Kanal
    /// der Anwendung bereit, erzeugt und startet die Plugins in dieser Reihenfolge und
    /// veröffentlicht jedes Plugin, das ICommunicationBase ist, unter seiner Id.
    /// </summary>
    internal sealed class Dispatcher : IDispatcherExternal, IDiagnostics, IArgoInternal
    {
        #region Fields

        /// <summary>
        /// One configuration row, kept in file order. Plugin stays null until CreatePlugin succeeds
        /// for it, and Terminate relies on that to skip rows that never got an instance.
        /// </summary>
        private sealed class PluginEntry
        {
            public string Id;
            public string AssemblyFile;
            public string TypeName;
            /// <summary>
            /// Full path below the mirrored application path, or null when the config attribute is
            /// missing or empty.
            /// </summary>
            public string ConfigFile;
            public PluginBase Plugin;
        }

        /// <summary>
        /// Guards entries against concurrent QueryPlugins and Terminate. Terminate holds it only
        /// while taking its snapshot, so plugin shutdown calls run outside the lock.
        /// </summary>
        private readonly object pluginLock = new object();
        private List<PluginEntry> entries = new List<PluginEntry>();
        private IChannel channel;
        /// <summary>
        /// Set once by Terminate and never reset. It makes Terminate idempotent and stops the start
        /// loop in Initialize when Terminate has run while plugins were starting.
        /// </summary>
        private bool terminated;

        #endregion

        #region IDispatcherExternal

        /// <summary>
        /// All plugins exist before any is initialized, and all are initialized before the first
        /// ApplicationInitialized, so a plugin can find its peers through QueryPlugins while
        /// starting. Any failure (an exception, a channel error, a plugin start returning non-OK or
        /// a publish error) ends in Terminate, which shuts down whatever was created.
        /// </summary>
        public ErrorCode Initialize(string name, Stream configuration)
        {
            LocalLogger.Enter(name);
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                // Replaces any previous list. Input that is not loadable XML throws, and the catch
                // turns that into Invalid.
                entries = ReadConfiguration(configuration);
                result = CommunicationServices.ProvideChannel(CommunicationServices.Transport.IPC, CommunicationServices.Formatter.Binary,
                    CommunicationServices.Direction.Server, name, TimeSpan.Zero, out channel);
                if (result == ErrorCode.OK)
                {
                    foreach (PluginEntry entry in entries)
                    {
                        // A load or cast failure throws out of the loop. Plugins created so far
                        // keep their instance and are shut down by Terminate; the remaining rows
                        // stay null.
                        entry.Plugin = CreatePlugin(entry);
                        LocalLogger.Log(LogLevel.Info, "Plugin erzeugt", entry.Id, entry.TypeName);
                    }
                    foreach (PluginEntry entry in entries)
                    {
                        // Each plugin receives the dispatcher as host, its id and its config path;
                        // the last argument is always null here.
                        entry.Plugin.Initialize(this, entry.Id, entry.ConfigFile, null);
                    }
                    foreach (PluginEntry entry in entries)
                    {
                        // Checked before each start so that a Terminate issued in the meantime
                        // keeps further plugins from starting.
                        if (terminated)
                            break;
                        result = entry.Plugin.ApplicationInitialized();
                        if (result != ErrorCode.OK)
                        {
                            LocalLogger.Log(LogLevel.Error, "Plugin nicht gestartet", entry.Id, result);
                            // The first failing plugin stops the start sequence. Later plugins are
                            // never started, but Terminate still shuts them down with the rest.
                            break;
                        }
                    }
                    // A terminate during start counts as failure even if every plugin that was
                    // started returned OK.
                    if (terminated)
                        result = ErrorCode.Invalid;
                    if (result == ErrorCode.OK)
                    {
                        foreach (PluginEntry entry in entries)
                        {
                            ObjRef objRef;
                            // Only ICommunicationBase plugins are marshalled, with their id as
                            // object URI. For the others, result keeps the OK from the start loop.
                            if (entry.Plugin is ICommunicationBase)
                                result = CommunicationServices.PublishService(entry.Plugin, entry.Id, entry.Plugin.GetType(), out objRef);
                            if (result != ErrorCode.OK)
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, name);
                result = ErrorCode.Invalid;
            }
            // The check skips a second Terminate when one already ran during start; that call
            // would only return OK anyway.
            if (result != ErrorCode.OK && !terminated)
                Terminate();
            LocalLogger.Leave(result, name);
            return result;
        }

        /// <summary>
        /// Beendet die Plugins in umgekehrter Startreihenfolge (StartShutdown, Terminate,
        /// Shutdown) und schließt den Kanal der Anwendung.
        /// </summary>
        public ErrorCode Terminate()
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.OK;
            // The snapshot is taken under the lock and built in reverse with Insert(0), so entries
            // A, B, C are shut down as C, B, A.
            List<PluginBase> plugins = new List<PluginBase>();
            lock (pluginLock)
            {
                // Only the first caller proceeds. Later or concurrent calls return OK without
                // touching the plugins or the channel.
                if (terminated)
                    return ErrorCode.OK;
                terminated = true;
                foreach (PluginEntry entry in entries)
                {
                    if (entry.Plugin != null)
                        plugins.Insert(0, entry.Plugin);
                }
            }
            // Three full passes: every plugin gets StartShutdown before any gets Terminate, and
            // Terminate before any Shutdown. Call catches errors per plugin, so one failing plugin
            // does not skip the others.
            foreach (PluginBase plugin in plugins)
                Call(plugin, delegate { plugin.StartShutdown(); return ErrorCode.OK; }, ref result);
            foreach (PluginBase plugin in plugins)
                Call(plugin, plugin.Terminate, ref result);
            foreach (PluginBase plugin in plugins)
            {
                Call(plugin, plugin.Shutdown, ref result);
                // Only services hosted here that were actually marshalled (they have an object
                // URI) are disconnected, so plugins that were never published are left alone.
                if (plugin is ICommunicationBase && RemotingServices.IsObjectOutOfAppDomain(plugin) == false && RemotingServices.GetObjectUri(plugin) != null)
                    RemotingServices.Disconnect(plugin);
            }
            // The channel is closed last, after the services are disconnected. It is null when
            // ProvideChannel failed or Initialize never reached it.
            if (channel != null)
                CommunicationServices.CloseChannel(channel);
            LocalLogger.Leave(result);
            return result;
        }

        #endregion

        #region IArgoInternal

        /// <summary>
        /// Same as the filtered overload with no version filter, so every plugin of type T is
        /// returned.
        /// </summary>
        public ErrorCode QueryPlugins<T>(out IList<T> plugins)
        {
            return QueryPlugins(null, SearchStrategy.AllVersions, out plugins);
        }

        /// <summary>
        /// Always returns OK, with an empty list when nothing matches. Entries whose plugin was
        /// never created fail the type test and are skipped.
        /// </summary>
        public ErrorCode QueryPlugins<T>(Version version, SearchStrategy strategy, out IList<T> plugins)
        {
            plugins = new List<T>();
            lock (pluginLock)
            {
                foreach (PluginEntry entry in entries)
                {
                    if (!(entry.Plugin is T))
                        continue;
                    // The version filter applies only with ExactVersion and a non-null version. It
                    // compares the version of the plugin's own assembly, and every other strategy
                    // returns all versions.
                    if (strategy == SearchStrategy.ExactVersion && version != null && entry.Plugin.GetType().Assembly.GetName().Version != version)
                        continue;
                    // The cast goes through object because T is unconstrained.
                    plugins.Add((T)(object)entry.Plugin);
                }
            }
            return ErrorCode.OK;
        }

        #endregion

        #region IDiagnostics

        /// <summary>
        /// Loads only the plugin list, with no channel or plugin instances, as input for
        /// RunDiagnostics. A parse error keeps the previous list and returns Invalid.
        /// </summary>
        public ErrorCode InitDiagnostics(Stream configuration)
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                entries = ReadConfiguration(configuration);
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Prüft für jedes Plugin, dass sein Typ geladen werden kann, und lässt die
        /// IConfiguration-Prüfer seiner Assembly seine Konfigurationsdatei prüfen. Jeder Befund wird
        /// ausgegeben; der Gesamtzustand ist der schlechteste.
        /// </summary>
        public ErrorCode RunDiagnostics(out PluginStateDO.DiagnosticState state)
        {
            LocalLogger.Enter();
            state = PluginStateDO.DiagnosticState.OK;
            foreach (PluginEntry entry in entries)
            {
                PluginStateDO pluginState = Diagnose(entry);
                foreach (string message in pluginState.Messages)
                {
                    Console.WriteLine("{0}: {1}", entry.Id, message);
                    // Every message goes to the console and to the log. All messages of one plugin
                    // share a level: Error if its state is Error, Warning otherwise.
                    LocalLogger.Log(pluginState.State == PluginStateDO.DiagnosticState.Error ? LogLevel.Error : LogLevel.Warning, message, entry.Id);
                }
                // Keeps the highest DiagnosticState value, so the overall state is the worst one
                // met.
                if (pluginState.State > state)
                    state = pluginState.State;
            }
            // Warnings alone still return OK; only an Error state yields Invalid.
            ErrorCode result = state == PluginStateDO.DiagnosticState.Error ? ErrorCode.Invalid : ErrorCode.OK;
            LocalLogger.Leave(result, state);
            return result;
        }

        /// <summary>
        /// Checks one entry without creating the plugin. The type must load and derive from
        /// PluginBase, and a set config file must be accepted by every concrete IConfiguration type
        /// with a parameterless constructor in the plugin's assembly. Any exception, including a
        /// missing assembly or type, becomes Error with the innermost exception's message.
        /// </summary>
        private PluginStateDO Diagnose(PluginEntry entry)
        {
            PluginStateDO pluginState = new PluginStateDO { Id = entry.Id, State = PluginStateDO.DiagnosticState.OK, Messages = new List<string>() };
            try
            {
                Type type = LoadType(entry);
                // Without a config file, only the type check applies.
                if (entry.ConfigFile == null)
                    return pluginState;
                bool checkerFound = false;
                // GetTypes can throw when some types of the assembly cannot be loaded; that lands
                // in the catch as Error.
                foreach (Type candidate in type.Assembly.GetTypes())
                {
                    if (candidate.IsAbstract || candidate.IsInterface || !typeof(IConfiguration).IsAssignableFrom(candidate) || candidate.GetConstructor(Type.EmptyTypes) == null)
                        continue;
                    checkerFound = true;
                    IConfiguration checker = (IConfiguration)Activator.CreateInstance(candidate);
                    ConfigurationErrorEntry[] errors;
                    // Every checker is asked. One rejection is enough for Error, and the messages
                    // of all rejecting checkers accumulate.
                    if (!checker.IsValidConfigurationFile(entry.ConfigFile, out errors))
                    {
                        pluginState.State = PluginStateDO.DiagnosticState.Error;
                        // Without error details, a generic line naming the file is added so that
                        // an Error never comes without a message.
                        if (errors == null || errors.Length == 0)
                            pluginState.Messages.Add(entry.ConfigFile + ": ungueltig");
                        else
                            foreach (ConfigurationErrorEntry error in errors)
                                pluginState.Messages.Add(error.ToString());
                    }
                }
                // A config file that no checker can verify is only a Warning. This also applies
                // when every IConfiguration type lacks a parameterless constructor.
                if (!checkerFound)
                {
                    pluginState.State = PluginStateDO.DiagnosticState.Warning;
                    pluginState.Messages.Add(entry.ConfigFile + ": kein Konfigurationspruefer in " + type.Assembly.GetName().Name);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, entry.Id);
                pluginState.State = PluginStateDO.DiagnosticState.Error;
                pluginState.Messages.Add(ex.GetBaseException().Message);
            }
            return pluginState;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Collects plugin elements anywhere below the root, in document order, which becomes the
        /// start order. A missing id, assembly or type attribute yields an empty string, not null.
        /// A relative config such as plugins/a.xml becomes that name under the mirrored application
        /// path.
        /// </summary>
        private static List<PluginEntry> ReadConfiguration(Stream configuration)
        {
            List<PluginEntry> list = new List<PluginEntry>();
            XmlDocument doc = new XmlDocument();
            doc.Load(configuration);
            foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("plugin"))
            {
                PluginEntry entry = new PluginEntry();
                entry.Id = element.GetAttribute("id");
                entry.AssemblyFile = element.GetAttribute("assembly");
                entry.TypeName = element.GetAttribute("type");
                string config = element.GetAttribute("config");
                entry.ConfigFile = string.IsNullOrEmpty(config) ? null : Path.Combine(Pathfinder.MirroredApplicationPath, config);
                list.Add(entry);
            }
            return list;
        }

        /// <summary>
        /// The assembly file is taken relative to the mirrored application path. GetType with
        /// throwOnError raises for an unknown type name, and a non-PluginBase type is rejected, so
        /// callers get either a plugin type or an exception.
        /// </summary>
        private static Type LoadType(PluginEntry entry)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Pathfinder.MirroredApplicationPath, entry.AssemblyFile));
            Type type = assembly.GetType(entry.TypeName, true);
            if (!typeof(PluginBase).IsAssignableFrom(type))
                throw new InvalidOperationException(entry.TypeName + " ist kein Plugin");
            return type;
        }

        /// <summary>
        /// Needs a public parameterless constructor; otherwise Activator throws and Initialize
        /// fails.
        /// </summary>
        private static PluginBase CreatePlugin(PluginEntry entry)
        {
            return (PluginBase)Activator.CreateInstance(LoadType(entry));
        }

        /// <summary>
        /// Runs one shutdown step for one plugin. An OK leaves result unchanged, while a non-OK
        /// code or an exception overwrites it, so Terminate reports the last failure seen. For
        /// example, an error code from one plugin followed by an exception from a later one yields
        /// Invalid.
        /// </summary>
        private static void Call(PluginBase plugin, Func<ErrorCode> step, ref ErrorCode result)
        {
            try
            {
                ErrorCode code = step();
                if (code != ErrorCode.OK)
                    result = code;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, plugin.GetType().Name);
                result = ErrorCode.Invalid;
            }
        }

        #endregion
    }
}
