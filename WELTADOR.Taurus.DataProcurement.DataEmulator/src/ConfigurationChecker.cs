/*
 * Checks DataEmulator configuration files against an XML schema embedded in the running assembly,
 * in a resource whose name ends with DataEmulator.xsd. The class derives from MarshalByRefObject,
 * so callers in another application domain can use this check and the schema text through
 * IConfiguration. A validation call locks validationLocker, attaches CollectErrorsEventHandler as
 * the extra handler and runs SchemaValidate, which loads the schema and then reads the file
 * through a validating XmlReader. The two private validation handlers log each problem, clear
 * isXmlFileValid and pass the event on, so the collector fills errorEntries, which the caller
 * receives as an array. The remoting lease settings decide how long a remote instance lives
 * between calls.
 */
namespace WELTADOR.Taurus.DataProcurement.DataEmulator
{
	#region Using directives

        using System;
        using System.Collections.Generic;
        using System.IO;
        using System.Reflection;
        using System.Runtime.Remoting.Lifetime;
        using System.Text;
        using System.Xml;
        using System.Xml.Schema;
        using System.Xml.XPath;

        using WELTADOR.Common.Configuration;
        using WELTADOR.Common.Data;
        using WELTADOR.Common.Logger;
    #endregion

    #region ConfigurationChecker

    /// <summary>Schnittstelle für die Konfigurationsprüfung eines XML-Files.</summary>
    public sealed class ConfigurationChecker : MarshalByRefObject, IConfiguration
    {
        #region Fields

            /// <summary>Die aktuell zu validierende Datei.</summary>
            private string validatedFile = null;

            /// <summary>Gibt an, ob die gerade verarbeitete XML-Datei gültig ist.</summary>
            /// <remarks>Ist der Wert dieser Variablen <see langword="false"/>, ist die Datei ungültig.</remarks>
            private bool isXmlFileValid;

            /// <summary>Zusätzlicher Ereignishandler, der bei jedem Validierungsfehler aufgerufen wird, oder
            /// <see langword="null"/>.</summary>
            private ValidationEventHandler additionalEventHandler = null;

            /// <summary>Liste der Fehler, die aufgetreten sind. Wird von CollectErrorsEventHandler verwendet</summary>
            private List<ConfigurationErrorEntry> errorEntries;

            /// <summary>Dieses Objekt dient als Mittel zur wechselseitigen Sperrung von Ressourcen aller Arten.</summary>
            private object validationLocker = new object();

        #endregion Fields

        #region Methods
            #region Private methods

