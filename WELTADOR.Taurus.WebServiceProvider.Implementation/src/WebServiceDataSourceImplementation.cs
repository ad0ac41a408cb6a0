/*
 * Loads a web-service backend assembly from an installation directory, keeps the services it finds
 * in a shared dictionary keyed by URI, and sends SOAP requests built from XML template files to
 * them. LoadBackend picks the directory and creates the backend. GetDataSources fills the
 * dictionary, either from one given "uri" or from a backend search, and GetProperties and Query
 * look entries up by the returned ids. Query then reads a template from the RequestTemplates
 * folder, substitutes its $PARAM_ placeholders from the filter and hands the request to the
 * backend. The CODE_ANALYSIS symbol is defined so the SuppressMessage attributes on the methods
 * are kept.
 */
#define CODE_ANALYSIS
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections.Generic;

using WELTADOR.Argo.Application.Interface;
using WELTADOR.Common;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Common.Core;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataSourceServiceProvider.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using WELTADOR.Taurus.WebServiceBackend.Interface;

namespace WELTADOR.Taurus.WebServiceProvider.Implementation
{	
	/// <summary>
	/// Diese Klasse greift auf die TeusPlattform zu und wandelt Aufrufe der jeweiligen
	/// WebServices in Taurus-Funktionsaufrufe.
	/// </summary>
	public class WebServiceDataSourceImplementation : AbstractBaseRemoteDataAccess<IDataSourceService>, IDataSourceService {

        /// <summary>
        /// Holds one placeholder found in a template: its key (such as "PARAM_ID"), its modifier
        /// ("?", "*", "+" or empty) and the element or attribute carrying it. ReplacePlaceholders
        /// collects all of them before changing the document.
        /// </summary>
        class TemplateHelper {
            public string Key {
                get;
                set;
            }

            public string Modifier {
                get;
                set;
            }

            public XmlNode Node {
                get;
                set;
            }
        }

	    /// <summary>
	    /// Set only by a successful LoadBackend and reset to null at the start of every load, so a
	    /// failed load leaves no backend. The search in GetDataSources and the request in Query
	    /// both need it.
	    /// </summary>
	    private IWebServiceBackend backendImplementation;
        /// <summary>
        /// Base folder for backends and request templates. The constructor gives it a first value
        /// and LoadBackend overwrites it, so Query reads templates from whichever directory the
        /// last load chose.
        /// </summary>
        private string webServicesDir; 

	    /// <summary>
	    /// Maps a service URI string to its found data. GetDataSources writes it, and GetProperties
	    /// and Query only read it, so an id is usable only after a GetDataSources call has returned
	    /// it.
	    /// </summary>
	    private ThreadSafeDictionary <string, IWebServiceBackendFoundData> idDict = new ThreadSafeDictionary<string, IWebServiceBackendFoundData>();
	    
        /// <summary>
        /// Der Konstruktor setzt die Taurus-Zugansdaten.
        /// </summary>
        /// <param name="prov">Einsprungpunkt zum TaurusPlatformProvider</param>
        /// <param name="cache">Funktionalität für die Cacheverwaltung</param>
		public WebServiceDataSourceImplementation(IDataProcurementProvider prov, IDataProcurementCache cache)
            : base(prov, cache) {
                // Starts from the OEM installation path, so the directory has a value even before
                // LoadBackend runs.
                webServicesDir = Path.Combine(Pathfinder.GetPath("oem", Pathfinder.GetSetting("OemName")), @"Environment\WebServices");
            }

        #region IDataSourceService-Member

