/*
 * Builds cache keys as "Interface.Method#" followed by a SHA-1 hex digest of the arguments written
 * as text. It also keeps a table of the return types registered for each "Interface.Method".
 * TryGetMethodName uses that table to tell, from a key and a requested type, whether the key
 * belongs to a registered method. The argument text uses invariant culture and includes type
 * names, so a given call yields the same key in every process and run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurement.Support;

namespace WELTADOR.Taurus.DataProcurement.Implementation
{
    /// <summary>
    /// Schlüsselbildung des Caches und Verzeichnis der gecachten Methoden mit ihren Rückgabetypen.
    /// Ein Schlüssel ist "Interface.Methode#Hash der Argumente" und in jedem Prozess gleich.
    /// </summary>
    public class CacheSupport
    {
        private static ThreadSafeType<CacheSupport> singleton = new ThreadSafeType<CacheSupport>();

        /// <summary>
        /// "Interface.Methode" -> Rückgabetypen der registrierten Überladungen
        /// </summary>
        private ThreadSafeDictionary<string, List<string>> cachedMethods = new ThreadSafeDictionary<string, List<string>>();

        private CacheSupport()
        {
        }

        public static CacheSupport GetInstance()
        {
            if (singleton.Value == null)
            {
                singleton.Value = new CacheSupport();
            }
            return singleton.Value;
        }

        /// <summary>
        /// Bildet den Cache-Schlüssel eines Aufrufs aus Interface, Methode und Argumenten.
        /// </summary>
        public static string CalcKeyHash(string interfaceName, string methodName, params object[] args)
        {
            StringBuilder text = new StringBuilder();
            // args is itself an object[] and is written as a list, e.g. (5, "a") becomes
            // "System.Object[]:[System.Int32:5;System.String:a;];", while a null array becomes
            // "null;".
            AppendValue(text, args);
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
                // BitConverter gives uppercase byte pairs joined by dashes; removing the dashes
                // leaves 40 hex characters after the '#'.
                return interfaceName + "." + methodName + "#" + BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Liefert "Interface.Methode" des Schlüssels, wenn diese Methode mit dem Rückgabetyp
        /// typeFullName registriert ist, sonst null.
        /// </summary>
        public string TryGetMethodName(string key, string typeFullName)
        {
            LocalLogger.Enter(key, typeFullName);
            string result = null;
            // Splits at the first '#'. A null key, a key without '#' or a key starting with '#'
            // gives null.
            int index = key == null ? -1 : key.IndexOf('#');
            if (index > 0)
            {
                string name = key.Substring(0, index);
                List<string> returnTypes;
                // The reader lock covers Contains too, because the inner List is changed by
                // AddMethod under the writer lock and has no lock of its own.
                using (cachedMethods.ReaderLock())
                {
                    if (cachedMethods.TryGetValue(name, out returnTypes) && returnTypes.Contains(typeFullName))
                    {
                        result = name;
                    }
                }
            }
            LocalLogger.Leave(result, key, typeFullName);
            return result;
        }

        /// <summary>
        /// Registriert eine gecachte Methode mit ihrem Rückgabetyp.
        /// </summary>
        public ErrorCode AddMethod(string interfaceName, string methodName, string returnType)
        {
            LocalLogger.Enter(interfaceName, methodName, returnType);
            string name = interfaceName + "." + methodName;
            // Holding the writer lock makes lookup, creation and insertion one step, so concurrent
            // registrations of the same name end up in one list; a return type that is already
            // listed is not added twice.
            using (cachedMethods.WriterLock())
            {
                List<string> returnTypes;
                if (!cachedMethods.TryGetValue(name, out returnTypes))
                {
                    returnTypes = new List<string>();
                    cachedMethods.Add(name, returnTypes);
                }
                if (!returnTypes.Contains(returnType))
                {
                    returnTypes.Add(returnType);
                }
            }
            LocalLogger.Leave(ErrorCode.OK, interfaceName, methodName, returnType);
            return ErrorCode.OK;
        }

        /// <summary>
        /// Schreibt einen Wert eindeutig als Text: einfache Werte invariant, Aufzählungen
        /// elementweise, andere Objekte als XML oder, wo das nicht geht, über ToString.
        /// </summary>
        private static void AppendValue(StringBuilder text, object value)
        {
            if (value == null)
            {
                text.Append("null;");
                return;
            }
            Type type = value.GetType();
            // The type name keeps equal-looking values of different types apart, e.g. 5 as Int32
            // and 5 as Int64.
            text.Append(type.FullName).Append(':');
            // Strings are caught here, before the IEnumerable branch, so they are written whole
            // rather than character by character.
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime)
            {
                // Invariant culture keeps the text independent of machine settings, e.g. 1.5 never
                // becomes "1,5".
                text.Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append(';');
                return;
            }
            // Collections, including dictionaries and nested arrays, are written recursively,
            // element by element, inside brackets.
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                text.Append('[');
                foreach (object item in items)
                {
                    AppendValue(text, item);
                }
                text.Append("];");
                return;
            }
            try
            {
                using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    // Text is appended only after Serialize succeeds, so a failed attempt leaves
                    // no partial XML in the key text.
                    new XmlSerializer(type).Serialize(writer, value);
                    text.Append(writer.ToString());
                }
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer signals unsupported types with InvalidOperationException. ToString
                // is used instead, which for a type without an override gives only the type name,
                // so differing values of such a type produce the same key.
                text.Append(value.ToString());
            }
            text.Append(';');
        }
    }
}
