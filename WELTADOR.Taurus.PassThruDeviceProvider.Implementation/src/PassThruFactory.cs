/*
 * Builds the list of pass-thru device connectors from subkeys of HKLM\Software whose names begin
 * with "PassThruSupport", read once through Registry.LocalMachine.OpenSubKey and once through
 * RegWin32ApiAccess.OpenSubKeyForReadWithoutWow64Redirection. CreateAllConnectors collects and
 * sorts those key names, then walks each device subkey and calls CreateConnector for each device
 * whose function library file exists. It creates either one connector per driver or one per
 * numbered "Instance" subkey under "Parameter". CreateConnector may wrap a plain driver connector
 * in an OmsConnector, and the final step uses the IsWrapper and IsRealPtt predicates to drop real
 * devices when such a wrapper is present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using Microsoft.Win32;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    /// <summary>
    /// Stateless: all working dictionaries are local to CreateAllConnectors, so each call rescans
    /// the registry from scratch.
    /// </summary>
    internal static class PassThruFactory
    {
        /// <summary>
        /// Prefix matched case-insensitively against subkey names of Software, so "PassThruSupport"
        /// and "PassThruSupport.04.04" both qualify.
        /// </summary>
        private const string PASS_THRU_SUPPORT_KEY = "PassThruSupport";
        /// <summary>
        /// Registry value under each device key that holds the driver library path; devices without
        /// it, or whose file is missing, are skipped.
        /// </summary>
        private const string FUNCTION_LIB_KEY = "FunctionLibrary";

        /// <summary>
        /// The OMS check runs only for a plain driver connector, meaning no instance id and no
        /// redirection port; instance connectors always get a non-empty id and are therefore never
        /// wrapped.
        /// </summary>
        private static IPassThruDeviceConnector CreateConnector(string pttInstanceId, string pttName, string libPath,
            string redirectionPort, IDataProcurementProvider prov, IDataProcurementCache cache)
        {
            const LogLevel LOG_LEVEL = LogLevel.Info;
            var msg = string.Format(CultureInfo.InvariantCulture, "Erzeuge PassThruConnecor für {0}", libPath);
            LocalLogger.Log(LOG_LEVEL, msg, new object[] { libPath, prov, cache });
            // The plain connector is created first and becomes the inner connector when it is
            // wrapped.
            IPassThruDeviceConnector passThruConnector = new PassThruConnector(pttInstanceId, libPath, redirectionPort, prov, cache);
            if (string.IsNullOrEmpty(pttInstanceId) && string.IsNullOrEmpty(redirectionPort) && OmsConnector.IsPttDriverManagedByOms(pttName, libPath))
            {
                passThruConnector = new OmsConnector(passThruConnector, pttName, libPath);
            }
            return passThruConnector;
        }

        /// <summary>
        /// Device names are deduplicated across all support keys, so the first support key in
        /// sorted order that yields a device name decides how that device is built.
        /// </summary>
        internal static IEnumerable<IPassThruDeviceConnector> CreateAllConnectors(IDataProcurementProvider prov, IDataProcurementCache cache)
        {
            LocalLogger.Enter(new object[] { prov, cache });
            // The bool records which registry view the name came from: true means the plain
            // OpenSubKey view, false the non-redirected one; the same name can appear once from
            // each view.
            var sortedPassThruSupportKeys = new List<KeyValuePair<string, bool>>();
            RegistryKey hklm = Registry.LocalMachine;
            using (RegistryKey noWow64SoftwareKey = hklm.OpenSubKey("Software", false))
            {
                foreach (var passThruSupportKey in noWow64SoftwareKey.GetSubKeyNames())
                {
                    if (passThruSupportKey.StartsWith(PASS_THRU_SUPPORT_KEY, StringComparison.OrdinalIgnoreCase))
                    {
                        sortedPassThruSupportKeys.Add(new KeyValuePair<string, bool>(passThruSupportKey, true));
                    }
                }
            }
            using (RegistryKey softwareKey = RegWin32ApiAccess.OpenSubKeyForReadWithoutWow64Redirection(hklm, "Software"))
            {
                foreach (var passThruSupportKey in softwareKey.GetSubKeyNames())
                {
                    if (passThruSupportKey.StartsWith(PASS_THRU_SUPPORT_KEY, StringComparison.OrdinalIgnoreCase))
                    {
                        sortedPassThruSupportKeys.Add(new KeyValuePair<string, bool>(passThruSupportKey, false));
                    }
                }
            }
            // Specific "PassThruSupport[.xxx]" keys come before the plain "PassThruSupport" key
            sortedPassThruSupportKeys.Sort((a, b) => -a.Key.CompareTo(b.Key));

            // Plain driver connectors keyed by device name.
            var driverLocations = new Dictionary<string, IPassThruDeviceConnector>();
            // Instance connectors keyed by "<device> #<N>".
            var pttInstances = new Dictionary<string, IPassThruDeviceConnector>();
            // Devices that turned out to have instances; they are never again built as plain
            // drivers.
            var instanceDrivers = new HashSet<string>();
            // Creating PassThruConnectors here.
            foreach (var passThruSupport in sortedPassThruSupportKeys)
            {
                // Reopens Software in the same view the key name was found in, so the name
                // resolves to the right key.
                using (RegistryKey pttRegKeyParent = passThruSupport.Value ?
                    Registry.LocalMachine.OpenSubKey("Software", false) :
                    RegWin32ApiAccess.OpenSubKeyForReadWithoutWow64Redirection(hklm, "Software"))
                using (RegistryKey pttSupportKey = pttRegKeyParent.OpenSubKey(passThruSupport.Key))
                {
                    if (pttSupportKey != null)
                    {
                        var distKeys = pttSupportKey.GetSubKeyNames();
                        foreach (string key in distKeys)
                        {
                            if (!driverLocations.ContainsKey(key) && !instanceDrivers.Contains(key))
                            {
                                using (RegistryKey pttKey = pttSupportKey.OpenSubKey(key))
                                {
                                    if (pttKey != null)
                                    {
                                        string funcLib = (string)pttKey.GetValue(FUNCTION_LIB_KEY);
                                        if (!string.IsNullOrEmpty(funcLib) && File.Exists(funcLib))
                                        {
                                            // Added provisionally; it is removed again below if
                                            // any instance subkey is found.
                                            driverLocations[key] = CreateConnector(null, key, funcLib, null, prov, cache);
                                            using (RegistryKey pttParamsKey = pttKey.OpenSubKey("Parameter"))
                                            {
                                                if (pttParamsKey != null)
                                                {
                                                    var subParamKeys = pttParamsKey.GetSubKeyNames();
                                                    foreach (var instanceKey in subParamKeys)
                                                    {
                                                        // a corresponding "Parameter"-subkey "Instance #<N>" (also could also be called like e.g. "Instance <N>" etc.)
                                                        // is also possible and has to be considered
                                                        var m = new Regex("^Instance *#?(?<instanceNo>[0-9]{1,2}) *$").Match(instanceKey);
                                                        // Accepts "Instance #3", "Instance3" or "Instance 12
                                                        // "; the number has one or two digits, so "Instance
                                                        // 123" is ignored.
                                                        if (m.Success && int.TryParse(m.Groups["instanceNo"].Value, out int instanceNo))
                                                        {
                                                            driverLocations.Remove(key);
                                                            instanceDrivers.Add(key);
                                                            // Parsing normalizes the number, so "Instance 03"
                                                            // and "Instance #3" both map to "Dev #3" and only
                                                            // the first creates a connector.
                                                            var normalizedLookupKey = key + " #" + instanceNo;
                                                            if (!pttInstances.ContainsKey(normalizedLookupKey))
                                                            {
                                                                string diagnosticPort = null;
                                                                using (RegistryKey pttInstKey = pttParamsKey.OpenSubKey(instanceKey))
                                                                {
                                                                    if (pttInstKey != null)
                                                                    {
                                                                        // Concatenating with "" turns a missing value into
                                                                        // an empty string rather than null, and any other
                                                                        // value into its string form.
                                                                        diagnosticPort = "" + pttInstKey.GetValue("DiagnosticPort", null);
                                                                    }
                                                                }
                                                                pttInstances[normalizedLookupKey] = CreateConnector(instanceNo.ToString(), key, funcLib, diagnosticPort, prov, cache);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Add up all seen PTT device instances
            var result = new List<IPassThruDeviceConnector>();
            // Plain drivers are added before instances; order within each group follows the
            // dictionary enumeration.
            result.AddRange(driverLocations.Values);
            result.AddRange(pttInstances.Values);
            // If one of the PTT device instances is managed by the OMS, drop the real PTTs
            // and move this PTT device instance to the list top
            var wrapper = result.Find(IsWrapper());
            if (wrapper != null)
            {
                // The wrapper itself is removed too if its IsRealPtt is true.
                int count = result.RemoveAll(IsRealPtt());
                if (!result.Contains(wrapper))
                {
                    // The wrapper goes to index 0 only when RemoveAll took it out; otherwise it
                    // keeps its place. Example: three connectors, RemoveAll removes the wrapper
                    // and one other, so count is 2, the wrapper is reinserted and count becomes 1,
                    // leaving 2.
                    result.Insert(0, wrapper);
                    count--;
                }
                // Logs only when something other than the wrapper was dropped.
                if (count > 0)
                {
                    var msg = "Nur unter OMS-Verwaltung ('" + wrapper + "') stehende reale PTT und emulierte PTT werden geliefert (" + count + " entfernt, " + result.Count + "verbleiben).";
                    LocalLogger.Log(LogLevel.Info, msg);
                } 
            }
            LocalLogger.Leave(result, new object[] { prov, cache });
            return result;
        }

        private static Predicate<IPassThruDeviceConnector> IsWrapper()
        {
            return a => a is OmsConnector;
        }

        private static Predicate<IPassThruDeviceConnector> IsRealPtt()
        {
            // Null-tolerant, so null entries in the list are kept rather than throwing.
            return a => a != null && a.IsRealPtt;
        }

        private static int RegKeyCompare(string key1, string key2)
        {
            // Compares upper-invariant forms with key2 first, giving a case-insensitive descending
            // order.
            return key2.ToUpperInvariant().CompareTo(key1.ToUpperInvariant());
        }
    }
}
