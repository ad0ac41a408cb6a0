using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Security;

using WELTADOR.Common;
using WELTADOR.Common.Configuration;
using WELTADOR.Common.Logger;
using WELTADOR.Argo.Application;
using WELTADOR.Taurus.DataProcurementProvider.Interface;

namespace WELTADOR.Taurus.DataProcurement.DataEmulator
{
    /// <summary>
    /// Emuliert über XML-Konfigurationen vorbestimmte Daten.<br />
    /// 
    /// Individuelle Konfigurationen können in der Datei <i>DataEmulator.xml</i>
    /// im Verzeichnis <i>DataProcurement\cfg</i> im Installationsverzeichnis
    /// von WELTADOR vorgenommen werden. Nur im Falle einer korrekten Konfiguration
    /// werden in den Datenobjekten die voreingestellten Werte ersetzt, sonst
    /// bleiben die alten Werte erhalten.
    /// </summary>
    public sealed class Emulator : PluginBase, IDataProcurementEmulator
    {
        private const string configFileName = "DataEmulator.xml";
        private const string configFolder = @"DataProcurement\cfg";
        private XmlDocument xmlDocument = null;
        /// <summary>
        /// MinValue differs from any real write time, so the first call always proceeds past the
        /// timestamp comparison.
        /// </summary>
        private DateTime lastConfigurationTimeStamp = DateTime.MinValue;

        #region IArgo members

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public Emulator()
        {
        }

        /// <summary>
        /// Initialisiert das Plugin.
        /// </summary>
        public override void Initialize(IArgoInternal argo, string id, string configFileName, PluginGraphicDO settings)
        {
            base.Initialize(argo, id, configFileName, settings);
        }

        /// <summary>
        /// Startet das Herunterfahren des Plugins.
        /// </summary>
        public override void StartShutdown()
        {
            // The timestamp is not reset, so after this no values are emulated until the file's
            // write time changes.
            xmlDocument = null;

            base.StartShutdown();
        }

        #endregion

        #region IDataProcurementEmulator members

