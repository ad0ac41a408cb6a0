using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Taurus.VehicleAccessManagement.Interface;
using QueryOemParser = WELTADOR.Taurus.DataProcurement.Support.QueryOemParser;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        #region VehicleAccess Impl.

        /// <summary>
        /// Prepariert den VehicleAccess
        /// </summary>
        private void VehicleAccessInit()
        {
            // Needs dpCacheInstance and dpCacheControl from the base class, so this runs after
            // base.Initialize.
            this.vaManager = new VehicleAccessManager(this.wsmImpl, this, this.dpCacheInstance, (IDataProcurementCacheAdmin)this.dpCacheControl);
        }

        /// <summary>
        /// Lädt die geänderten Fahrzeugzugriffe
        /// </summary>
        private void RefreshData()
        {
            IList<IVehicleAccess> workList = null;
            // The list and the error code are both discarded. ListAccess calls this before copying
            // vaManagementList.
            this.GetVehicleList(out workList);
        }

        /// <summary>
        /// Convert IP-Address into an integer value representing each byte as 8bit.
        /// </summary>
        /// <param name="ip">IP Address</param>
        /// <returns>IP address as integer</returns>
        private int ConvertIpAddress(String ip)
        {
            LocalLogger.Enter(ip);

            int result = -1;
            // trenne IP in einzelne bytes
            String[] ipBytes = ip.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            IPAddress parsedIp;
            if (ipBytes.Length == 4 
                && IPAddress.TryParse(ip, out parsedIp)
                && parsedIp.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                byte[] bytes = parsedIp.GetAddressBytes();
                result = (bytes[0] * 16777216) + (bytes[1] * 65536) + (bytes[2] * 256) + bytes[3]; 
            }

            LocalLogger.Leave(result, ip);
            return result;
        }

        /// <summary>
        /// Liefert Fahrzeugzugangsliste
        /// </summary>
        /// <param name="vehicleList">Fahrzeugzugangsliste</param>
        /// <returns>
        /// OK, wenn Dictionary-Liste erfolgreich geladen wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList)
        {
            LocalLogger.Enter();
            ErrorCode errorCode = ErrorCode.Invalid;
            // Starts as an empty list rather than null, but is replaced by whatever the manager
            // returns.
            vehicleList = new List<IVehicleAccess>();

            try
            {
                errorCode = this.vaManager.GetVehicleList(out vehicleList);

                if (errorCode == ErrorCode.OK)
                {
                    // Füge die nicht-lokalen Fahrzeugzugriffe dazu
                    foreach (IVehicleAccessManagementAccess vama in this.vaManagementList)
                    {
                        // Appended only after the manager call succeeded. Management entries with
                        // setup type Local are not appended here.
                        if (vama.Setup.Type != VehicleAccessType.Local)
                        {
                            vehicleList.Add(vama.Vehicle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }

        /// <summary>
        /// Fügt einen Fahrzeugzugang hinzu
        /// </summary>
        /// <param name="vamaSetup">Setup für VehicleAccess</param>
        /// <returns>
        /// OK, VehicleAccess wird unterstützt,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode AddAccess(IVehicleAccessManagementAccessSetup vamaSetup)
        {
            LocalLogger.Enter(vamaSetup);
            // Any setup other than a ForeignVehicleAccessSetupDO of type Local returns NotManaged
            // without an agent call.
            ErrorCode errorCode = VehicleAccessManagementErrorCode.NotManaged;

            try
            {
                // nur fremde Fahrzeugzugänge mit Setup-Type Local werden unterstützt
                if ((vamaSetup is ForeignVehicleAccessSetupDO) && (vamaSetup.Type == VehicleAccessType.Local))
                {
                    AddDeviceToList addResult = null;
                    errorCode = dpCacheInstance.Execute(out addResult, "IspiAgentService", "ivmAddDeviceToList", this.ConvertIpAddress(vamaSetup.IpAddress));
                    if (errorCode == ErrorCode.OK)
                    {
                        // The agent reports failure inside the result object, so a successful
                        // Execute still needs this translation.
                        errorCode = VehicleAccessManager.GetErrorCode(addResult.error);
                        if (errorCode == ErrorCode.OK)
                        {
                            var vama = new VehicleAccessManagementAccessDO();
                            vama.Setup = vamaSetup;
                            IList<IVehicleAccess> vaList=null;
                            errorCode = this.vaManager.GetVehicleList(out vaList);
                            if (errorCode == ErrorCode.OK)
                            {
                                errorCode = ErrorCode.Invalid;
                                // setze Feld Vehicle
                                foreach (IVehicleAccess va in vaList)
                                {
                                    // The new access is located by exact string equality of the IP
                                    // address, so the setup must use the same notation as the
                                    // manager's entries.
                                    if (va.Connection.IPAddress == vamaSetup.IpAddress)
                                    {
                                        vama.Vehicle = va;
                                        errorCode = ErrorCode.OK;
                                        LocalLogger.Progress(LogLevel.Info, "Hinzugefügter Fahrzeugzugang wurde gefunden.", vamaSetup);
                                        break;
                                    }
                                }
                                if (errorCode != ErrorCode.OK)
                                {
                                    // In this case the agent has added the device but the call
                                    // returns Invalid and nothing is stored locally.
                                    LocalLogger.Progress(LogLevel.Error, "Fahrzeugzugang wurde nach dem erfolgreich berichteten Hinzufügen nicht gefunden", vamaSetup);
                                }
                            }
                            else
                            {
                                LocalLogger.Progress(LogLevel.Error, "Abfrage der bekannten Fahrzeugzugänge gescheitert: " + errorCode.ToString(), vamaSetup);
                            }

                            // Entries are stored only after their vehicle was found, so every
                            // stored entry has Vehicle set, which RemoveAccess relies on.
                            if(errorCode == ErrorCode.OK)
                            {
                                // fuege ein
                                this.vaManagementList.Add(vama);
                            }
                        }
                        else
                        {
                            LocalLogger.Progress(LogLevel.Error, "Aufruf von this.dpCacheInstance.Execute<AddDeviceToList> liefert Fehler: " + errorCode.ToString() + ". Setup: " + new LoggableComplexType(vamaSetup), vamaSetup);
                        }
                    }
                    else
                    {
                        LocalLogger.Progress(LogLevel.Error, "Aufruf von this.dpCacheInstance.Execute<AddDeviceToList> fehlgeschlagen: " + errorCode.ToString(), vamaSetup);
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, vamaSetup);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", vamaSetup);

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, vamaSetup);

            return errorCode;
        }

        /// <summary>
        /// Gibt eine Liste der vorhandenen Fahrzeugzugänge zurück
        /// </summary>
        /// <param name="accessList"></param>
        /// <returns>OK, Vorhanden,NotManaged: VAM, nicht unterstuetzt</returns>
        public ErrorCode ListAccess(out IList<IVehicleAccessManagementAccess> accessList)
        {
            LocalLogger.Enter();

            ErrorCode errorCode = VehicleAccessManagementErrorCode.NotManaged;

            // A new list on each call, so callers cannot change vaManagementList through it.
            accessList = new List<IVehicleAccessManagementAccess>();

            try
            {
                RefreshData();

                // Alles Fahrzeugzugänge holen
                foreach (IVehicleAccessManagementAccess vama in this.vaManagementList)
                {
                    accessList.Add(vama);
                }

                errorCode = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode);

            return errorCode;
        }

        /// <summary>
        /// Query-Operation für Abfragen nach Informationen an bestehenden Fahrzeugzugängen
        /// </summary>
        /// <typeparam name="T">Datentyp des Ergebnisses</typeparam>
        /// <param name="property">Name des Datenelements</param>
        /// <param name="result">Ergebnis der Abfrage</param>
        /// <param name="args">Variable Liste von Argumenten</param>
        /// <returns>
        /// OK, wenn die Anfrage erfolgreich beantwortet wurde,
        /// NotManaged, falls der VehicleAccessManager die Anfrage nicht bearbeiten kann,
        /// ansonsten ein anderer Fehlercode
        /// </returns>
        public ErrorCode Query<T>(out T result, string property, params object[] args)
        {
            LocalLogger.Enter(property, args);

            // Always NotManaged, with a default result.
            var errorCode = VehicleAccessManagementErrorCode.NotManaged;
            result = default(T);

            LocalLogger.Leave(errorCode, property, args);

            return errorCode;
        }

        /// <summary>
        /// Löscht den Schlüssel vonDictionary-Liste
        /// </summary>
        /// <param name="vama">OEM-spezifische Zuordnung eines Fahrzeugzugangs zur Provider-Implementierung</param>
        /// <returns>
        /// OK, wenn Dictionary-Liste erfolgreich geladen wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode RemoveAccess(IVehicleAccessManagementAccess vama)
        {
            LocalLogger.Enter(vama);
            ErrorCode errorCode = VehicleAccessManagementErrorCode.NotManaged;

            try
            {
                // nur fremde Fahrzeugzugänge mit Setup-Type Local werden unterstützt
                if ((vama.Setup is ForeignVehicleAccessSetupDO) && (vama.Setup.Type == VehicleAccessType.Local))
                {
                    // Da der Wsm das ivmRemoveDeviceFromList bisher nicht unterstuetzt, wurde das WsmMock MethodenArray um ivmAddDeviceToList/ivmRemoveDeviceFromList erweitert
                    // Die Methode im WsmMock des WsmBackends mit den jeweiligen Parametern aufrufen
                    MethodInfo implementationMethodInfo = this.wsmImpl.GetType().GetMethod("ivmRemoveDeviceFromList");
                    if (implementationMethodInfo != null && vama != null)
                    {
                        // The method is looked up by name on the backend type, and without it the
                        // result is NotManaged. A return value of 0 means removed. An exception
                        // inside the method arrives wrapped in TargetInvocationException and
                        // yields Invalid.
                        short removeResult = (short)implementationMethodInfo.Invoke(this.wsmImpl, new object[] { this.ConvertIpAddress(vama.Setup.IpAddress) });
                        if (removeResult == 0)
                        {
                            // Entfernt den Eintrag aus der Liste
                            IVehicleAccessManagementAccess currentIvama = this.vaManagementList.Find(dIvama => vama.Vehicle.Id == dIvama.Vehicle.Id);
                            // Entries are matched by Vehicle.Id, not by reference. If the agent
                            // removed the device but no entry matches, the result stays
                            // NotManaged.
                            if (currentIvama != null)
                            {
                                this.vaManagementList.Remove(currentIvama);
                                // The removed vehicle is disposed only when it is a
                                // VehicleAccessImplementation.
                                if (currentIvama.Vehicle is VehicleAccessImplementation)
                                {
                                    (currentIvama.Vehicle as VehicleAccessImplementation).Dispose();
                                }

                                errorCode = ErrorCode.OK;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, vama);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception", vama);

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, vama);

            return errorCode;
        }

        #endregion

        #region IAlive Member

        /// <summary>
        /// Überprüft, ob das Remote Objekt noch erreich bar ist.
        /// </summary>
        /// <returns>
        /// true, wenn das Objekt erreichbar ist,
        /// ansonsten <value>false</value>
        /// </returns>
        public bool IsAlive()
        {
            // Returns true without any check.
            return true;
        }

        #endregion
    }
}
