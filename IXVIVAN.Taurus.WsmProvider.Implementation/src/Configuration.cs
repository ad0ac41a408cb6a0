/*
 * Reads two XML settings files below Pathfinder.BasePath: one holds the polling interval and HTTP
 * server settings for the Virgo accesses, the other lists their IP addresses. The constructor
 * fixes both paths and fills in defaults. Load overwrites those defaults only with valid values
 * from the first file, and LoadVirgoAccessList rebuilds the address list from the second. Both
 * first check their file against its schema through ConfigurationChecker, and both report problems
 * as German text in the out parameter instead of throwing. Report renders the current values, so
 * it shows whichever loads have already run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using System.IO;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public class Configuration
    {
        /// <summary>
        /// Relative to Pathfinder.BasePath, like the backend folder IXVIVAN\Environment.
        /// </summary>
        const string CFG_FILE = @"IXVIVAN\DataProcurement\cfg\VirgoAccessProviderConfig.xml";
        /// <summary>
        /// Read by LoadVirgoAccessList; unlike CFG_FILE, its absence is not treated as an error.
        /// </summary>
        const string IPADDRESS_CFG_FILE = @"IXVIVAN\DataProcurement\cfg\VirgoAccessList.xml";
        /// <summary>
        /// Full paths are resolved once in the constructor, and every later load and Report use
        /// them, so a change to Pathfinder.BasePath afterwards has no effect on this instance.
        /// </summary>
        string cfgFile;
        string ipAddressCfgFile;

        int updateInterval;
        int httpPort;
        string httpUrlPath;
        int httpTimeout;
        /// <summary>
        /// Holds normalized, duplicate-free address strings; LoadVirgoAccessList replaces it with a
        /// new list instead of clearing it.
        /// </summary>
        List<string> ipAddressList;

        /// <summary>
        /// Only sets paths and defaults and reads no file; Load and LoadVirgoAccessList must run to
        /// pick up file values.
        /// </summary>
        public Configuration()
        {
            this.cfgFile = Path.Combine(WELTADOR.Common.Pathfinder.BasePath, CFG_FILE);
            this.ipAddressCfgFile = Path.Combine(WELTADOR.Common.Pathfinder.BasePath, IPADDRESS_CFG_FILE);

            // default init
            this.updateInterval = 5;    // seconds
            this.httpPort = 5302;
            this.httpUrlPath = "/ivm/services/ConnectorService";
            this.httpTimeout = 2;       // seconds
            this.ipAddressList = new List<string>();
        }

        #region Public Instance Properties

        public int VirgoAccessUpdateInterval
        {
            get { return this.updateInterval; }
        }

        public int VirgoAccessHttpPort
        {
            get { return this.httpPort; }
        }

        public string VirgoAccessHttpUrlPath
        {
            get { return this.httpUrlPath; }
        }

        public int VirgoAccessHttpTimeout
        {
            get { return this.httpTimeout; }
        }

        /// <summary>
        /// Returns the live list; a reference taken before a later LoadVirgoAccessList keeps
        /// pointing at the old list, because that method swaps in a new instance.
        /// </summary>
        public List<string> VirgoAccessList
        {
            get { return this.ipAddressList; }
        }
        #endregion

        #region Public Instance Methods

        /// <summary>
        /// Returns false with a message when the file is missing, fails schema validation or cannot
        /// be parsed; nothing is reset here, so a setting the file does not supply keeps its
        /// previous value.
        /// </summary>
        public bool Load(out string msg)
        {
            msg = "";

            try
            {
                // Check if config file exists
                if (!File.Exists(this.cfgFile))
                {
                    msg = "Fehler beim Lesen der Konfigurationsdatei '" + cfgFile + "'.\nDie Datei existiert nicht.";
                    return false;
                }

                // Check XML file scheme and load variables
                ConfigurationChecker cc = new ConfigurationChecker();
                WELTADOR.Common.Configuration.ConfigurationErrorEntry[] errorList = null;
                
                // Schema errors are collected into one message, one entry per error with its line
                // number, and nothing is read from a file that fails validation.
                if (!cc.IsValidConfigurationFile(cfgFile, out errorList))
                {
                    msg = "Die Schemavalidierung der Konfigurationsdatei '" + cfgFile + "' ist fehlgeschlagen" + ": \n";
                    foreach (WELTADOR.Common.Configuration.ConfigurationErrorEntry error in errorList)
                        msg += "Zeile " + error.Line.ToString() + ":\n" + error.Message;
                    return false;
                }
                
               
                XmlDocument doc = new XmlDocument();
                // A null resolver stops XmlDocument from fetching external DTDs or entities while
                // loading.
                doc.XmlResolver = null;
                doc.Load(cfgFile);
                //  - get root element <VirgoAccessProviderConfig>
                XmlNode root = doc.DocumentElement;

                {
                    // in VirgoAccessProvider
                    //   get XML element <VirgoAccessList>
                    XmlElement listNode = root["VirgoAccessList"];
                    // A missing element leaves the current interval in place.
                    if (null != listNode)
                    {
                        // unter VirgoAccessList
                        //   get attribute 'updateInterval'
                        const string ATTR_UPDATE_INTERVAL = "updateInterval";
                        if (listNode.HasAttribute(ATTR_UPDATE_INTERVAL))
                        {
                            int temp = 0;
                            // Non-numeric, zero or negative values are ignored: updateInterval="
                            // 10 " becomes 10 after trimming, while "0" or "abc" keeps the current
                            // value, which is 5 by default.
                            if (int.TryParse(listNode.GetAttribute(ATTR_UPDATE_INTERVAL).Trim(), out temp) && temp > 0)
                            {
                                this.updateInterval = temp;
                            }
                        }
                    }
                }

                {
                    // in VirgoAccessProvider
                    //   get XML element <VirgoAccessHttpServer>
                    XmlElement httpServerNode = root["VirgoAccessHttpServer"];
                    if (null != httpServerNode)
                    {
                        // unter VirgoAccessHttpServer
                        //   get attribute 'port'
                        const string ATTR_PORT = "port";
                        if (httpServerNode.HasAttribute(ATTR_PORT))
                        {
                            int temp = 0;
                            // Same rule as the interval: port="0" or a non-number keeps the
                            // current port, by default 5302.
                            if (int.TryParse(httpServerNode.GetAttribute(ATTR_PORT).Trim(), out temp) && temp > 0)
                            {
                                this.httpPort = temp;
                            }
                        }

                        // unter VirgoAccessHttpServer
                        //   get attribute 'urlPath'
                        const string ATTR_URLPATH = "urlPath";
                        if (httpServerNode.HasAttribute(ATTR_URLPATH))
                        {
                            string temp = httpServerNode.GetAttribute(ATTR_URLPATH).Trim();
                            // A leading slash is added when it is missing, so "ivm/x" becomes
                            // "/ivm/x" and an empty attribute becomes "/".
                            if (!temp.StartsWith("/"))
                                this.httpUrlPath = "/" + temp;
                            else
                                this.httpUrlPath = temp;
                        }

                        // unter VirgoAccessHttpServer
                        //   get attribute 'timeout'
                        const string ATTR_TIMEOUT = "timeout";
                        if (httpServerNode.HasAttribute(ATTR_TIMEOUT))
                        {
                            int temp = 0;
                            // Same positive-integer rule, so a timeout of 0 keeps the default of 2
                            // seconds.
                            if (int.TryParse(httpServerNode.GetAttribute(ATTR_TIMEOUT).Trim(), out temp) && temp > 0)
                            {
                                this.httpTimeout = temp;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while reading, including XML syntax errors, becomes a false result
                // carrying the exception text; values assigned before the failure stay assigned.
                msg = "Fehler beim Lesen der Konfigurationsdatei '" + cfgFile + "':\n" + e.Message;
                return false;
            }
            return true;
        }

        // read ip addresses of the Virgo accesses from xml file
        public bool LoadVirgoAccessList(out string msg)
        {
            msg = "";

            // reset data
            this.ipAddressList = new List<string>();

            try
            {
                // Check if config file exists
                if (!File.Exists(this.ipAddressCfgFile))
                {
                    // A missing access list is not an error: the method succeeds with the empty
                    // list set just above.
                    return true;
                }

                // Check XML file scheme and load variables
                ConfigurationChecker cc = new ConfigurationChecker();
                WELTADOR.Common.Configuration.ConfigurationErrorEntry[] errorList = null;
                if (!cc.IsValidConfigurationFile(this.ipAddressCfgFile, out errorList))
                {
                    msg = "Die Schemavalidierung der Konfigurationsdatei '" + this.ipAddressCfgFile + "' ist fehlgeschlagen" + ": \n";
                    foreach (WELTADOR.Common.Configuration.ConfigurationErrorEntry error in errorList)
                        msg += "Zeile " + error.Line.ToString() + ":\n" + error.Message;
                    // After a validation failure the list stays empty.
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(this.ipAddressCfgFile);
                //  - get root element <VirgoAccessList>
                XmlNode root = doc.DocumentElement;
                //   - get all elements <VirgoAccess>
                XmlNodeList entryList = root.SelectNodes("descendant::VirgoAccess");
                // The descendant axis finds VirgoAccess elements at any depth under the root, not
                // only direct children.
                if (null != entryList)
                {
                    foreach (XmlElement eachEntry in entryList)
                    {
                        //   - get attribut 'ipAddress'
                        const string ADDRESS = "ipAddress";
                        // Entries without an ipAddress attribute, or with a value IPAddress cannot
                        // parse, are skipped without a message.
                        if (eachEntry.HasAttribute(ADDRESS))
                        {
                            string temp = eachEntry.GetAttribute(ADDRESS).Trim();
                            IPAddress ip;
                            if (IPAddress.TryParse(temp, out ip))
                            {
                                // Round-tripping through IPAddress gives equal addresses the same
                                // text, e.g. "2001:DB8::0001" becomes "2001:db8::1", so the
                                // Contains check below drops a second spelling of an address
                                // already listed.
                                temp = ip.ToString();   // convert to proper formatting
                                if (!this.ipAddressList.Contains(temp))
                                    this.ipAddressList.Add(temp);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception partway through leaves the entries collected so far in the list.
                msg = "Fehler beim Lesen der Konfigurationsdatei '" + this.ipAddressCfgFile + "':\n" + e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces a header line with the config path and then one line per setting; the address
        /// list is joined with commas and is empty when nothing has been loaded.
        /// </summary>
        public string Report()
        {
            string ret = cfgFile + ":\n" +
                        " - httpPort:       " + this.httpPort.ToString() + "\n" +
                        " - httpUrlPath:   '" + this.httpUrlPath + "'\n" +
                        " - httpTimeout:    " + this.httpTimeout.ToString() + " [sec]\n" +
                        " - updateInterval: " + this.updateInterval.ToString() + " [sec]\n" +
                        " - ipAddressList:  " + String.Join(", ", this.ipAddressList.ToArray()) + "\n";

            return ret;
        }
        #endregion
    }
}