        /// <summary>
        /// Mit XML-Daten aufgefüllte Datenstruktur.<br />
        /// 
        /// Je Datenobjekttyp (Klasse oder Struktur) muss als Klassenname der
        /// Typ einschließlich der namensbildenden Namensräume angegeben werden.
        /// Der Name der Assemblydatei muss zusätzlich angegeben werden.<br />
        /// 
        /// Beispiel:<br />
        /// <![CDATA[<WELTADOR.Taurus.DataProcurementProvider.Interface.DO.ICrossDataGetMES
        ///     functionID="Get_MES_Data"
        ///     ClassName="WELTADOR.Taurus.DataProcurementProvider.DO.CrossDataGetMES"
        ///     ClassAssembly="WELTADOR.Taurus.DataProcurementProvider.exe">
        ///     <value name="PackID"></value>
        ///     <value name="Barcode">0123456789ABCDEF</value>
        ///     <value name="Traceable">true</value>
        /// </WELTADOR.Taurus.DataProcurementProvider.Interface.DO.ICrossDataGetMES>
        /// ]]>
        /// </summary>
        /// <param name="dataObject">Zu emulierende Datenstruktur</param>
        /// <param name="functionID">Funktionskennung, für die ggf. die Datenfelder bzw. -eigenschaften entsprechend ersetzt werden sollen</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="dataObject"/> ist <see langword="null"/> (<see cref="T:Nothing"/> in Visual Basic)</exception>
        void IDataProcurementEmulator.CompletePresetData(object dataObject, string functionID)
        {
            const string sourceFile = @"DataEmulator\Emulator.cs";

            LocalLogger.Enter(sourceFile, new object[] { dataObject, functionID }, "IDataProcurementEmulator.CompletePresetData", "Emulator");

            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            EnsureLoadedConfiguration();

            // Null means there is no usable configuration, and the object is left as it is.
            if(xmlDocument != null)
            {
                // The lookup uses the runtime type of the object, first by full name, then by
                // short name.
                XmlNode node = FindClassNode(dataObject.GetType(), functionID);

                if(node == null)
                {
                    // Without a matching element the object stays unchanged.
                    return;
                }

                FillDataItems(dataObject, node);
            }

            LocalLogger.Leave("void", sourceFile, new object[] { dataObject, functionID }, "IDataProcurementEmulator.CompletePresetData", "Emulator");
        }

        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Stellt sicher, dass die aktuell gültige Konfiguration genutzt wird.<br />
        /// 
        /// Nach Prüfung der Datei wird diese ggf. neu geladen.
        /// </summary>
        private void EnsureLoadedConfiguration()
        {
            // Resolves to DataProcurement\cfg\DataEmulator.xml below the "oem" path.
            string filename = Path.Combine(Path.Combine(Pathfinder.GetPath("oem"), configFolder), configFileName);
            DateTime timestamp = lastConfigurationTimeStamp;

            try
            {
                timestamp = File.GetLastWriteTime(filename);
            }
            catch (Exception ex)
            {
                // Whatever the failure, the configuration is dropped first. IO, access and
                // unsupported-path errors then end quietly with nothing emulated; all other
                // exceptions propagate.
                xmlDocument = null;

                if (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException)
                {
                    return;
                }

                throw;
            }

            // Only equality is tested, so any change of the write time causes a reload, even a
            // change to an earlier time.
            if (timestamp.CompareTo(lastConfigurationTimeStamp) == 0)
            {
                // Keep current configuration
                return;
            }

            // The timestamp is stored before validation, so a file that fails the check is not
            // re-read on every call. It is tried again only after its write time changes.
            lastConfigurationTimeStamp = timestamp;

            IConfiguration checker = new ConfigurationChecker();

            ConfigurationErrorEntry[] entries;

            // A failed check returns before xmlDocument is touched, so the previously loaded
            // configuration stays in use.
            if (!checker.IsValidConfigurationFile(filename, out entries))
            {
                return;
            }

            // From here on the previous document is gone. A parse error leaves no configuration at
            // all rather than the old one.
            xmlDocument = new XmlDocument();

            try
            {
                xmlDocument.Load(filename);
            }
            catch (XmlException ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Progress(LogLevel.Critical, "Ausnahme beim Laden der Emulator-Konfiguration");

                xmlDocument = null;
            }
        }

        /// <summary>
        /// Ermittelt den zuständigen XML-Knoten für die gegebene Datenobjektklasse.<br />
        /// 
        /// Wenn als ClassName nur der unqualifizierte Name der Klasse angegeben wurde,
        /// wird in der gleichen Reihenfolge gesucht wie in der XML-Datei steht. Der erste
        /// Treffer gilt dann.
        /// 
        /// </summary>
        /// <param name="objectType">Typ des Datenobjekts, für das der XML-Knoten geholt werden soll</param>
        /// <param name="functionID">Funktionskennung, die den XML-Knoten auszeichnet</param>
        /// <returns>XML-Knoten, der im Folgenden für die Komplettierung des Datenobjekts verwendet wird.</returns>
        private XmlNode FindClassNode(Type objectType, string functionID)
        {
            XmlNode node = null;

            try
            {
                // GetElementsByTagName searches the whole document at any depth. The
                // namespace-qualified type name is used as the element name.
                XmlNodeList candidates = xmlDocument.GetElementsByTagName(objectType.FullName);

                // turn back to short name and try again
                if(candidates == null || candidates.Count == 0)
                {
                    // The short name is used only when no element with the full name exists at
                    // all.
                    candidates = xmlDocument.GetElementsByTagName(objectType.Name);
                }

                if(candidates != null)
                {
                    // Selection rule: an element whose functionID equals the requested one wins at
                    // once. Elements without functionID are fallbacks, and each one overwrites the
                    // previous, so the last in document order is kept. Elements with a different
                    // functionID are ignored. Example: A (no ID), B (ID "X"), C (no ID); "X" gives
                    // B, "Y" gives C. A null functionID only matches elements without the
                    // attribute.
                    foreach(XmlNode item in candidates)
                    {
                        string currentFunctionID = GetAttribute(item, "functionID");

                        if(string.IsNullOrEmpty(currentFunctionID))
                        {
                            node = item;
                        }
                        else if(currentFunctionID == functionID)
                        {
                            node = item;
                            break;
                        }
                    }
                }
            }
            catch(XmlException ex)
            {
                LocalLogger.Catch(ex, objectType, functionID);
                LocalLogger.Progress(LogLevel.Critical, "Ausnahme während der Ermittlung des zutreffenden XML-Knotens", objectType, functionID);

                node = null;
            }

            return node;
        }

