/*
 * Reads an XML mapping configuration into one description per target type, then builds target
 * objects by copying properties from several provider objects through reflection. Load must run
 * before Merge. Load fills the shared thread-safe dictionary keyed by target name, resolves each
 * mapping's type name, picks a concrete class that implements all the input types, and orders the
 * entries by the caller's provider priority. Merge looks up the description by the full name of T
 * and creates that class without running a constructor. It then copies each supplied property from
 * the first provider in priority order that delivers it, and can fall back to another provider
 * when one is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using System.Xml;
using System.IO;
using WELTADOR.Common.ThreadSafe;
using System.Runtime.Serialization;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    public class DataMapping
    {
        /// <summary>
        /// Describes one configured target type: the concrete class that Merge instantiates and the
        /// provider entries that feed its properties.
        /// </summary>
        public class MappingDO
        {
            /// <summary>
            /// One property that one provider can deliver, read from a mapping element inside a
            /// provider element.
            /// </summary>
            public class MappingEntryDO
            {
                public string Property;
                public Type InputType;
                /// <summary>
                /// The provider's name, which Merge looks up in its values dictionary and Load
                /// sorts by.
                /// </summary>
                public string InputName;
                /// <summary>
                /// Defaults to true when the supplied attribute is missing; Merge only logs entries
                /// set to false and does not count them among the properties it requires.
                /// </summary>
                public bool Supplied = true;
            }

            /// <summary>
            /// Stays null when no loaded exported type implements every input type.
            /// </summary>
            public Type ReturnType;
            public String Name;
            public List<MappingEntryDO> Entries = new List<MappingEntryDO>();
            /// <summary>
            /// When true, Merge may take a property from another provider whose type has it if the
            /// entry's own provider is missing from the values.
            /// </summary>
            public bool AllowFallback = false;
        }

        /// <summary>
        /// Keyed by the targetType name attribute, which Merge compares with typeof(T).FullName, so
        /// the attribute must hold the namespace-qualified type name.
        /// </summary>
        private ThreadSafeDictionary<string, MappingDO> mapping = new ThreadSafeDictionary<string, MappingDO>();

        /// <summary>
        /// Returns the first concrete exported type, across all loaded assemblies, that implements
        /// every given interface; with an empty array the first concrete exported type already
        /// matches.
        /// </summary>
        private Type FindImplementation(Type[] interfaces)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var exportedTypes = assembly.GetExportedTypes();
                foreach (var currentType in exportedTypes)
                {
                    if (!currentType.IsAbstract && !currentType.IsInterface)
                    {
                        bool found = true;
                        foreach (var currentInterface in interfaces)
                        {
                            // Interfaces are matched by simple name, not by namespace or type
                            // identity.
                            if (currentType.GetInterface(currentInterface.Name) == null)
                            {
                                found = false;
                                break;
                            }
                        }

                        if (found)
                            return currentType;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Needs the namespace-qualified name; the first assembly in load order that defines the
        /// type wins, and the result is null when none does.
        /// </summary>
        private Type FindType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var type = assembly.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// sortedProvider lists provider names in priority order and affects only the order of
        /// entries. Any exception, such as an unreadable file or a supplied or allowFallback value
        /// that Boolean.Parse rejects, yields Invalid.
        /// </summary>
        public ErrorCode Load(List<String> sortedProvider)
        {
            LocalLogger.Enter(sortedProvider);
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                var doc = new XmlDocument();
                doc.Load(Path.Combine(Pathfinder.GetPath("oem"), "DataProcurement\\cfg\\dataMapping.xml"));

                foreach (XmlElement targetElement in doc.GetElementsByTagName("targetType"))
                {
                    var mappingDo = new MappingDO();
                    string fallbackValue = targetElement.GetAttribute("allowFallback");
                    if (!String.IsNullOrEmpty(fallbackValue))
                    {
                        mappingDo.AllowFallback = Boolean.Parse(fallbackValue);
                    }
                    mappingDo.Name = targetElement.GetAttribute("name");
                    // Added before its entries are read, so the stored object is filled in place
                    // afterwards.
                    mapping.Add(mappingDo.Name, mappingDo);
                    // GetElementsByTagName searches all descendants, not just direct children.
                    var providerElements = targetElement.GetElementsByTagName("provider");
                    var allInterfaceTypes = new List<Type>();
                    foreach (XmlElement providerElement in providerElements)
                    {
                        var mappingElements = providerElement.GetElementsByTagName("mapping");
                        foreach (XmlElement mappingElement in mappingElements)
                        {
                            var entry = new MappingDO.MappingEntryDO();
                            // Taken from the enclosing provider, so all mappings under one
                            // provider share this name.
                            entry.InputName = providerElement.GetAttribute("name");
                            string suppliedValue = mappingElement.GetAttribute("supplied");
                            if (!string.IsNullOrEmpty(suppliedValue))
                            {
                                entry.Supplied = Boolean.Parse(suppliedValue);
                            }
                            var typeName = mappingElement.GetAttribute("type");
                            entry.Property = mappingElement.GetAttribute("property");
                            // A type name that can't be resolved gives a null InputType, which can
                            // make FindImplementation throw so that Load returns Invalid.
                            entry.InputType = FindType(typeName);
                            mappingDo.Entries.Add(entry);
                            if (!allInterfaceTypes.Contains(entry.InputType))
                                allInterfaceTypes.Add(entry.InputType);
                        }
                    }

                    // For inputs IA and IB this picks the first concrete exported type that
                    // implements both.
                    mappingDo.ReturnType = FindImplementation(allInterfaceTypes.ToArray());
                    // With ["A","B"], A's entries come before B's; a provider missing from the
                    // list gets index -1 and moves to the front. List.Sort is not stable, so
                    // entries of the same provider may change their relative order.
                    mappingDo.Entries.Sort((a, b) => sortedProvider.IndexOf(a.InputName).CompareTo(sortedProvider.IndexOf(b.InputName)));
                }

                result = ErrorCode.OK;
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Returns OK with a new target object only when every supplied property was filled; otherwise
        /// merged is null. A type with no mapping yields Invalid.
        /// </summary>
        public ErrorCode Merge<T>(out T merged, Dictionary<string, T> values) where T :class
        {
            LocalLogger.Enter(values);
            ErrorCode result = ErrorCode.Invalid;
            merged = default(T);
            try
            {
                MappingDO mappingDo = null;
                // For a type with no mapping this block is skipped, leaving result Invalid and
                // merged null.
                if (this.mapping.TryGetValue(typeof(T).FullName, out mappingDo))
                {
                    var includedList = new List<String>();
                    // Each supplied property counts once, even when several providers deliver it.
                    var entryCount = mappingDo.Entries.Where(e => e.Supplied).Select(e => e.Property).Distinct().Count();
                    // Creates the instance without running a constructor, so its fields start
                    // zeroed. A null ReturnType, or one not assignable to T, throws into the
                    // catch.
                    merged = (T)FormatterServices.GetUninitializedObject(mappingDo.ReturnType);
                    // Entries are in provider priority order, so for each property the first entry
                    // that succeeds wins and includedList makes later entries skip it.
                    for (var i = 0; i < mappingDo.Entries.Count; i++)
                    {
                        var entry = mappingDo.Entries[i];
                        if (!entry.Supplied)
                        {
                            LocalLogger.Progress(LogLevel.Trace, String.Format("Provider {0} liefert kein Property {1}", entry.InputName, entry.Property));
                        }
                        else if (!includedList.Contains(entry.Property))
                        {
                            T value = null;
                            // TryGetValue leaves value null when the provider is absent.
                            if (!values.TryGetValue(entry.InputName, out value))
                            {
                                if (mappingDo.AllowFallback)
                                {
                                    LocalLogger.Progress(LogLevel.Trace, String.Format("Provider {0} nicht vorhanden, versuche Fallback", entry.InputName));
                                    // Example: X is mapped from A and B and A is absent, so the
                                    // scan finds B's entry, whose type has X, and takes B's
                                    // object. If no candidate is present, value stays null and
                                    // reading an instance property from it below throws into the
                                    // catch.
                                    for (int iFallback = 0; iFallback < mappingDo.Entries.Count; ++iFallback)
                                    {
                                        if (iFallback == i)
                                        {
                                            continue;
                                        }
                                        PropertyInfo propInfo = mappingDo.Entries[iFallback].InputType.GetProperty(entry.Property);
                                        if (propInfo != null && values.TryGetValue(mappingDo.Entries[iFallback].InputName, out value))
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    LocalLogger.Progress(LogLevel.Error, String.Format("Provider {0} nicht vorhanden, Fallback abgeschaltet", entry.InputName));
                                    merged = null;
                                    result = ErrorCode.Invalid;
                                    break;
                                }
                            }

                            // Always read through this entry's own InputType, even when value came
                            // from a fallback provider.
                            PropertyInfo inProp = entry.InputType.GetProperty(entry.Property);
                            if (inProp == null)
                            {
                                LocalLogger.Progress(LogLevel.Error, String.Format("Keine passende GetProperty für {0} im Quellobjekt gefunden", entry.Property));
                                merged = null;
                                result = ErrorCode.Invalid;
                                break;
                            }

                            PropertyInfo outProp = mappingDo.ReturnType.GetProperty(entry.Property);
                            if (outProp == null)
                            {
                                LocalLogger.Progress(LogLevel.Error, String.Format("Keine passende SetProperty für {0} im Zielobjekt gefunden", entry.Property));
                                merged = null;
                                result = ErrorCode.Invalid;
                                break;
                            }

                            // Reads from the provider object and writes into the new instance;
                            // reflection errors such as a type mismatch or a read-only target
                            // property end in the catch.
                            outProp.SetValue(merged, inProp.GetValue(value, null), null);
                            // Marks the property as filled so that entries from lower-priority
                            // providers for it are skipped.
                            includedList.Add(entry.Property);
                        }
                    }

                    // Success needs as many filled properties as there are distinct supplied properties, so this check
                    // also rejects a loop that a break ended early.
                    if (entryCount == includedList.Count)
                    {
                        LocalLogger.Progress(LogLevel.Trace, "Alle Properties befuellt");
                        result = ErrorCode.OK;
                    }
                    else
                    {
                        LocalLogger.Progress(LogLevel.Error, "Nicht alle Properties befuellt");
                        merged = null;
                        result = ErrorCode.Invalid;
                    }
                }
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                merged = null;
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }
    }
}
