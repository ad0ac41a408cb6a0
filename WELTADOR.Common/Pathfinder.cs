using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;

namespace WELTADOR.Common
{
    /// <summary>
    /// Liefert Pfade und Einstellungen aus den appSettings der .config des laufenden Programms.
    /// Ein nicht gesetzter Pfad ist das Verzeichnis von WELTADOR.Common.dll; relative Pfade gelten
    /// ab diesem Verzeichnis.
    /// </summary>
    public static class Pathfinder
    {
        /// <summary>
        /// Verzeichnis der Anwendung (cfg\ApplicationConfig.xml usw.), Einstellung "MirroredApplicationPath".
        /// </summary>
        public static string MirroredApplicationPath
        {
            get { return ResolvePath(GetSetting("MirroredApplicationPath")); }
        }

        /// <summary>
        /// Wurzel der Installation, Einstellung "BasePath".
        /// </summary>
        public static string BasePath
        {
            get { return ResolvePath(GetSetting("BasePath")); }
        }

        /// <summary>
        /// Pfad zur Kennung tag (Einstellung "Path.tag").
        /// </summary>
        public static string GetPath(string tag)
        {
            return GetPath(tag, null);
        }

        /// <summary>
        /// Pfad zur Kennung tag (Einstellung "Path.tag"), darunter das Verzeichnis locationId.
        /// </summary>
        public static string GetPath(string tag, string locationId)
        {
            string path = ResolvePath(GetSetting("Path." + tag));
            return string.IsNullOrEmpty(locationId) ? path : Path.Combine(path, locationId);
        }

        /// <summary>
        /// Einstellung name, oder null, wenn sie nicht gesetzt ist.
        /// </summary>
        public static string GetSetting(string name)
        {
            lock (settingsLock)
            {
                // Read once: Mono's ConfigurationManager is not safe for concurrent first use.
                if (settings == null)
                    settings = new NameValueCollection(ConfigurationManager.AppSettings);
                return settings[name];
            }
        }

        private static readonly object settingsLock = new object();
        private static NameValueCollection settings;

        /// <summary>
        /// OEM-spezifische Einstellung "oem.name", sonst die allgemeine Einstellung "name".
        /// </summary>
        public static bool TryGetKronosSetting(string name, string oem, out string value)
        {
            value = null;
            if (!string.IsNullOrEmpty(oem))
                value = GetSetting(oem + "." + name);
            if (value == null)
                value = GetSetting(name);
            return value != null;
        }

        private static string DefaultPath
        {
            // CodeBase names the file itself, also where a host runs a shadow copy of it.
            get { return Path.GetDirectoryName(new Uri(typeof(Pathfinder).Assembly.CodeBase).LocalPath); }
        }

        private static string ResolvePath(string setting)
        {
            if (string.IsNullOrEmpty(setting))
                return DefaultPath;
            return Path.GetFullPath(Path.Combine(DefaultPath, setting));
        }
    }
}