        /// <summary>
        /// Holt die Eigenschaft aus dem XML-Knoten.
        /// </summary>
        /// <param name="node">XML-Knoten aus der die Eigenschaft geholt werden soll</param>
        /// <param name="attributeName">Name der Eigenschaft</param>
        /// <returns>Wert der Eigenschaft</returns>
        /// <exception cref="T:System.ArgumentNullException">Der einzusetzende Knoten oder der Name der Eigenschaft fehlt.</exception>
        private static string GetAttribute(XmlNode node, string attributeName)
        {
            if(node == null)
            {
                throw new ArgumentNullException("node");
            }

            if(string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            try
            {
                XmlAttribute attribute = node.Attributes[attributeName];

                if(attribute == null)
                {
                    // A missing attribute gives null; callers treat null and empty alike.
                    return null;
                }

                return attribute.Value;
            }
            catch(XmlException ex)
            {
                LocalLogger.Catch(ex, node, attributeName);
                LocalLogger.Progress(LogLevel.Critical, "Ausnahme bei der suche des Attributs " + attributeName, node, attributeName);
            }

            return null;
        }

        /// <summary>
        /// Füllt die Datenfelder/-eigenschaften mit den emulierten Daten auf.
        /// </summary>
        /// <param name="dataObject">Zu füllendes Datenobjekt</param>
        /// <param name="node">XML-Knoten aus dem die Daten für das Datenobjekt übernommen werden sollen.</param>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private void FillDataItems(object dataObject, XmlNode node)
        {
            // Only direct children named value with a non-empty name are collected, and a repeated
            // name keeps the last element. Names are matched against member names
            // case-sensitively.
            Dictionary<string, XmlNode> dataNodes = new Dictionary<string, XmlNode>();

            foreach(XmlNode item in node.ChildNodes)
            {
                // Find the node to the member of the data object
                if(item.Name != @"value")
                {
                    continue;
                }

                string itemName = GetAttribute(item, "name");

                if(!string.IsNullOrEmpty(itemName))
                {
                    dataNodes[itemName] = item;
                }
            }

            Type objectType = dataObject.GetType();

            PropertyInfo[] properties = objectType.GetProperties();

            // Properties are applied before fields.
            foreach(PropertyInfo property in properties)
            {
                if(dataNodes.ContainsKey(property.Name))
                {
                    SetProperty(dataObject, property, dataNodes[property.Name]);
                }
            }

            // Only public instance fields are considered.
            FieldInfo[] fields = objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField);

            foreach(FieldInfo field in fields)
            {
                if(dataNodes.ContainsKey(field.Name))
                {
                    SetField(dataObject, field, dataNodes[field.Name]);
                }
            }
        }