        /// <summary>
        /// Läd den zum Service-Token gehörenden Backend
        /// </summary>
        /// <param name="category">Der Service-Token</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ErrorCode LoadBackend(string category) {
		    var result = ErrorCode.Invalid;
		    // Cleared first so that a failed load cannot leave the previous backend in use.
		    backendImplementation = null;
            string messageText=string.Empty;
            string backendDllRegencyName = string.Empty;
            string backendDllName = string.Empty;
            string backendOrigin = @"Environment\WebServices";
		    string fullName = string.Empty;
		    try {
                var oemName = Pathfinder.GetSetting("OemName");
                // The category chooses the installation by a case-insensitive prefix test against
                // the OEM name. With OemName "Foo", a category "FOO.Orders" looks for
                // Foo.Taurus.WebServiceProvider.Backend.dll under the "oem" path, while any other
                // category uses the product path and the fixed WELTADOR DLL names.
                if (category.StartsWith(oemName, StringComparison.InvariantCultureIgnoreCase)) {
                    backendDllRegencyName = string.Format(CultureInfo.InvariantCulture, "{0}.Taurus.WebServiceProvider.RegencyBackend.dll", oemName);
                    backendDllName = string.Format(CultureInfo.InvariantCulture, "{0}.Taurus.WebServiceProvider.Backend.dll", oemName);
                    var installationPath = Pathfinder.GetPath("oem", oemName);
                    webServicesDir = Path.Combine(installationPath, backendOrigin);
                } else {
                    backendDllRegencyName = @"WELTADOR.Taurus.WebServiceProvider.RegencyBackend.dll";
                    backendDllName = @"WELTADOR.Taurus.WebServiceProvider.Backend.dll";
                    var installationPath = Pathfinder.GetPath("Product", "");
                    webServicesDir = Path.Combine(installationPath, backendOrigin);
                }
                // The RegencyBackend DLL in the "Regency" subfolder is tried first; only if it is
                // absent is the plain backend DLL directly in webServicesDir used.
                fullName = Path.Combine(Path.Combine(webServicesDir, "Regency"), backendDllRegencyName);
                if (!File.Exists(fullName)) {
                    fullName = Path.Combine(webServicesDir, backendDllName);
                }
                // If neither file exists, no exception occurs: the result stays Invalid and the
                // missing path is logged as an error below.
                if (!File.Exists(fullName)) {
                    messageText = string.Format(CultureInfo.InvariantCulture, "Backend '{0}' nicht vorhanden", fullName);
                } else {
                    // The DLL's directory is registered with Resolver before the assembly is
                    // loaded, and this order is kept.
                    Resolver.Register (Path.GetDirectoryName(fullName));

		            var assemblyName = AssemblyName.GetAssemblyName(fullName);
		            var assembly = Assembly.Load(assemblyName);
		            // The first type whose interfaces include one with the same simple name as
		            // IWebServiceBackend is instantiated, and the search stops there. Errors from
		            // GetTypes, or from a type without a usable parameterless constructor, end up
		            // in the catch block.
		            foreach (Type type in assembly.GetTypes()) {
                        if (type.GetInterface(typeof(IWebServiceBackend).Name) != null) {
						    backendImplementation = (IWebServiceBackend) Activator.CreateInstance(type);
						    break;
					    }
				    }
                    // The assembly loaded but held no matching type, so the result stays Invalid.
                    if (backendImplementation == null) {
                        messageText = string.Format(CultureInfo.InvariantCulture, "Backend '{0}' konnte nicht erzeugt werden", fullName);
                    } else {
		                messageText = string.Format(CultureInfo.InvariantCulture, "Backend '{0}' erfolgreich geladen", fullName);
		                result = ErrorCode.OK;
		            }
                }
            } catch (Exception ex) {
                Catch(ex, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)category));
                messageText = "Fehler durch Ausnahme";
	        }
            // messageText holds the outcome of whichever branch ran last, and the log level
            // follows the result: information on OK, error otherwise.
            if (result == ErrorCode.OK) {
                Log(LogLevel.INFORMATION, messageText, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)category));
            } else {
                Log(LogLevel.ERROR, messageText, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)category));
            }
            return result;
		}

		/// <summary>
        /// Liefert alle DirectoryService-Einträge, die einer Abfrage entsprechen.
		/// </summary>
        /// <param name="attributes">
		/// Ein Wörterbuch beinhaltet als Schlüssel (key) Attribute für die Suche und als Wert
		/// (value) abzufragende Werte. Als Schlüssel muß entweder "uri" oder "serviceName"
		/// vorhanden sein.
        /// Attribute für den Webservice selbst:
        ///     username (string)
        ///     password (string)
        ///     uri (string)
        /// </param>
        /// <param name="ids">
		/// Alle DirectoryService-Einträge als Liste, die der Abfrage entsprechen
		/// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ErrorCode GetDataSources(Dictionary<string, string> attributes, out List<string> ids) {
            Enter(GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)attributes));
		    var result = ErrorCode.Invalid;
            ids = new List<string>();
            try {
                // A given "uri" bypasses the backend completely. One entry is built from the
                // attributes and stored without clearing the dictionary, replacing any earlier
                // entry with the same URI.
                if (attributes.ContainsKey("uri")) {
                    var foundData = new WebServiceBackendFoundDataDO();
                    var credentials = new UserCredentialsDO();
                    var diService = new DirectoryServiceInformationDO();
                    foundData.Credentials = credentials;
                    foundData.DirectoryServiceInformation = diService;

                    if (attributes.ContainsKey("username")) {
                        credentials.UserName = attributes["username"];
                    }
                    if (attributes.ContainsKey("password")) {
                        credentials.Password = attributes["password"];
                    }

                    // An unparsable URI throws here, before ids gets an entry, so the caller gets
                    // Invalid and an empty list.
                    var uri = new Uri(attributes["uri"]);
                    diService.Uri = uri.ToString();
                    diService.Protocol = uri.Scheme;
                    diService.Format = "webservice";
                    diService.Location = DirectoryServiceLocation.ClientServer;
                    ids.Add(foundData.DirectoryServiceInformation.Uri);
                    idDict[foundData.DirectoryServiceInformation.Uri] = foundData;
                } else {
                    var searchData = new WebServiceBackendSearchDataDO();
                    // Without "uri", a "serviceName" is required; the exception is caught below
                    // and the method returns Invalid.
                    if (!attributes.ContainsKey("serviceName")) {
                        throw new ArgumentException("Attribute beinhalten keinen 'serviceName'", "attributes");
                    }
                    searchData.ServiceName = attributes["serviceName"];
                    // Every other attribute, including username and password, is passed on to the
                    // backend search as a search attribute.
                    foreach (KeyValuePair<string, string> pair in attributes) {
                        if (pair.Key != "serviceName") {
                            searchData.Attributes.Add(pair);
                        }
                    }

                    // This needs a loaded backend. Without one the call fails, and the catch below
                    // returns Invalid.
                    IWebServiceBackendFoundData[] foundData = this.backendImplementation.FindWebService(searchData);

                    // The dictionary is cleared and refilled under one writer lock, so a search
                    // replaces all earlier entries, including those added through the "uri"
                    // branch.
                    using (idDict.WriterLock()) {
                        idDict.Clear();
                        foreach (var data in foundData) {
                            ids.Add(data.DirectoryServiceInformation.Uri);
                            idDict.Add(data.DirectoryServiceInformation.Uri, data);
                        }

                    }
                }
                result = ErrorCode.OK;
            } catch (Exception ex) {
                Catch(ex, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)attributes));
                Log(LogLevel.ERROR, "Fehler durch Ausnahme", GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)attributes));
                result = ErrorCode.Invalid;
            }
            Leave(result, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)attributes));
			return result;
		}

		/// <summary>
        /// Liefert die DirectoryService-Informationen zum angegebenen DirectoryService-Eintrag.
		/// </summary>
		/// <param name="id">
		/// Der eindeutige Bezeichner eines DirectoryService-Eintrags.
		/// </param>
		/// <param name="properties">
		/// Die zum angegebenen DirectoryService-Eintrag gehörenden DirectoryService-Informationen
		/// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ErrorCode GetProperties(string id, out Dictionary<string, string> properties) {
            Enter(GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)id));
		    var result = ErrorCode.Invalid;
            properties = new Dictionary<string, string>();
            try {
                IWebServiceBackendFoundData webServiceBackendFoundData;
                // An unknown id throws nothing: properties stay empty and the result stays
                // Invalid.
                if (idDict.TryGetValue(id, out webServiceBackendFoundData)) {
                    // The fixed keys are added first, so a backend attribute with the same name
                    // (for example "uri") is skipped by the ContainsKey test in the loop and
                    // cannot override them.
                    properties.Add("serviceName", webServiceBackendFoundData.DirectoryServiceInformation.ServiceName);
                    properties.Add("uri", webServiceBackendFoundData.DirectoryServiceInformation.Uri);
                    properties.Add("format", webServiceBackendFoundData.DirectoryServiceInformation.Format);
                    // The location is stored as its enum name, for example "ClientServer".
                    properties.Add("location", webServiceBackendFoundData.DirectoryServiceInformation.Location.ToString());
                    properties.Add("protocol", webServiceBackendFoundData.DirectoryServiceInformation.Protocol);
                    foreach (var keyValuePair in webServiceBackendFoundData.DirectoryServiceInformation.Attributes) {
                        if (!properties.ContainsKey(keyValuePair.Key)) {
                            properties.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                    }
                    result = ErrorCode.OK;
                }
            } catch (Exception ex) {
                Catch(ex, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)id));
                Log(LogLevel.ERROR, "Fehler durch Ausnahme", GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)id));
                if (result == ErrorCode.OK) {
                    result = ErrorCode.Invalid;
                }
            }
            Leave(result, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), ((object)id));
			return result;
		}

		/// <summary>
		/// Liefert eine XML-Blob als String zurück, der eine Menge Daten enthält, die
		/// per XSLT in das jeweilige Ausgabeformat umgewandelt werden kann.
		/// </summary>
        /// <param name="id">Der Bezeichner des Datenstroms als DirectoryServiceURL</param>
        /// <param name="filter">Ein Wörterbuch beinhaltet als Schlüssel (key) Filterkriterien und als Wert
		///   (value) abzufragende Werte. Als Schlüssel muß eine der Konstanten aus IFilterConstant
		///   definiert sein.
		///   Zusätzlich muss das Schlüssel-Wert-Paar TEMPLATE=Dateiname in dem Wörterbuch vorhanden sein,
		///   das der Name der SOAP-Anfrage-Templatedatei ist.
        ///   Das Schlüssel-Wert-Paar SOAPACTION=Wert ist optional und gibt die SoapAction-Überschrift
        ///   an. Wird es nicht angegeben, dann wird es vom Service ermittelt.
        ///   Das Schlüssel-Wert-Paar REQUESTTIMEOUT="600" ist optional und gibt den Timeout an, nach der die
        ///   Anfrage abgebrochen wird. Wird er nicht angegeben, dann gilt der System-TimeOut (bis .NET 4)
		///   </param>
        /// <param name="response">Der Ergebnis-Blob als XML. Ist die Eingabe ungültig oder beim Abrufen der Daten
        ///     ist ein Fehler aufgetreten, dann wird ein XML-Dokument des Formates
        ///     <code>"<?xml version='1.0' encoding='utf-8'? ><error state="{0}" message="{1}" />"</code>
        /// zurückgeliefert, wobei {0} für eine der Konstanten HttpStatus.ConnectFailure, ProtocolError,
        /// SendFailure, Timeout, Success stehen und {1} der Fehlertext.
		/// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ErrorCode Query(string id, Dictionary<string, string> filter, out string response) {
            Enter(GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
            ErrorCode result = ErrorCode.Invalid;
		    response = string.Empty;
            try {
                var requestData = new WebServiceBackendRequestDO();
                IWebServiceBackendFoundData serviceDO;
                // The id has to be one that GetDataSources returned earlier; otherwise the outer
                // catch makes the result Invalid and the response stays empty.
                if (!idDict.TryGetValue(id, out serviceDO)) {
                    throw new ArgumentException("Parameter 'id' ist unbekannt", "id");
                }
                if (!filter.ContainsKey("TEMPLATE")) {
                    throw new ArgumentException("Filter beinhalten keinen 'TEMPLATE'", "filter");
                }
                requestData.RequestTemplateName = filter["TEMPLATE"];
                // GetRequestTemplatePath keeps the template name inside the RequestTemplates
                // folder, and read errors end in the outer catch.
                string requestTemplate = File.ReadAllText(GetRequestTemplatePath(Path.Combine(webServicesDir, "RequestTemplates"), requestData.RequestTemplateName));
                // The whole filter is offered as placeholder values, TEMPLATE and the other
                // control keys included; only keys that match placeholders in the template are
                // used.
                string request = ReplacePlaceholders(requestTemplate, filter);

                if (filter.ContainsKey("SOAPACTION")) {
                    requestData.SoapAction = filter["SOAPACTION"];
                } else {
                    // Without SOAPACTION, the action is the local name of the first child of the
                    // SOAP Body. If none is found it is an empty string.
                    requestData.SoapAction = ReadSoapActionFromRequest(request);
                }
                if (filter.ContainsKey("REQUESTTIMEOUT")) {
                    // The value is in seconds, so "600" gives ten minutes. A value that is not an
                    // integer throws, and the request is never sent.
                    requestData.Timeout = TimeSpan.FromSeconds(int.Parse(filter["REQUESTTIMEOUT"], CultureInfo.InvariantCulture));
                }
                requestData.Uri = new Uri(serviceDO.DirectoryServiceInformation.Uri);
                requestData.Credentials = (IUserCredentials) serviceDO.Credentials.Clone();
                requestData.XmlRequest = request;
                // A certificate is fetched only for https URIs, and it may be null if the platform
                // supplies none.
                if (requestData.Uri.Scheme == Uri.UriSchemeHttps) {
                    requestData.X509Certificate = GetCertificate();
                }
                // The complete request XML, with every substituted filter value, is written to the
                // log at information level.
                Log(LogLevel.INFORMATION, "XML-Anfrage:\r\n" + requestData.XmlRequest, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] { id, filter });
                try {
                    response = backendImplementation.ExecuteRequest(requestData);
                    result = ErrorCode.OK;
                } catch (WebException ex) {
                    Catch(ex, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
                    Log(LogLevel.ERROR, "Fehler durch Ausnahme", GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
                    if (ex.Response != null) {
                        using (var rdr = new StreamReader(ex.Response.GetResponseStream())) {
                            response = rdr.ReadToEnd();
                        }
                    } else {
                        response = string.Format(
                            CultureInfo.InvariantCulture,
                            "<?xml version='1.0' encoding='utf-8'?><error state=\"{0}\" message=\"{1}\" />", 
                            ex.Status.ToString(), 
                            ex.Message);
                    }
                    result = ErrorCode.Invalid;
                }
                // Reached after both success and WebException, so either kind of response is
                // logged.
                Log(LogLevel.INFORMATION, "XML-Antwort:\r\n" + response, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
            } catch (Exception ex) {
                Catch(ex, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
                Log(LogLevel.ERROR, "Fehler durch Ausnahme", GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
                if (result == ErrorCode.OK) {
                    result = ErrorCode.Invalid;
                }
            }
            Leave(result, GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {id, filter});
            return result;
        }

		/// <summary>
		/// Prüft die Verwendbarkeit eines Dateinamens.
		/// </summary>
        /// <param name="attributes">
		/// Zu prüfende Datei- oder Netzwerknamen inkl. der Autorisierungsinformationen
		/// </param>
		/// <param name="result">
		/// true, wenn der angegebene Pfad und der Authorisierungsinformation
		/// gültig sind, false, falls nicht.
		/// </param>
        public ErrorCode Verify(Dictionary<string, string> attributes, out bool result) {
			// No check is made: every input, even an empty or null dictionary, gives true and OK.
			result = true;
    		return ErrorCode.OK;
        }

        #endregion

        /// <summary>
        /// Returns the loaded backend's category, or "NO_BACKEND" while backendImplementation is
        /// null.
        /// </summary>
        public string Category {
            get {
                if (backendImplementation != null) {
                    return backendImplementation.Category;
                }
                return "NO_BACKEND";
            }
        }

        private static string ReplacePlaceholders(string request, Dictionary<string, string> placeholders) {
            var xmlDoc = new XmlDocument();
            // With the resolver removed, no external DTDs or entities are fetched while the
            // template is parsed.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(request);
            // Selects attributes whose value starts with "$PARAM_", and elements whose first text
            // node starts with it.
            XmlNodeList foundNodes = xmlDoc.SelectNodes(@"//@*[starts-with(.,'$PARAM_')] | //*[starts-with(text(), '$PARAM_')]");
            var usedPlaceholders = new Dictionary<string, List<TemplateHelper>>();
            foreach (XmlNode foundNode in foundNodes) {
                Log(LogLevel.DEBUG, string.Format(CultureInfo.InvariantCulture, "Identifiziere Knoten {0}", foundNode.Name), GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {request, placeholders});
                var helper = new TemplateHelper();
                // Matches "$PARAM_name$" with an optional [?], [*] or [+] after the name. For
                // example "$PARAM_ID[?]$" gives key PARAM_ID and modifier "?". The name part
                // allows letters and digits only, and the whole InnerXml must match, so an element
                // that also has child markup does not match.
                var optMatch = Regex.Match(foundNode.InnerXml, @"^\$(PARAM_[a-z0-9]+)(?:\[(\?|\*|\+)\])?\$$", RegexOptions.IgnoreCase);
                // Because the underscore in "PARAM_XML_x" cannot match the letters-and-digits name
                // above, XML placeholders match only this pattern and never take a modifier.
                var xmlMatch = Regex.Match(foundNode.InnerXml, @"^\$(PARAM_XML_[a-z0-9]+)\$$", RegexOptions.IgnoreCase);
                if (optMatch.Success) {
                    helper.Node = foundNode;
                    helper.Key = optMatch.Groups[1].Value;
                    // This regex always has three groups, so the test is always true; when no
                    // modifier is written, the unmatched group gives an empty string.
                    if (optMatch.Groups.Count > 2) {
                        helper.Modifier = optMatch.Groups[2].Value;
                    }
                    if (!usedPlaceholders.ContainsKey(helper.Key)) {
                        usedPlaceholders.Add(helper.Key, new List<TemplateHelper>());
                    }
                    usedPlaceholders[helper.Key].Add(helper);
                } else if (xmlMatch.Success) {
                    helper.Node = foundNode;
                    helper.Key = xmlMatch.Groups[1].Value;
                    if (!usedPlaceholders.ContainsKey(helper.Key)) {
                        usedPlaceholders.Add(helper.Key, new List<TemplateHelper>());
                    }
                    usedPlaceholders[helper.Key].Add(helper);
                } else {
                    // Text that starts with "$PARAM_" but fits neither pattern, such as
                    // "$PARAM_A-B$", stops the whole substitution.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Der Knoten {0} beginnt zwar mit '$PARAM_', ist aber kein Platzhalter.", foundNode.Value, "request"));
                }
            }

            // Nodes are changed only after every match has been collected, so removing or cloning
            // nodes does not disturb the XPath result being walked.
            foreach (KeyValuePair<string, List<TemplateHelper>> pair in usedPlaceholders) {
                foreach (TemplateHelper helper in pair.Value) {
                    Log(LogLevel.DEBUG, string.Format(CultureInfo.InvariantCulture, "Verarbeite Platzhalter {0}", helper.Key), GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {request, placeholders});
                    if (placeholders.ContainsKey(helper.Key)) {
                        // The value is set as InnerXml, so for an element it is parsed as markup:
                        // "<a>1</a>" becomes a child element, and a value that is not well-formed
                        // throws.
                        helper.Node.InnerXml = placeholders[helper.Key];
                    } else if (placeholders.ContainsKey(helper.Key+".1")) {
                        if (helper.Node is XmlAttribute) {
                            throw new InvalidOperationException("Mehrfache Platzhalter für Xml-Attribute werden nicht unterstützt.");
                        }
                        helper.Node.InnerXml = placeholders[helper.Key+".1"];
                        var lastNode = helper.Node;
                        // Suffixes are checked up to the filter size. With {TEMPLATE, PARAM_ID.1,
                        // PARAM_ID.2}, Count is 3, so .2 is found, .3 is not, and two elements
                        // result. A gap is skipped: .1 and .3 without .2 still yields both.
                        for (int i = 1; i < placeholders.Count; ++i) {
                            var replKey = helper.Key + "." + (i+1);
                            if (placeholders.ContainsKey(replKey)) {
                                var node = helper.Node.Clone();
                                node.InnerXml = placeholders[replKey];
                                helper.Node.ParentNode.InsertAfter(node, lastNode);
                                lastNode = node;
                            }
                        }
                    } else if ((helper.Modifier == "?") || (helper.Modifier == "*")) {
                        if (helper.Node is XmlAttribute) {
                            (helper.Node as XmlAttribute).OwnerElement.RemoveAttributeNode(helper.Node as XmlAttribute);
                        } else {
                            helper.Node.ParentNode.RemoveChild(helper.Node);
                        }
                    } else {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Platzhalter {0} fehlt im Wörterbuch.", helper.Key), "placeholders");
                    }
                }
            }
            // The edited document is serialized as a whole, including any XML declaration the
            // template had.
            return xmlDoc.OuterXml;
        }

        private static string GetRequestTemplatePath(string templateDir, string templateName) {
            // The base path is given a trailing separator, so a sibling folder such as
            // "RequestTemplatesOld" cannot pass the prefix test.
            var baseDir = Path.GetFullPath(templateDir);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) {
                baseDir += Path.DirectorySeparatorChar;
            }
            // A name such as "..\x.xml", or a rooted path (which Path.Combine returns unchanged),
            // resolves outside the base folder and is rejected below.
            var fullPath = Path.GetFullPath(Path.Combine(baseDir, templateName));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException("Filter 'TEMPLATE' liegt außerhalb des Template-Verzeichnisses", "filter");
            }
            return fullPath;
        }

        private static byte[] GetCertificate() {
            ITaurusPlatform taurusPlatform;
            byte[] sslCert = null;
            // Failure to create the platform throws, which ends Query through its outer catch.
            if ((TaurusPlatformFactory.Create(out taurusPlatform) != ErrorCode.OK) || (taurusPlatform == null)) {
                throw new InvalidOperationException("Keine Verbindung zum DataProcurement");
            }

            ISecureConnectionInfo secureConnectionInfo;
            // If the secure connection info call fails, or it returns no info, null is returned
            // and the request goes out without a certificate.
            if (taurusPlatform.GetSecureConnectionInfo(out secureConnectionInfo) == ErrorCode.OK) {
                if (secureConnectionInfo != null) {
                    sslCert = secureConnectionInfo.SslCertificate;
                }
            }
            return sslCert;
        }

        private static string ReadSoapActionFromRequest(string xmlText) {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlText);
            // Finds an element whose prefixed name ends in ":Body" and takes its first child
            // element. An unprefixed <Body> has no colon in its name, so it does not match and the
            // warning branch is taken.
            var root = xmlDoc.SelectSingleNode(@"//*[substring-after(name(), ':') = 'Body']/child::*[1]") as XmlElement;
            var result = string.Empty;
            if (root == null) {
                Log(LogLevel.WARN, "Konnte keine SoapAction ermitteln", GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {xmlText});
            } else {
                // The local name drops the prefix, so <m:GetPrice> gives "GetPrice".
                result = root.LocalName;
                Log(LogLevel.INFORMATION, string.Format(CultureInfo.InvariantCulture, "SoapAction {0} ermittelt", result), GetSourceREF("WebServiceProvider\\WebServiceDataSourceImplementation.cs"), new object[] {xmlText});
            }
            return result;
        }
	}
}
