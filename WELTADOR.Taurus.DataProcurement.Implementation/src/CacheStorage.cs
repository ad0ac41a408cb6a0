/*
 * Holds every cache element of the process in one shared dictionary keyed by cache key. A second
 * dictionary says, per key, whether the element is persisted and whether its absence is fatal.
 * LoadCache reads the XML file at startup and fills both; SaveCache writes the persistent elements
 * back through a temporary file; CheckInitialCaching then checks the fatal keys. Values are stored
 * with XmlSerializer under their CacheElement<T> type argument, which FindType resolves again on
 * load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    /// <summary>
    /// Der Speicher aller Cache-Elemente des Prozesses. Elemente, die als persistent registriert
    /// sind, werden in &lt;Path.cache&gt;\DataProcurementCache.xml gesichert und beim nächsten
    /// Start wieder geladen.
    /// </summary>
    public class CacheStorage : ThreadSafeDictionary<string, AbstractBaseCacheElement>
    {
        #region Fields

        private const string CACHEFILENAME = "DataProcurementCache.xml";

        private static ThreadSafeType<CacheStorage> singleton = new ThreadSafeType<CacheStorage>();

        /// <summary>
        /// Schlüssel -> wie das Element gespeichert wird
        /// </summary>
        private ThreadSafeDictionary<string, SerializationInfoDO> serializationInfos = new ThreadSafeDictionary<string, SerializationInfoDO>();

        #endregion

        private CacheStorage()
        {
        }

        public static CacheStorage GetInstance()
        {
            if (singleton.Value == null)
            {
                singleton.Value = new CacheStorage();
            }
            return singleton.Value;
        }

        /// <summary>
        /// Recomputed on each access from the cache path returned by Pathfinder.
        /// </summary>
        private static string CacheFile
        {
            get { return Path.Combine(Pathfinder.GetPath("cache"), CACHEFILENAME); }
        }

        #region Serialization

        public ErrorCode RegisterSerializationInfo(string key, SerializationInfoDO info)
        {
            LocalLogger.Enter(key, info);
            // Replaces any earlier info for the key. LoadCache keeps info that is already
            // registered and only adds it for unknown keys. A registration made before loading
            // therefore wins over the file's flag, while one made after loading overrides it.
            serializationInfos[key] = info;
            LocalLogger.Leave(ErrorCode.OK, key);
            return ErrorCode.OK;
        }

        /// <summary>
        /// Lädt die gesicherten Elemente. Fehlt die Datei, ist nichts zu laden; ein Element, dessen
        /// Wert nicht mehr geladen werden kann, bleibt ohne Wert registriert (CheckInitialCaching).
        /// </summary>
        public ErrorCode LoadCache()
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                // A missing file is not an error: the method falls through to OK with the storage
                // unchanged.
                if (File.Exists(CacheFile))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(CacheFile);
                    foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("element"))
                    {
                        string key = element.GetAttribute("key");
                        // Registered before the value is read, so a key whose value fails to load
                        // still counts for CheckInitialCaching. A missing or malformed
                        // noCacheFatalError attribute throws here, outside the per-element catch,
                        // and ends the whole load as Invalid with earlier elements kept.
                        if (!serializationInfos.ContainsKey(key))
                        {
                            serializationInfos[key] = new SerializationInfoDO(true, XmlConvert.ToBoolean(element.GetAttribute("noCacheFatalError")));
                        }
                        try
                        {
                            // The type attribute is the T of the saved CacheElement<T>, so the
                            // value is deserialized as T and wrapped in the same generic type
                            // again.
                            Type type = FindType(element.GetAttribute("type"));
                            XmlElement content = element.FirstChild as XmlElement;
                            object value = new XmlSerializer(type).Deserialize(new XmlNodeReader(content));
                            AbstractBaseCacheElement cacheElement = (AbstractBaseCacheElement)Activator.CreateInstance(typeof(CacheElement<>).MakeGenericType(type), value);
                            // Round-trip parsing of the "o" format written by SaveCache restores
                            // the stored time and its DateTimeKind in place of the construction
                            // time.
                            cacheElement.LastChange = DateTime.Parse(element.GetAttribute("lastChange"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                            // Overwrites any element already stored under the key.
                            this[key] = cacheElement;
                        }
                        catch (Exception ex)
                        {
                            LocalLogger.Catch(ex, key);
                            LocalLogger.Log(LogLevel.Warning, "Cache-Element nicht geladen", key);
                        }
                    }
                }
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, CacheFile);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", CacheFile);
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Sichert alle Elemente, die als persistent registriert sind.
        /// </summary>
        public ErrorCode SaveCache()
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("cacheStorage");
                doc.AppendChild(root);
                // Enumerating this takes a snapshot, so elements added during saving are not
                // written and the loop itself holds no lock.
                foreach (KeyValuePair<string, AbstractBaseCacheElement> pair in this)
                {
                    SerializationInfoDO info;
                    // Elements without registered info, or not marked persistent, are skipped, so
                    // the file holds only persistent keys.
                    if (!serializationInfos.TryGetValue(pair.Key, out info) || !info.Persistent)
                    {
                        continue;
                    }
                    try
                    {
                        // Element is read by reflection because the pair exposes only the
                        // non-generic base. A null value fails in SerializeObject, and that
                        // element is skipped with a warning.
                        PropertyInfo pi = pair.Value.GetType().GetProperty("Element");
                        XmlDocument content = new XmlDocument();
                        // The value's XML is parsed into its own document and then imported into
                        // doc, because a node from another XmlDocument cannot be appended
                        // directly; LoadCache reads it back as the element's first child.
                        content.LoadXml(SerializeObject(pi.GetValue(pair.Value, null), false));
                        XmlElement element = doc.CreateElement("element");
                        element.SetAttribute("key", pair.Key);
                        element.SetAttribute("type", pi.PropertyType.AssemblyQualifiedName);
                        element.SetAttribute("lastChange", pair.Value.LastChange.ToString("o", CultureInfo.InvariantCulture));
                        element.SetAttribute("noCacheFatalError", XmlConvert.ToString(info.NoCacheFatalError));
                        element.AppendChild(doc.ImportNode(content.DocumentElement, true));
                        root.AppendChild(element);
                    }
                    catch (Exception ex)
                    {
                        LocalLogger.Catch(ex, pair.Key);
                        LocalLogger.Log(LogLevel.Warning, "Cache-Element nicht gesichert", pair.Key);
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(CacheFile));
                // Writing to a temporary file first leaves the old file intact if Save fails; the
                // old file is deleted and the new one moved into place only after a full write.
                string tempFile = CacheFile + ".tmp";
                doc.Save(tempFile);
                if (File.Exists(CacheFile))
                {
                    File.Delete(CacheFile);
                }
                File.Move(tempFile, CacheFile);
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, CacheFile);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", CacheFile);
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Schlägt fehl, wenn ein Element, dessen Fehlen fatal ist (NoCacheFatalError), keinen
        /// Wert hat.
        /// </summary>
        public ErrorCode CheckInitialCaching()
        {
            LocalLogger.Enter();
            ErrorCode result = ErrorCode.OK;
            foreach (KeyValuePair<string, SerializationInfoDO> pair in serializationInfos)
            {
                // Only the presence of the key counts, and every missing fatal key is logged
                // before the method returns Invalid.
                if (pair.Value.NoCacheFatalError && !ContainsKey(pair.Key))
                {
                    LocalLogger.Log(LogLevel.Fatal, "Kein Wert im Cache", pair.Key);
                    result = ErrorCode.Invalid;
                }
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Liefert das Element als CacheElement&lt;T&gt;, oder null, wenn sein Wert kein T ist.
        /// </summary>
        public CacheElement<T> ConvertElement<T>(AbstractBaseCacheElement element)
        {
            // A direct cast works when the element was stored with exactly this T.
            CacheElement<T> result = element as CacheElement<T>;
            if (result == null && element != null)
            {
                object value = element.GetType().GetProperty("Element").GetValue(element, null);
                // Otherwise the stored value is rewrapped if it is a T. For example, a stored
                // CacheElement<List<string>> requested as IList<string> yields a new
                // CacheElement<IList<string>> with the same LastChange. A null value or an
                // unrelated type gives null.
                if (value is T)
                {
                    result = new CacheElement<T>((T)value);
                    result.LastChange = element.LastChange;
                }
            }
            return result;
        }

        /// <summary>
        /// Der Wert als XML-Text (XmlSerializer, ohne XML-Deklaration).
        /// </summary>
        public string SerializeObject(object value, bool indent)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = indent;
            StringBuilder text = new StringBuilder();
            // The writer must be disposed before ToString, because disposing flushes its buffered
            // output into the StringBuilder.
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                // value.GetType() makes a null value throw here, and the serializer is built for
                // the runtime type rather than the declared one.
                new XmlSerializer(value.GetType()).Serialize(writer, value);
            }
            return text.ToString();
        }

        #endregion

        /// <summary>
        /// Löst einen assembly-qualifizierten Typnamen zuerst gegen die bereits geladenen
        /// Assemblies auf, da die Plugins nicht über den Standard-Ladekontext geladen werden.
        /// </summary>
        private static Type FindType(string typeName)
        {
            // The resolver is called for every assembly named in typeName, including those of
            // generic arguments; with throwOnError true, an unknown type throws instead of
            // returning null.
            return Type.GetType(typeName, delegate(AssemblyName name)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (AssemblyName.ReferenceMatchesDefinition(name, assembly.GetName()))
                        return assembly;
                }
                // Assemblies not yet loaded fall back to the normal Assembly.Load, which throws if
                // the assembly cannot be found.
                return Assembly.Load(name);
            }, null, true);
        }
    }
}
