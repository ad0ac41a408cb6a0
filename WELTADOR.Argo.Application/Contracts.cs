using System;
using System.Collections.Generic;
using System.IO;
using WELTADOR.Common;

namespace WELTADOR.Argo.Application
{
    /// <summary>
    /// Der Anwendungsrahmen, wie das Programm ihn startet und beendet.
    /// </summary>
    public interface IDispatcherExternal
    {
        /// <summary>
        /// Erzeugt und initialisiert die Plugins der Konfiguration; name benennt den IPC-Kanal der
        /// Anwendung.
        /// </summary>
        ErrorCode Initialize(string name, Stream configuration);

        ErrorCode Terminate();
    }

    /// <summary>
    /// Prüfung der Konfiguration ohne Start der Plugins.
    /// </summary>
    public interface IDiagnostics
    {
        ErrorCode InitDiagnostics(Stream configuration);

        ErrorCode RunDiagnostics(out PluginStateDO.DiagnosticState state);
    }

    /// <summary>
    /// Der Anwendungsrahmen, wie die Plugins ihn sehen.
    /// </summary>
    public interface IArgoInternal
    {
        /// <summary>
        /// Alle erzeugten Plugins, die T sind, in Startreihenfolge.
        /// </summary>
        ErrorCode QueryPlugins<T>(out IList<T> plugins);

        /// <summary>
        /// Wie oben; mit SearchStrategy.ExactVersion nur Plugins, deren Assembly die Version hat.
        /// </summary>
        ErrorCode QueryPlugins<T>(Version version, SearchStrategy strategy, out IList<T> plugins);

        /// <summary>
        /// Beendet alle Plugins und damit die Anwendung.
        /// </summary>
        ErrorCode Terminate();
    }

    public enum SearchStrategy
    {
        AllVersions,
        ExactVersion
    }

    /// <summary>
    /// Darstellungseinstellungen eines Plugins; Plugins ohne Oberfläche erhalten keine.
    /// </summary>
    [Serializable]
    public class PluginGraphicDO
    {
    }

    /// <summary>
    /// Zustand eines Plugins nach der Diagnose.
    /// </summary>
    [Serializable]
    public class PluginStateDO
    {
        public enum DiagnosticState
        {
            OK,
            Warning,
            Error
        }

        public string Id { get; set; }

        public DiagnosticState State { get; set; }

        public List<string> Messages { get; set; }
    }
}