        /// <summary>
        /// Setze Eigenschaft aus Inhalt des XML-Knotens.
        /// </summary>
        /// <param name="dataObject">Objekt mit der zu setzenden Eigenschaft</param>
        /// <param name="property">Eigenschaftsbeschreibung</param>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <exception cref="T:System.ArgumentException">Die Eigenschaftsbeschreibung beschreibt keine Eigenschaft.</exception>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private void SetProperty(object dataObject, PropertyInfo property, XmlNode xmlNode)
        {
            if(property.MemberType != System.Reflection.MemberTypes.Property)
            {
                throw new ArgumentException("Typ des Klassenmitglieds muss Eigenschaft sein", "property");
            }

            MethodInfo setterMethod = property.GetSetMethod();

            // A property without a public setter cannot be filled and is skipped.
            if(setterMethod == null)
            {
                return;
            }

            ParameterInfo[] parameters = setterMethod.GetParameters();

            // Indexer setters take the index as well as the value, so they have more than one
            // parameter and are skipped.
            if(parameters.Length != 1)
            {
                return;
            }

            Type parameterType = parameters[0].ParameterType;

            try
            {
                // The current value is read so that class-typed members can carry its data over
                // into the new object.
                object originalValue = property.GetValue(dataObject, null);
                object value = CreatePropertyValue(parameterType, xmlNode, originalValue);
                property.SetValue(dataObject, value, null);
            }
            catch(Exception ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Eigenschaft {0} konnte nicht gesetzt werden aus Objekt vom\r\nTyp {1},\r\nund dem Wert aus dem XML-Knoten\r\n{2}", property.Name, dataObject.GetType().Name, xmlNode.OuterXml);

                // The listed reflection errors are logged at info level and swallowed, so the
                // remaining members are still filled. Exceptions from CreatePropertyValue pass
                // through here too. A setter that throws arrives as TargetInvocationException,
                // which is not listed, and is rethrown.
                if(ex is ArgumentException || ex is TargetParameterCountException || ex is MethodAccessException || ex is TargetException)
                {
                    LocalLogger.Log(LogLevel.Info, message, dataObject, property, xmlNode);
                    message = string.Format(CultureInfo.InvariantCulture, "Ausnahme vom Typ {0} ist aufgetreten", ex.GetType().Name);
                    LocalLogger.Log(LogLevel.Info, message, dataObject, property, xmlNode);
                }
                else
                {
                    LocalLogger.Catch(ex, dataObject, property, xmlNode);
                    LocalLogger.Log(LogLevel.Critical, message, dataObject, property, xmlNode);
                    throw;
                }
            }
        }

        /// <summary>
        /// Setze Datenfeld aus Inhalt des XML-Knotens.
        /// </summary>
        /// <param name="dataObject">Objekt mit der zu setzenden Eigenschaft</param>
        /// <param name="field">Feldsbeschreibung</param>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <exception cref="T:System.ArgumentException"><paramref name="field"/> beschreibt kein Datenfeld.</exception>
        /// <exception cref="T:System.OutOfMemoryException">Unzureichender freier Speicherplatz für die weitere Ausführung des Programms.</exception>
        private void SetField(object dataObject, FieldInfo field, XmlNode xmlNode)
        {
            if(field.MemberType != System.Reflection.MemberTypes.Field)
            {
                throw new ArgumentException("Typ des Klassenmitglieds muss Datenfeld sein", "field");
            }

            // Only the assignment below is guarded; exceptions from the conversion leave this
            // method directly.
            Type parameterType = field.FieldType;
            object originalValue = field.GetValue(dataObject);
            object value = CreatePropertyValue(parameterType, xmlNode, originalValue);

            try
            {
                field.SetValue(dataObject, value);
            }
            catch(Exception ex)
            {
                LocalLogger.Catch(ex, dataObject, field, xmlNode);
                string message = string.Format(CultureInfo.InvariantCulture, "Feld {0} kann nicht auf den durch {1} gegebenen Inhalt oder Wert gesetzt werden", field.Name, xmlNode.OuterXml);

                // Same policy as in SetProperty, but logged as a warning.
                if(ex is TargetException || ex is ArgumentException || ex is FieldAccessException)
                {
                    LocalLogger.Progress(LogLevel.Warning, message, dataObject, field, xmlNode);
                }
                else
                {
                    LocalLogger.Progress(LogLevel.Fatal, message, dataObject, field, xmlNode);
                    throw;
                }
            }
        }