                /// <summary>Verwendet ein entsprechendes XML-Schema, um die angegebene XML-Datei zu validieren.</summary>
                /// <param name="filePath">Der zu validierende Dateipfad.</param>
                /// <returns><see langword="true"/>, wenn die angegebene Datei gültig ist; andernfalls
                /// <see langword="false"/>.</returns>
                /// <exception cref="ArgumentNullException"><paramref name="filePath"/> ist
                /// <see langword="null"/>.</exception>
                /// <exception cref="ArgumentException"><paramref name="filePath"/> ist <see cref="String.Empty"/>.
                /// -oder- <paramref name="filePath"/> enthält ungültige Pfadzeichen.</exception>
                /// <exception cref="NotSupportedException"><paramref name="filePath"/> enthält eine inkorrekte
                /// oder nicht unterstützte Pfadbezeichnung.</exception>
                private bool SchemaValidate(
                    string filePath)
                {
                    // Stays false unless the file is read at least once without an XmlException;
                    // after reading it is also combined with isXmlFileValid, which the validation
                    // handlers can clear.
                    bool isValidConfig = false;
                    // Every embedded resource name of this assembly is searched; the first one
                    // ending with DataEmulator.xsd, compared case-insensitively, supplies the
                    // schema.
                    string[] resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                    XmlSchema schema = null;

                    // Schema aus der Ressource lesen
                    foreach (string resourceName in resourceNames)
                    {
                        if (resourceName.EndsWith("DataEmulator.xsd", StringComparison.OrdinalIgnoreCase))
                        {
                            try
                            {
                                Stream schemaStream
                                    = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                                XmlReader reader = XmlReader.Create(schemaStream);
                                // Because a handler is passed, problems found while parsing the
                                // schema are reported to SchemaReadEventHandler instead of ending
                                // the read with an exception.
                                schema = XmlSchema.Read(reader, this.SchemaReadEventHandler);
                            }
                            catch (Exception ex)
                            {
                                LocalLogger.Catch(
                                    ex,
                                    @"DataEmulator\Emulator.cs",
                                    new object[] { filePath },
                                    "SchemaValidate",
                                    "Emulator");

                                // Only load failures and schema syntax errors become a plain false
                                // result after logging; every other exception type is logged by
                                // the call above and then rethrown to the caller.
                                if ((ex is FileNotFoundException)
                                    || (ex is FileLoadException)
                                    || (ex is BadImageFormatException)
                                    || (ex is XmlSchemaException))
                                {
                                    LocalLogger.Progress(
                                        LogLevel.Error,
                                        @"Schemabeschreibung kann nicht geladen werden",
                                        @"DataEmulator\Emulator.cs",
                                        new object[] { filePath },
                                        "SchemaValidate",
                                        "Emulator");
                                    return false;
                                }
                                throw;
                            }
                            // Leaves the loop after the first matching resource, so a further
                            // resource with the same ending is never read.
                            break;
                        }
                    }

                    // No matching resource ends the check as invalid right here, without the
                    // summary failure log written at the end of this method.
                    if (schema == null)
                    {
                        return false;
                    }

                    // Datei öffnen
                    try
                    {
                        // The file is opened read-only; failures while opening or reading it go to
                        // the outer catch below, which turns I/O problems into false.
                        using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                        {
                            // The reader expects one complete document, skips whitespace and
                            // comments, and reports schema violations as events to
                            // XmlReadEventHandler rather than as exceptions, because a handler is
                            // attached.
                            XmlReaderSettings settings = new XmlReaderSettings();
                            settings.ConformanceLevel = ConformanceLevel.Document;
                            settings.IgnoreWhitespace = true;
                            settings.IgnoreComments = true;
                            // Only this one embedded schema is placed in the schema set that the
                            // reader validates against.
                            settings.Schemas.Add(schema);
                            settings.ValidationType = ValidationType.Schema;
                            settings.ValidationEventHandler += new ValidationEventHandler(this.XmlReadEventHandler);
                            using (XmlReader reader = XmlReader.Create(stream, settings))
                            {
                                // The lock keeps isXmlFileValid and validatedFile consistent while
                                // the handlers write them; IsValidConfigurationFile already holds
                                // this same lock, and a Monitor lets the owning thread enter it
                                // again.
                                lock (this.validationLocker)
                                {
                                    // Reset before reading, so only validation events raised for
                                    // this file can clear the flag.
                                    this.isXmlFileValid = true;
                                    // Stored so the event handlers can name this file in their log
                                    // messages and error entries.
                                    this.validatedFile = filePath;
                                    try
                                    {
                                        // Reading the whole document node by node is what drives
                                        // schema validation; the loop ends once the reader reaches
                                        // the end of the stream.
                                        while (!reader.EOF)
                                        {
                                            //// Inhalt einlesen und validieren
                                            reader.Read();
                                            // Set after a Read that returns; a malformed document
                                            // makes Read throw an XmlException, which the catch
                                            // below turns into false.
                                            isValidConfig = true;
                                        }
                                    }
                                    catch (XmlException ex)
                                    {
                                        LocalLogger.Catch(
                                            ex,
                                            @"DataEmulator\Emulator.cs",
                                            new object[] { filePath },
                                            "SchemaValidate",
                                            "Emulator");
                                        // Malformed XML counts as invalid even when no validation
                                        // event was raised before the exception.
                                        isValidConfig = false;
                                    }
                                    finally
                                    {
                                        reader.Close();
                                    }

                                    // Combines well-formedness with schema validity; for example,
                                    // a well-formed file with one schema violation gives true &
                                    // false, so the result is false.
                                    isValidConfig &= this.isXmlFileValid;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LocalLogger.Catch(
                            ex,
                            @"DataEmulator\Emulator.cs",
                            new object[] { filePath },
                            "SchemaValidate",
                            "Emulator");

                        // Missing directories or files, denied access, overlong paths and other
                        // I/O errors are logged and treated as an invalid file; any other
                        // exception, such as a bad path argument, is rethrown after logging.
                        if (ex is DirectoryNotFoundException
                            || ex is UnauthorizedAccessException
                            || ex is FileNotFoundException
                            || ex is IOException
                            || ex is PathTooLongException)
                        {
                            isValidConfig = false;
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // A summary error line is logged for each failed check that reaches this
                    // point, whatever the cause.
                    if (!isValidConfig)
                    {
                        string logMessage = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Validierung der Datei {0} gegen das XML-Schema ist fehlgeschlagen",
                            filePath);
                        LocalLogger.Progress(

                                LogLevel.Error,
                                logMessage,
                                @"DataEmulator\Emulator.cs",
                                new object[] { filePath },
                                "SchemaValidate",
                                "Emulator");
                    }

                    return isValidConfig;
                }

                /// <summary>Nimmt das Ereignis beim Parsen der XML-Schemawerte entgegen.</summary>
                /// <param name="sender">Die Instanz, von der das Ereignis gesendet wurde.</param>
                /// <param name="args">Ein <see cref="ValidationEventArgs"/>-Objekt, das Daten des Ereignises
                /// enthält.</param>
                private void SchemaReadEventHandler(
                    object sender,
                    ValidationEventArgs args)
                {
                        string logMessage = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Fehler im XML-Schema({0}/{1}): {2}",
                            args.Exception.LineNumber.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            args.Exception.LinePosition.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                args.Message);
                    LocalLogger.Progress(
                        LogLevel.Error,
                        logMessage,
                        @"DataEmulator\Emulator.cs",
                        new object[] { sender, args },
                        "SchemaReadEventHandler",
                        "Emulator");

                    // Marks the current validation as failed and forwards the event, so a
                    // collector attached by IsValidConfigurationFile can record it.
                    this.isXmlFileValid = false;
                    if (this.additionalEventHandler != null)
                    {
                        additionalEventHandler(sender, args);
                    }
                }

                /// <summary>Nimmt das Ereignis beim Parsen der eigentlichen XML-Werte entgegen.</summary>
                /// <param name="sender">Die Instanz, von der das Ereignis gesendet wurde.</param>
                /// <param name="args">Ein <see cref="ValidationEventArgs"/>-Objekt, das Daten des Ereignises
                /// enthält.</param>
                private void XmlReadEventHandler(
                    object sender,
                    ValidationEventArgs args)
                {
                    // Works like the schema handler, but puts the file under validation, taken
                    // from validatedFile, in front of line and column.
                    string logMessage = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Fehler in Datei {0}({1}/{2}): {3}",
                        this.validatedFile,
                        args.Exception.LineNumber.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        args.Exception.LinePosition.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        args.Message);
                    LocalLogger.Progress(
                        LogLevel.Error,
                        logMessage,
                        @"DataEmulator\Emulator.cs",
                        new object[] { sender, args },
                        "XmlReadEventHandler",
                        "Emulator");

                    // Each event raised here makes SchemaValidate return false through this flag,
                    // even if reading the document finished without an exception.
                    this.isXmlFileValid = false;
                    if (this.additionalEventHandler != null)
                    {
                        additionalEventHandler(sender, args);
                    }
                }

                /// <summary>Speichert alle korrekteinlesbaren Fehler, für die externe Anforderung von
                /// <see cref="IConfiguration.IsValidConfigurationFile(string, string, out ConfigurationErrorEntry[])"/>.
                /// </summary>
                /// <param name="sender">Die Instanz, von der das Ereignis gesendet wurde.</param>
                /// <param name="args">Ein <see cref="ValidationEventArgs"/>-Objekt, das Daten des Ereignises
                /// enthält.</param>
                private void CollectErrorsEventHandler(
                    object sender,
                    ValidationEventArgs args)
                {
                    // Turns one validation event into a ConfigurationErrorEntry; this handler is
                    // attached only while IsValidConfigurationFile holds the lock and has created
                    // errorEntries.
                    ConfigurationErrorEntry entry = new ConfigurationErrorEntry();
                    // FileName takes whatever validatedFile holds when the event fires;
                    // SchemaValidate assigns it just before it starts reading the file.
                    entry.FileName = validatedFile;
                    entry.Message = new StringKit();
                    entry.Message.startText = args.Message;
                    // Line and Column are set only when the event carries an exception; otherwise
                    // they keep the values ConfigurationErrorEntry gives them on creation.
                    if (args.Exception != null)
                    {
                        entry.Line = args.Exception.LineNumber;
                        entry.Column = args.Exception.LinePosition;
                    }

                    errorEntries.Add(entry);
                }

            #endregion Private methods
            #region IConfiguration Member

                /// <summary>Gibt die Struktur der XML-Datei anhand der Schemadefinition zurück.</summary>
                /// <param name="configClass">Namespace/Klassenname-Tupel der Konfigurationsklasse.</param>
                /// <exception cref="InvalidOperationException">Schema-Ressource ist nicht vorhanden.</exception>
                /// <returns>Array aus Schema-Definitionen.</returns>
           string[] IConfiguration.GetSchemaDefinitions(
                string configClass)
            {
                // Returns the embedded schema text as a one-element array; configClass is used
                // only in log entries, so every caller gets the same schema.
                Assembly assembly = Assembly.GetExecutingAssembly();
                    string[] resourceNames = assembly.GetManifestResourceNames();

                    // A null list of resource names is treated like a missing schema.
                    if (resourceNames == null)
                    {
                        throw new InvalidOperationException("Schema-Ressource ist nicht vorhanden");
                    }

                // Schema aus der Ressource lesen
                foreach (string resourceName in resourceNames)
                {
                    // Same lookup as SchemaValidate: the first name ending with DataEmulator.xsd,
                    // ignoring case, wins unless reading it throws BadImageFormatException.
                    if (resourceName.EndsWith("DataEmulator.xsd", StringComparison.OrdinalIgnoreCase))
                    {
                        assembly.GetManifestResourceStream(resourceName);

                        try
                        {
                            byte[] configuration = null;

                            using (Stream schemaStream
                                = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                            {
                                // The whole resource is buffered at once; its length is cast to
                                // int, so the resource must fit into a single byte array.
                                int length = (int)schemaStream.Length;
                                configuration = new byte[length];
                                schemaStream.Read(configuration, 0, length);
                                schemaStream.Close();
                                schemaStream.Dispose();
                            }

                            if (configuration != null)
                            {
                                // The bytes are decoded as UTF-8 and returned unchanged as the
                                // only array element.
                                string schemaDocument = Encoding.UTF8.GetString(configuration);
                                return new string[] { schemaDocument };
                            }
                        }
                        catch (BadImageFormatException ex)
                        {
                            // This failure is logged and swallowed, so the loop moves on to the
                            // next resource and ends in the InvalidOperationException below if no
                            // other resource succeeds.
                            LocalLogger.Catch(
                                ex,
                                @"DataEmulator\Emulator.cs",
                                new object[] { configClass },
                                "IConfiguration.GetSchemaDefinitions",
                                "Emulator");
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged twice, as a catch entry and as an
                            // error message, and is then passed on to the caller.
                            LocalLogger.Catch(
                                ex,
                                @"DataEmulator\Emulator.cs",
                                new object[] { configClass },
                                "IConfiguration.GetSchemaDefinitions",
                                "Emulator");
                            LocalLogger.Progress(
                                LogLevel.Error,
                                "Unerwartete Ausnahme beim Lesen des Schemas aus der Ressource",
                                @"DataEmulator\Emulator.cs",
                                new object[] { configClass },
                                "IConfiguration.GetSchemaDefinitions",
                                "Emulator");
                            throw;
                        }
                    }
                }

                // Reached only when no resource matched or every match failed with
                // BadImageFormatException.
                LocalLogger.Progress(
                    LogLevel.Error,
                    "Fehler beim Lesen des Schemas aus der Ressource",
                    @"DataEmulator\Emulator.cs",
                    new object[] { configClass },
                    "IConfiguration.GetSchemaDefinitions",
                    "Emulator");
                throw new InvalidOperationException("Schema-Ressource ist nicht vorhanden");
            }

                /// <summary>Prüft die Datei auf Gültigkeit gegen das XML-Schema der Konfiguration.</summary>
                /// <param name="configurationFile">Complete Path of a Configuration-File.</param>
                /// <param name="results">Rückgabe der Prüfergebnisse.</param>
                /// <returns>Liefert das Ergebnis der Prüfung.</returns>
           bool IConfiguration.IsValidConfigurationFile(
                string configurationFile,
                out ConfigurationErrorEntry[] results)
            {
                    // Calls on this instance run one at a time: the collector handler is added, a
                    // fresh error list is created, the file is checked, and the list is copied to
                    // results before it is cleared. The finally block detaches the collector even
                    // when SchemaValidate throws; in that case no results reach the caller.
                    bool isValidConfigurationFile = false;

                    try
                    {
                        // den Lock
                        lock (validationLocker)
                        {
                            // erstmal den EventHandler hinzufügen, der dann die Ereignisse entgegennimmt und in der
                            // Liste speichert
                            additionalEventHandler += this.CollectErrorsEventHandler;
                            // alle Fehler löschen
                            errorEntries = new List<ConfigurationErrorEntry>();
                            // Konfiguration validieren
                            isValidConfigurationFile = SchemaValidate(configurationFile);
                            // die protokollierten Fehler schicken
                            results = errorEntries.ToArray();
                            // alle Fehler löschen
                            errorEntries.Clear();
                        }
                    }
                    finally
                    {
                        // und den EventHandler vor dem Aufbruch wieder rausnehmen
                        this.additionalEventHandler -= this.CollectErrorsEventHandler;
                    }

                    return isValidConfigurationFile;
            }

                /// <summary>Prüft die Datei auf Gültigkeit gegen das XML-Schema der Konfiguration.</summary>
                /// <param name="configurationFile">Complete Path of a Configuration-File.</param>
                /// <param name="configClass">Namespace/Klassenname-Tupel der Konfigurationsklasse.</param>
                /// <param name="results">Rückgabe der Prüfergebnisse.</param>
                /// <returns>Liefert das Ergebnis der Prüfung.</returns>
           bool IConfiguration.IsValidConfigurationFile(
                string configurationFile,
                string configClass,
                out ConfigurationErrorEntry[] results)
            {
                // configClass is ignored; the check is the same as in the two-argument overload.
                return ((IConfiguration) this).IsValidConfigurationFile(configurationFile, out results);
            }

                /// <summary>Die Prüfung einer Konfiguration als Text wird nicht unterstützt.</summary>
                /// <exception cref="NotSupportedException">Wird immer ausgelöst.</exception>
                /// <param name="configurationContents">Configuration file as string.</param>
                /// <param name="configClass">Namespace/classname tupel of configuration class.</param>
                /// <param name="results">Result of validation.</param>
                /// <returns>Kehrt nie zurück.</returns>
            bool IConfiguration.IsValidConfigurationText(
                string configurationContents,
                string configClass,
                out ConfigurationErrorEntry[] results)
            {
                // Checking configuration text is not supported; callers must pass a file path to
                // IsValidConfigurationFile instead.
                throw new NotSupportedException();
            }
            #endregion IConfiguration Member
        #endregion Methods
        #region Constructor

            /// <summary>Initializes a new instance of the ConfigurationChecker class.</summary>
            public ConfigurationChecker()
            {
            }
        #endregion Constructor

        #region Life time service
            /// <summary>Erstellt eine Lifetime.</summary>
            /// <returns>Erstellte Lifetime.</returns>
            public override object InitializeLifetimeService()
            {
                // Lease properties can be changed only while the lease is in its Initial state, so
                // later calls return the lease unchanged.
                ILease lease = (ILease) base.InitializeLifetimeService();
                if (lease.CurrentState == LeaseState.Initial)
                {
                    // A new remote instance lives one minute without calls before its lease
                    // expires.
                    lease.InitialLeaseTime = TimeSpan.FromMinutes(1);
                    // Sponsors asked to renew an expiring lease get two minutes to answer.
                    lease.SponsorshipTimeout = TimeSpan.FromMinutes(2);
                    // Each call on the remote object leaves at least two seconds of lease time.
                    lease.RenewOnCallTime = TimeSpan.FromSeconds(2);
                }
                // Handed back to the remoting infrastructure, which uses it to manage the object's
                // lifetime.
                return lease;
            }
        #endregion Life time service
   }
   #endregion ConfigurationChecker
}
