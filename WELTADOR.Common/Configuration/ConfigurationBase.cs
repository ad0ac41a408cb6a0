/*
 * Validates XML configuration files and texts against every .xsd schema embedded as a manifest
 * resource in the assembly of the concrete configuration class. GetSchemaDefinitions returns the
 * schema texts, optionally narrowed by a name fragment. IsValidConfigurationFile builds reader
 * settings from all schemas and reads the whole file, collecting each problem as a
 * ConfigurationErrorEntry. IsValidConfigurationText writes the text to a temporary file and
 * validates that file. A missing file, denied access or an assembly without schemas becomes an
 * entry, not an exception. The class is a MarshalByRefObject, so callers in another AppDomain use
 * it through a proxy and receive serializable entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

namespace WELTADOR.Common.Configuration
{
    /// <summary>
    /// Prüft Konfigurationsdateien gegen die als Ressource eingebetteten XSD-Schemata der Assembly
    /// in asm; jeder Verstoß wird als ConfigurationErrorEntry mit Datei, Zeile und Spalte gemeldet.
    /// </summary>
    public class ConfigurationBase : MarshalByRefObject, IConfiguration
    {
        /// <summary>
        /// Die Assembly, deren Schemata gelten.
        /// </summary>
        protected Assembly asm;

        public ConfigurationBase()
        {
            // GetType() yields the runtime type, so a subclass in a plugin assembly validates
            // against that plugin's own embedded schemas, not this assembly's.
            asm = GetType().Assembly;
        }

        /// <summary>
        /// Die Texte der Schemata, deren Ressourcenname configClass enthält, sonst aller Schemata.
        /// </summary>
        public virtual string[] GetSchemaDefinitions(string configClass)
        {
            List<string> all = new List<string>();
            List<string> matching = new List<string>();
            foreach (string name in SchemaResourceNames())
            {
                using (StreamReader reader = new StreamReader(asm.GetManifestResourceStream(name)))
                {
                    string text = reader.ReadToEnd();
                    all.Add(text);
                    if (!string.IsNullOrEmpty(configClass) && name.IndexOf(configClass, StringComparison.OrdinalIgnoreCase) >= 0)
                        matching.Add(text);
                }
            }
            if (all.Count == 0)
                throw new InvalidOperationException("Keine Schema-Ressource in " + asm.GetName().Name);
            return (matching.Count > 0 ? matching : all).ToArray();
        }

        public virtual bool IsValidConfigurationFile(string configurationFile, out ConfigurationErrorEntry[] results)
        {
            List<ConfigurationErrorEntry> errors = new List<ConfigurationErrorEntry>();
            try
            {
                using (XmlReader reader = XmlReader.Create(configurationFile, CreateSettings(configurationFile, errors)))
                {
                    // Validation happens only while reading, so the loop must consume the whole
                    // document; the handler set up in CreateSettings fills errors as a side
                    // effect.
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                errors.Add(CreateEntry(configurationFile, ex.Message, ex.LineNumber, ex.LinePosition));
            }
            catch (Exception ex)
            {
                // CreateSettings runs inside this try, so "no schema resource"
                // (InvalidOperationException) is reported as an entry with position 0,0, like a
                // missing or locked file. Other exceptions propagate.
                if (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
                    errors.Add(CreateEntry(configurationFile, ex.Message, 0, 0));
                else
                    throw;
            }
            results = errors.ToArray();
            // Warnings reach the same handler because of ReportValidationWarnings, so a file with
            // only warnings is also reported as invalid.
            return results.Length == 0;
        }

        public virtual bool IsValidConfigurationFile(string configurationFile, string configClass, out ConfigurationErrorEntry[] results)
        {
            // Validates against all embedded schemas, exactly as the two-argument overload does.
            return IsValidConfigurationFile(configurationFile, out results);
        }

        public virtual bool IsValidConfigurationText(string configurationContents, string configClass, out ConfigurationErrorEntry[] results)
        {
            // Entries produced from text name this temporary file, not a real configuration path.
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, configurationContents);
                return IsValidConfigurationFile(file, configClass, out results);
            }
            finally
            {
                // The finally block removes the temporary file even when validation throws.
                File.Delete(file);
            }
        }

        private IEnumerable<string> SchemaResourceNames()
        {
            foreach (string name in asm.GetManifestResourceNames())
            {
                if (name.EndsWith(".xsd", StringComparison.OrdinalIgnoreCase))
                    yield return name;
            }
        }

        private XmlReaderSettings CreateSettings(string configurationFile, List<ConfigurationErrorEntry> errors)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // With this flag, schema warnings such as an element that no schema declares are
            // collected, not just errors.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            bool found = false;
            foreach (string name in SchemaResourceNames())
            {
                using (Stream stream = asm.GetManifestResourceStream(name))
                {
                    settings.Schemas.Add(XmlSchema.Read(stream, null));
                    found = true;
                }
            }
            if (!found)
                throw new InvalidOperationException("Keine Schema-Ressource in " + asm.GetName().Name);
            // The closure captures errors and configurationFile, so each settings object reports
            // into the list of the call that created it. args.Exception may be null, and then the
            // position is 0,0.
            settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs args)
            {
                int line = args.Exception != null ? args.Exception.LineNumber : 0;
                int column = args.Exception != null ? args.Exception.LinePosition : 0;
                errors.Add(CreateEntry(configurationFile, args.Message, line, column));
            };
            return settings;
        }

        private static ConfigurationErrorEntry CreateEntry(string file, string message, int line, int column)
        {
            ConfigurationErrorEntry entry = new ConfigurationErrorEntry();
            entry.FileName = file;
            entry.Message = new StringKit();
            entry.Message.startText = message;
            entry.Line = line;
            entry.Column = column;
            return entry;
        }
    }
}