        /// <summary>
        /// Erstellt das Objekt, Array oder die Aufzählung für den abgegebenen XML-Knoten.
        /// </summary>
        /// <param name="parameterType">Zu verwendender Datentyp</param>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <param name="priorValue">Falls vorhanden bisheriger Inhalt</param>
        /// <returns>Datenobjekt mit neuen Daten</returns>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private object CreatePropertyValue(Type parameterType, XmlNode xmlNode, object priorValue)
        {
            // IsAssignableFrom(typeof(string)) is true for string and for every type a string
            // converts to, such as object or IEnumerable<char>. Members of those types receive the
            // raw inner text.
            if(parameterType.IsAssignableFrom(typeof(string)))
            {
                return xmlNode.InnerText;
            }

            // Integer text is returned as int without being checked against the defined members.
            // Otherwise the trimmed text is compared case-insensitively with each member name.
            // Example: "2" gives 2 and " red " matches Red, while a combination like "Red, Blue"
            // matches nothing and gives null.
            if(parameterType.IsEnum)
            {
                int enumItem;
                bool converted = int.TryParse(xmlNode.InnerText, out enumItem);

                if(converted)
                {
                    return enumItem;
                }

                Array enumItems = Enum.GetValues(parameterType);

                string enumText = xmlNode.InnerText.Trim();

                foreach(object item in enumItems)
                {
                    if(enumText.Equals(item.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }

                return null;
            }
            else if(parameterType.IsValueType)
            {
                // Empty text yields null without a parse attempt. Nullable<T> is a value type as
                // well, so it is handled in this branch, not the generic one, and parsed as T.
                parameterType = Nullable.GetUnderlyingType(parameterType) ?? parameterType;

                if(!string.IsNullOrEmpty(xmlNode.InnerText))
                {
                    // Attempts go in this order: Parse(string, IFormatProvider) with the invariant
                    // culture, then Parse(string), then a constructor taking a string. With the
                    // first, "1.5" for a double is read with '.' as decimal separator whatever the
                    // machine culture.
                    MethodInfo convertMethod = parameterType.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string), typeof(IFormatProvider) }, null);

                    try
                    {
                        if(convertMethod != null)
                        {
                            return convertMethod.Invoke(null, new object[] { xmlNode.InnerText, CultureInfo.InvariantCulture });
                        }

                        convertMethod = parameterType.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string) }, null);

                        if(convertMethod != null)
                        {
                            return convertMethod.Invoke(null, new object[] { xmlNode.InnerText });
                        }

                        ConstructorInfo constructorInfo = parameterType.GetConstructor(new Type[] { typeof(string) });

                        if(constructorInfo != null)
                        {
                            return constructorInfo.Invoke(new object[] { xmlNode.InnerText });
                        }
                    }
                    catch(Exception ex)
                    {
                        // MethodInfo.Invoke wraps exceptions thrown by Parse in
                        // TargetInvocationException, so malformed text such as "abc" for an int
                        // arrives as that type. The listed types are logged as a warning and yield
                        // null; any other exception propagates.
                        if(ex is ArgumentException || ex is FormatException || ex is TargetException || ex is TargetInvocationException || ex is System.Reflection.TargetParameterCountException || ex is MethodAccessException || ex is InvalidOperationException || ex is SecurityException)
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, "Der Inhalt {0} kann nicht in den Typ {1} konvertiert werden", xmlNode.InnerText, parameterType.Name);
                            LocalLogger.Log(LogLevel.Warning, message, parameterType, xmlNode, priorValue);

