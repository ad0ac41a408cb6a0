/*
 * Maps directory-service lookups and registrations onto the IspiAgentService operations
 * "findServices", "registerService" and "deregisterService", each sent through the inherited
 * dpCacheInstance. Register flattens a service description into key/value Entry objects. Find
 * turns the key/value attributes of each returned ServiceUrl back into a
 * DirectoryServiceInformationDO, so both directions must agree on the key names and value
 * encodings used here. Register and Deregister identify a registration by the same client string
 * "Uri:ServiceName". Each public method logs entry and exit, and a caught exception becomes
 * ErrorCode.Invalid.
 */
using System;
using WELTADOR.Taurus.DirectoryService.Interface;
using System.Collections.Generic;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using System.Diagnostics;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using System.Xml.Serialization;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Diese Implementation registriert Systeme mit dem IspiAgentService
    /// </summary>
    public class DirectoryServiceImplementation : AbstractBaseRemoteDataAccess<IDirectoryService>, IDirectoryService
    {
        #region members

        private readonly IIspiAgentService wsmImpl;
        #endregion

        #region ctor
        /// <summary>
        /// ctor.
        /// </summary>
        public DirectoryServiceImplementation(IIspiAgentService wsmImpl, IDataProcurementProvider prov, IDataProcurementCache cache) : base(prov, cache)
        {
            this.wsmImpl = wsmImpl;
        }
        #endregion

        #region IDirectoryService implementation
        /// <summary>Diese Methode sucht nach dem angegebenen Dienst
        /// </summary>
        public ErrorCode Find(string serviceName, out IList<IDirectoryServiceInformation> serviceInfos)
        {
            LocalLogger.Enter(null, serviceName);
            ErrorCode ret = ErrorCode.Invalid;
            // The list is created before the try block, so callers always get a non-null list,
            // even when the lookup fails or throws.
            serviceInfos = new List<IDirectoryServiceInformation>();
            try
            {
                // The constraint is built from the name as given; for example, serviceName "Print"
                // yields "(service-type=Print)".
                var cons = string.Format("(service-type={0})", serviceName);
                string client = "*";

                ServiceUrl[] surls = null;
                // The cache call's error code becomes the result. If no ServiceUrl comes back,
                // that code is returned unchanged with an empty list; otherwise it is replaced by
                // OK after conversion.
                ret = dpCacheInstance.Execute<ServiceUrl[]>(out surls, "IspiAgentService", "findServices", client, cons);
                if (surls != null && surls.Length > 0)
                {
                    LocalLogger.Progress(LogLevel.Debug, "Es wurden " + surls.Length + " Dienste gefunden.", null, serviceName);
                    // bestimmte Dienste mit bestimmten zusätzlichen Attributen
                    // angeben, damit man mit Hilfe von Attributen
                    // verfügbare Dienste noch besser unterscheiden kann!
                    for (int i = 0; i < surls.Length; i++)
                    {
                        DirectoryServiceInformationDO info = new DirectoryServiceInformationDO();
                        info.Attributes = new DirectoryServiceAttributesDO();

                        // A null ServiceUrl or one without an attribute array is skipped entirely
                        // and adds no entry to serviceInfos.
                        if (surls[i] != null && surls[i].attributes != null)
                        {
                            for (int j = 0; j < surls[i].attributes.Length; j++)
                            {
                                string shortedKey = string.Empty;
                                string fullKey = surls[i].attributes[j].key;

                                // Keys mit dem Suffix "-Pythia" werden ohne dieses Suffix ausgewertet
                                if (fullKey.Contains("-Pythia"))
                                {
                                    // The key is cut at the first "-Pythia", so "protocol-Pythia"
                                    // becomes "protocol" and lands in the same case as a plain
                                    // "protocol" key. When both keys are present, the one
                                    // processed later sets the value.
                                    var splittedKeys = fullKey.Split(new string[] { "-Pythia" }, StringSplitOptions.RemoveEmptyEntries);
                                    shortedKey = splittedKeys[0];
                                }
                                else
                                {
                                    shortedKey = surls[i].attributes[j].key;
                                }

                                // Known keys fill typed properties, and a key seen twice
                                // overwrites the earlier value. Unknown keys fall through to the
                                // generic attribute bag.
                                switch (shortedKey)
                                {
                                    case "service-type":
                                        info.ServiceName = surls[i].attributes[j].value;
                                        break;
                                    case "performance":
                                        // Convert.ToInt32 maps a null value to 0, while a
                                        // non-numeric value throws and makes the whole Find call
                                        // return Invalid.
                                        info.Performance = Convert.ToInt32(surls[i].attributes[j].value);
                                        break;
                                    case "protocol":
                                        info.Protocol = surls[i].attributes[j].value;
                                        break;
                                    case "uri":    
                                        info.Uri = surls[i].attributes[j].value;
                                        break;
                                    case "format":
                                        info.Format = surls[i].attributes[j].value;
                                        break;
                                    case "location":
                                        // Only the exact string "isLocal" means local. Register
                                        // writes "isRemote" for the other case, and any other
                                        // value, including null, is also treated as remote.
                                        if (surls[i].attributes[j].value == "isLocal")
                                        {
                                            info.Location = DirectoryServiceLocation.Local;
                                        }
                                        else
                                        {
                                            info.Location = DirectoryServiceLocation.Remote;
                                        }
                                        break;

                                    default:
                                        var value = surls[i].attributes[j].value;

                                        // die Standardattribute werden herausgefiltert
                                        if (shortedKey != "ServiceType" &&shortedKey != "Interface" && shortedKey != "Type")
                                        {
                                            info.Attributes.Add(shortedKey, value);
                                        }
                                        break;

                                }
                            }
                            serviceInfos.Add(info);
                        }
                    }
                    // OK is set as soon as at least one ServiceUrl was returned, even if every one
                    // of them was skipped above.
                    ret = ErrorCode.OK;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, serviceName);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, serviceName);
                ret = ErrorCode.Invalid;
            }
            LocalLogger.Leave(ret, null, serviceName);
            return ret;
        }
        /// <summary>Diese Methode registriert einen bestimmten Dienst bei der WSM-Schnittstelle
        /// </summary>
        public ErrorCode Register(IDirectoryServiceInformation serviceInfo)
        {
            LocalLogger.Enter(null, serviceInfo);
            ErrorCode retVal = ErrorCode.Invalid;

            try
            {
                //Registriere den Dienst beim IspiAgentService
                int size = 7;
                // The array holds one slot per custom attribute plus the seven fixed entries
                // written below. For example, three attributes give ten slots: indices 0 to 2 are
                // custom and 3 to 9 are fixed.
                if (serviceInfo.Attributes != null)
                {
                    size += serviceInfo.Attributes.Count;
                }
                Entry[] entries = new Entry[size];

                string value;
                int eindex = 0;
                // Custom attributes go first, so the fixed entries that follow start at index
                // Attributes.Count.
                if (serviceInfo.Attributes != null && serviceInfo.Attributes.Count != 0)
                {
                    foreach (string key in serviceInfo.Attributes.Keys)
                    {
                        serviceInfo.Attributes.TryGetValue(key, out value);
                        entries[eindex] = new Entry();
                        entries[eindex].key = key;
                        entries[eindex].value = value;
                        eindex++;
                    }
                }

                entries[eindex] = new Entry();
                entries[eindex].key = "uri";
                entries[eindex].value = serviceInfo.Uri;
                eindex++;

                entries[eindex] = new Entry();
                entries[eindex].key = "format";
                entries[eindex].value = serviceInfo.Format;
                eindex++;

                entries[eindex] = new Entry();
                // The protocol is sent twice, once under "protocol-Pythia" and once under
                // "protocol" at the end. Find reduces both keys to "protocol".
                entries[eindex].key = "protocol-Pythia";
                entries[eindex].value = serviceInfo.Protocol;
                eindex++;

                entries[eindex] = new Entry();
                entries[eindex].key = "location";
                if (serviceInfo.Location == DirectoryServiceLocation.Local)
                {
                    entries[eindex].value = "isLocal";
                }
                else
                {
                    entries[eindex].value = "isRemote";
                }
                eindex++;

                entries[eindex] = new Entry();
                entries[eindex].key = "performance";
                // Performance travels as a decimal string, and Find parses it back with
                // Convert.ToInt32.
                entries[eindex].value = serviceInfo.Performance.ToString();
                eindex++;

                entries[eindex] = new Entry();
                entries[eindex].key = "service-type";
                entries[eindex].value = serviceInfo.ServiceName;
                eindex++;

                // This is the last slot, index size - 1, so eindex is not advanced afterwards.
                entries[eindex] = new Entry();
                entries[eindex].key = "protocol";
                entries[eindex].value = serviceInfo.Protocol;

                // The registration key joins Uri and ServiceName with a colon; for example, Uri
                // "hostA" and ServiceName "Print" give "hostA:Print". Deregister must rebuild the
                // same string.
                string client = serviceInfo.Uri + ":" + serviceInfo.ServiceName;

                VoidType ret;
                // The cache call's error code is returned as is. A null serviceInfo fails earlier
                // on the Attributes access and ends in the catch block with Invalid.
                retVal = dpCacheInstance.Execute<VoidType>(out ret, "IspiAgentService", "registerService", client, entries);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, serviceInfo);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, serviceInfo);
                retVal = ErrorCode.Invalid;
            }

            LocalLogger.Leave(retVal, null, serviceInfo);
            return retVal;
        }
        /// <summary>Diese Methode meldet einen bestimmten Dienst ab
        /// </summary>
        public ErrorCode Deregister(IDirectoryServiceInformation serviceInfo)
        {
            LocalLogger.Enter(null, serviceInfo);
            ErrorCode retVal = ErrorCode.Invalid;

            try
            {
                //Deregistriere den Dienst beim IspiAgentService
                string client = serviceInfo.Uri + ":" + serviceInfo.ServiceName;

                VoidType ret;
                retVal = dpCacheInstance.Execute<VoidType>(out ret, "IspiAgentService", "deregisterService", client);

                // Any non-OK result from the agent is reported as ServiceNotRegistered, whatever
                // its cause; only thrown exceptions yield Invalid.
                if (retVal != ErrorCode.OK)
                {
                    retVal = DirectoryServiceErrorCode.ServiceNotRegistered;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, null, serviceInfo);
                LocalLogger.Log(LogLevel.Critical, "Fehler durch geworfene Exception", null, serviceInfo);
                retVal = ErrorCode.Invalid;
            }

            LocalLogger.Leave(retVal, null, serviceInfo);
            return retVal;
        }
        public string Name { get { return "WsmDirectoryService"; } }
        #endregion

    }
}