                            return null;
                        }

                        throw;
                    }
                }

                return null;
            }
            else if(parameterType.IsArray)
            {
                // Arrays and generic types are tested before the class branch. Both are classes
                // too and would otherwise reach CreateClassObject.
                return CreateArrayObject(parameterType, xmlNode);
            }
            else if(parameterType.IsGenericType)
            {
                return CreateGenericObject(parameterType, xmlNode);
            }
            else if(parameterType.IsInterface || parameterType.IsClass)
            {
                // The created type comes from the node's ClassName and ClassAssembly attributes,
                // not from parameterType.
                return CreateClassObject(xmlNode, priorValue);
            }

            return null;
        }

        /// <summary>
        /// Setzt den Klassenwert aus dem angegeben Wert und ggf. über den XML-Knoten.
        /// </summary>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <param name="priorValue">Falls vorhanden bisheriger Inhalt</param>
        /// <returns>Datenobjekt mit neuen Daten</returns>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private object CreateClassObject(XmlNode xmlNode, object priorValue)
        {
            string qualifiedName = GetAttribute(xmlNode, "ClassName");
            string assemblyFile = GetAttribute(xmlNode, "ClassAssembly");

            // Without ClassName and ClassAssembly no object can be created.
            if(string.IsNullOrEmpty(qualifiedName) || string.IsNullOrEmpty(assemblyFile))
            {
                return null;
            }

            object value = CreateDataObject(qualifiedName, assemblyFile, xmlNode.InnerText);

            // When an old value exists, its public properties and fields are copied by name onto
            // the new object. The XML values are applied afterwards, so they win, and members the
            // XML does not name keep their old content.
            if(priorValue != null && value != null)
            {
                Type objectType = priorValue.GetType();
                PropertyInfo[] priorProperties = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                // Copy over some data from the prior object
                Type valueType = value.GetType();
                PropertyInfo[] properties = valueType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);

                foreach(PropertyInfo item in properties)
                {
                    foreach(PropertyInfo priorItem in priorProperties)
                    {
                        // Read-only target properties are skipped.
                        if(item.CanWrite && priorItem.Name == item.Name)
                        {
                            object priorSourceValue = priorItem.GetValue(priorValue, null);
                            item.SetValue(value, priorSourceValue, null);
                            break;
                        }
                    }
                }

                FieldInfo[] priorFields = objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField);

                FieldInfo[] fields = valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetField);

                foreach(FieldInfo item in fields)
                {
                    foreach(FieldInfo priorItem in priorFields)
                    {
                        // readonly fields cannot be assigned and are skipped.
                        if(item.IsInitOnly)
                        {
                            continue;
                        }

                        if(priorItem.Name == item.Name)
                        {
                            object priorSourceValue = priorItem.GetValue(priorValue);
                            item.SetValue(value, priorSourceValue);
                            break;
                        }
                    }
                }
            }

            // Only nested value elements have an effect in FillDataItems. A node holding just text
            // leaves the object as constructed.
            if(value != null && xmlNode.HasChildNodes)
            {
                FillDataItems(value, xmlNode);
            }

            return value;
        }

        /// <summary>
        /// Erstellt ein Array-Objekt aus dem angegeben Wert und ggf. dem XML-Knoten.
        /// </summary>
        /// <param name="parameterType">Zu verwendender Datentyp</param>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <returns>Datenobjekt mit neuen Daten</returns>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private object CreateArrayObject(Type parameterType, XmlNode xmlNode)
        {
            string className = GetAttribute(xmlNode, "ClassName");
            string assemblyName = GetAttribute(xmlNode, "ClassAssembly");

            // ClassName and ClassAssembly are both required, and the element type is taken from
            // them. ClassName must be the full type name because Assembly.GetType matches it
            // exactly.
            if(string.IsNullOrEmpty(className) || string.IsNullOrEmpty(assemblyName))
            {
                return null;
            }

            Assembly assembly = GetAssembly(assemblyName);

            if(assembly == null)
            {
                return null;
            }

            Type typeForValue = assembly.GetType(className);

            if(typeForValue == null)
            {
                return null;
            }

            // Arrays have a fixed length, so the value children are counted first. Other child
            // nodes such as comments are not counted; three value elements and one comment give
            // length 3.
            int arrayCount = 0;

            foreach(XmlNode item in xmlNode.ChildNodes)
            {
                if(item.Name != "value")
                {
                    continue;
                }

                arrayCount++;
            }

            // Array types expose a constructor that takes the length as an int.
            ConstructorInfo constructor = parameterType.GetConstructor(new Type[] { typeof(int) });
            object array = constructor.Invoke(new object[] { arrayCount });

            // i counts only value elements, so it stays in step with arrayCount.
            int i = 0;

            foreach(XmlNode item in xmlNode.ChildNodes)
            {
                if(item.Name != "value")
                {
                    continue;
                }

                string innerText = item.HasChildNodes ? null : item.InnerText;
                object value = CreateDataObject(className, assemblyName, innerText);

                // An element type that CreateDataObject cannot build gives a null element.
                if(value != null)
                {
                    FillDataItems(value, item);
                }

                parameterType.InvokeMember("SetValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, array, new object[] { value, i }, CultureInfo.InvariantCulture);
                i++;
            }

            return array;
        }

        /// <summary>
        /// Erstellt ein generisches Objekt (Liste) aus dem angegeben Wert und ggf. dem XML-Knoten.
        /// </summary>
        /// <param name="parameterType">Zu verwendender Datentyp</param>
        /// <param name="xmlNode">XML-Knoten aus dem die Daten entnommen werden sollen</param>
        /// <returns>Datenobjekt mit neuen Daten</returns>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private object CreateGenericObject(Type parameterType, XmlNode xmlNode)
        {
            string className = GetAttribute(xmlNode, "ClassName");
            string assemblyName = GetAttribute(xmlNode, "ClassAssembly");
            string innerClassName = GetAttribute(xmlNode, "InnerClassName");
            string innerAssemblyName = GetAttribute(xmlNode, "InnerClassAssembly");

            if(string.IsNullOrEmpty(className) || string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(innerClassName) || string.IsNullOrEmpty(innerAssemblyName))
            {
                LocalLogger.Progress(LogLevel.Warning, "Objekt kann nicht angelegt werden aus dem Knoten\r\n" + xmlNode.OuterXml, parameterType, xmlNode);
                return null;
            }

            // Both assemblies must already be loaded. On .NET Framework, List<T> and the built-in
            // types live in mscorlib.dll.
            Assembly assembly = GetAssembly(assemblyName);
            Assembly innerAssembly = GetAssembly(innerAssemblyName);

            if(assembly == null || innerAssembly == null)
            {
                return null;
            }

            Type[] genericTypes = assembly.GetTypes();
            Type genericType = null;

            foreach(Type item in genericTypes)
            {
                // Matching is an ordinal suffix test, and the first type in assembly order wins. A
                // generic definition needs its arity suffix: "List`1" matches
                // System.Collections.Generic.List`1.
                if(item.FullName.EndsWith(className, StringComparison.Ordinal))
                {
                    genericType = item;
                    break;
                }
            }

            if(genericType == null)
            {
                return null;
            }

            Type[] types = innerAssembly.GetTypes();
            Type type = null;

            foreach(Type item in types)
            {
                // The item type uses the same suffix rule. "Int32" is also a suffix of
                // "System.UInt32", so giving "System.Int32" avoids depending on type order.
                if(item.FullName.EndsWith(innerClassName, StringComparison.Ordinal))
                {
                    type = item;
                    break;
                }
            }

            if(type == null)
            {
                return null;
            }

            Type resultType = genericType.MakeGenericType(new Type[] { type });

            if(resultType == null)
            {
                return null;
            }

            // The constructed list type needs a public parameterless constructor.
            ConstructorInfo constructor = resultType.GetConstructor(Type.EmptyTypes);
            object list = constructor.Invoke(new object[0]);

            if(list == null)
            {
                return null;
            }

            // Items are added only if the member's declared type can be assigned to IList<T>, e.g.
            // List<T> or IList<T>. Otherwise the list is returned empty.
            Type lookupInterface = typeof(IList<>).MakeGenericType(new Type[] { type });

            if(lookupInterface.IsAssignableFrom(parameterType))
            {
                foreach(XmlNode itemNode in xmlNode)
                {
                    if(itemNode.Name != "value")
                    {
                        continue;
                    }

                    // Each value element is converted with the item type and no prior value.
                    object item = CreatePropertyValue(type, itemNode, null);
                    resultType.InvokeMember("Add", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, list, new object[] { item });
                }
            }

            return list;
        }

        /// <summary>
        /// Erstellt ein Datenobjekt anhand des angegebenen Namens aus der zugehörigen Assemblydatei.
        /// </summary>
        /// <param name="qualifiedName">Klassenname inklusive aller namensbildenden Namensräume</param>
        /// <param name="assemblyFile">Name der Assemblydatei (ohne Pfad)</param>
        /// <param name="initialization">Initialisierungswert</param>
        /// <returns>Datenobjekt</returns>
        /// <exception cref="T:System.OutOfMemoryException">There is insufficient free memory to continue execution of the program.</exception>
        private static object CreateDataObject(string qualifiedName, string assemblyFile, string initialization)
        {
            Assembly assembly = GetAssembly(assemblyFile);

            if(assembly == null)
            {
                return null;
            }

            Type type = assembly.GetType(qualifiedName);

            if(type == null)
            {
                return null;
            }

            ConstructorInfo constructor = null;
            object[] arguments = null;

            // A constructor taking a string is preferred when text is present. Otherwise, or if no
            // such constructor exists, the parameterless one is used, and without either the
            // result is null.
            if(!string.IsNullOrEmpty(initialization))
            {
                constructor = type.GetConstructor(new Type[] { typeof(string) });

                if(constructor != null)
                {
                    arguments = new object[] { initialization };
                }
            }

            if(constructor == null)
            {
                constructor = type.GetConstructor(Type.EmptyTypes);
                arguments = new object[] { };
            }

            if(constructor == null)
            {
                return null;
            }

            object resultObject;
            
            try
            {
                resultObject = constructor.Invoke(arguments);
            }
            catch(Exception ex)
            {
                LocalLogger.Catch(ex, qualifiedName, assemblyFile, initialization);

                string message = string.Format(CultureInfo.InvariantCulture, "Objekt vom Typ{0} kann nicht erstellt werden", qualifiedName);

                // Constructor exceptions arrive wrapped in TargetInvocationException. The listed
                // types are logged as a warning and give null; others are rethrown.
                if(ex is TargetInvocationException || ex is NotSupportedException ||ex is MethodAccessException || ex is ArgumentException || ex is MemberAccessException || ex is SecurityException || ex is TargetParameterCountException)
                {
                    LocalLogger.Progress(LogLevel.Warning, message, qualifiedName, assemblyFile, initialization);
                    resultObject = null;
                }
                else
                {
                    LocalLogger.Progress(LogLevel.Fatal, message, qualifiedName, assemblyFile, initialization);
                    throw;
                }
            }

            return resultObject;
        }

        /// <summary>
        /// Find assembly in the application domain.
        /// </summary>
        /// <param name="assemblyFile">File name of the assembly (may have path)</param>
        /// <returns>Assembly that has been found or <c>null</c> (<c>Nothing</c> in Visual Basic).</returns>
        private static Assembly GetAssembly(string assemblyFile)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach(Assembly item in assemblies)
            {
                // Only assemblies already loaded in the domain are searched; nothing is loaded
                // from disk. The match is a case-insensitive suffix of the location and the first
                // hit in domain order wins, so "a.dll" would also match "...\data.dll".
                // Dynamic assemblies have no location and are skipped.
                if(!item.IsDynamic && item.Location.EndsWith(assemblyFile, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }

            return null;
        }
        #endregion
    }
}
