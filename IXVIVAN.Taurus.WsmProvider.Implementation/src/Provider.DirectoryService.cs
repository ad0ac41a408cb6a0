/*
 * Creates the directory service and connects this machine's Pythia (TDSServer) both to it and to
 * the local subnet. DirectoryServiceInit builds the service and runs PythiaSubnetRegistration,
 * which reads the local address and netmask. It then broadcasts each registered Pythia that lies
 * outside the local subnet and answers IsAlive, and finally registers a descriptor for the own
 * Pythia. That descriptor is kept in registeredPythia, which DirectoryServiceShutdown passes to
 * Deregister. The "IP" attribute in the descriptor is what PublishRemoteSubnetPythias reads from
 * other machines' entries, and port 11010 appears both in the registered URI and in the IsAlive
 * probe.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.Pythia.Interface;

using System.Collections.Generic;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    public partial class Provider
    {
        #region DirectoryService

        /// <summary>
        /// Erzeugt den DirectoryService und registriert die Pythia im Subnetz
        /// </summary>
        private void DirectoryServiceInit()
        {
            // The registration runs synchronously here, so Initialize does not return until the
            // broadcasts and the directory registration have been attempted.
            this.localDirectoryServiceImpl = new DirectoryServiceImplementation(wsmImpl, this, this.dpCacheInstance);

            this.PythiaSubnetRegistration();
        }

        /// <summary>
        /// Fährt den DirectoryService runter
        /// </summary>
        private void DirectoryServiceShutdown()
        {
            LocalLogger.Enter();
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                // Uses the descriptor stored by SetupLocalPythiaDescriptor during initialization.
                // The result is only logged, and shutdown continues either way.
                errorCode = this.localDirectoryServiceImpl.Deregister(registeredPythia);
                if (errorCode == ErrorCode.OK)
                {
                    LocalLogger.Log(LogLevel.Info, "Erfolgreiche Deregistrierung von Pythia beim WSM");
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, "Fehler bei der Deregistrierung von Pythia beim WSM");
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            // Leave is called without the error code because the method returns nothing.
            LocalLogger.Leave();
        }

        /// <summary>
        /// Veröffentlicht die aktuelle PYTHIA auf Subnetz-Ebene
        /// </summary>
        /// <param name="ip">IP des eigenen Rechners</param>
        private ErrorCode PublishPythia(String ip)
        {
            LocalLogger.Enter(ip);
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                // A UDP datagram socket is opened per call and disposed by the using block.
                using (Socket publisher = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    TDSServerPublicationDO newPublicationData = new TDSServerPublicationDO();
                    // The message carries the IP of the Pythia being announced. When called from
                    // PublishRemoteSubnetPythias, this is a foreign Pythia's address, not this
                    // machine's.
                    newPublicationData.IPAddress = ip;
                    newPublicationData.Command = TDSServerPublicationDO.CommandType.PUBLISH;
                    byte[] buffer = TDSServerPublicationDO.GetBytes(newPublicationData);
                    IPEndPoint receiver = new IPEndPoint(IPAddress.Broadcast, 10999);

                    // Without the broadcast option, the socket refuses to send to a broadcast
                    // address. SendTo would then throw a SocketException, ending in Invalid.
                    publisher.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

                    publisher.SendTo(buffer, receiver);
                    publisher.Close();
                }

                // OK only means the datagram was handed to the socket. UDP gives no confirmation
                // that anyone received it.
                errorCode = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, ip);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, ip);

            return errorCode;
        }

        /// <summary>
        /// Bestimmt ob die IP Adressen im selben Subnetz liegen
        /// </summary>
        /// <param name="localIP">Lokale IP-Adresse</param>
        /// <param name="localSubnet">Lokaler Subnetz</param>
        /// <param name="foreignIP">Nicht Lokale IP-Adresse</param>
        private bool IsSameSubnet(IPAddress localIP, IPAddress localSubnet, IPAddress foreignIP)
        {
            LocalLogger.Enter(localIP, localSubnet, foreignIP);
            bool isSameSubnet = false;

            try
            {
                byte[] foreignAddressBytes = foreignIP.GetAddressBytes();
                byte[] localAddressBytes = localIP.GetAddressBytes();
                byte[] localSubnetAddressBytes = localSubnet.GetAddressBytes();

                // Bit-weises & prüfen
                if ((foreignAddressBytes.Length == localSubnetAddressBytes.Length) &&
                    (localAddressBytes.Length == localSubnetAddressBytes.Length))
                {
                    // This block runs only when all three arrays have equal length. Otherwise, for
                    // example when an IPv6 address meets a four-byte mask, the result stays false.
                    byte[] foreignAddressSubnetBytes = new byte[foreignAddressBytes.Length];
                    for (int i = 0; i < foreignAddressSubnetBytes.Length; i++)
                    {
                        foreignAddressSubnetBytes[i] = (byte) (foreignAddressBytes[i] & localSubnetAddressBytes[i]);
                    }

                    byte[] localAddressSubnetBytes = new byte[localAddressBytes.Length];
                    for (int i = 0; i < localAddressSubnetBytes.Length; i++)
                    {
                        localAddressSubnetBytes[i] = (byte) (localAddressBytes[i] & localSubnetAddressBytes[i]);
                    }

                    IPAddress resultForeignIP = new IPAddress(foreignAddressSubnetBytes);
                    IPAddress resultLocalIP = new IPAddress(localAddressSubnetBytes);
                    // Comparing the string forms matches comparing the masked bytes here, since
                    // both addresses come from arrays of the same length.
                    isSameSubnet = (resultForeignIP.ToString() == resultLocalIP.ToString());
                }
            }
            catch (Exception ex)
            {
                // A null argument, such as a missing netmask from GetLocalSubnetAddress, throws on
                // GetAddressBytes and lands here, giving false. PublishRemoteSubnetPythias then
                // treats every entry as being in another subnet.
                LocalLogger.Catch(ex, localIP, localSubnet, foreignIP);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                isSameSubnet = false;
            }

            LocalLogger.Leave(isSameSubnet, localIP, localSubnet, foreignIP);

            return isSameSubnet;
        }

        // Bestimmt ob der Service im Subnetz erreichbar ist
        private bool IsAlive(String foreignIP)
        {
            LocalLogger.Enter(foreignIP);
            bool isAlive = false;

            try
            {
                // Pythia Interface erstellen
                string serviceUri = String.Format("tcp://{0}:11010/TDSServer", foreignIP);

                // Zum Service verbinden
                ITDSServer proxy = null;
                // The URI matches the one the own descriptor registers (port 11010, path
                // TDSServer). A connection result other than OK leaves isAlive false without
                // calling the proxy.
                ErrorCode errorCode = CommunicationServices.ConnectToService<ITDSServer>(
                    serviceUri,
                    CommunicationServices.Transport.TcpAsyncBinary,
                    CommunicationServices.Formatter.Binary,
                    null,
                    new TimeSpan(0),
                    out proxy);

                if (errorCode == ErrorCode.OK)
                {
                    // A remote call that fails throws and is caught below, which also gives false.
                    isAlive = proxy.IsAlive();
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, foreignIP);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");
                isAlive = false;
            }

            LocalLogger.Leave(isAlive, foreignIP);

            return isAlive;
        }

        /// <summary>
        /// Stellt alle Services fremder Pythias bereit.
        /// </summary>
        /// <param name="localIP">Lokale IP Adresse</param>
        /// <param name="localSubnet">Subnetz des Rechners</param>
        private ErrorCode PublishRemoteSubnetPythias(IPAddress localIP, IPAddress localSubnet)
        {
            LocalLogger.Enter(localIP, localSubnet);
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                IList<IDirectoryServiceInformation> directoryServices = null;
                // Lists the directory entries registered under the Pythia service name, including
                // those created by RegisterPythiaWithWsm on other machines.
                errorCode = this.localDirectoryServiceImpl.Find(TDSSERVICENAME, out directoryServices);

                // A null list with OK is treated like an empty one: nothing is published and OK is
                // returned.
                if (errorCode == ErrorCode.OK && directoryServices != null)
                {
                    foreach (IDirectoryServiceInformation info in directoryServices)
                    {
                        string pythiaIP;
                        // Entries without an "IP" attribute are skipped silently.
                        if (info.Attributes.TryGetValue("IP", out pythiaIP))
                        {
                            // IP Adresse prüfen.
                            IPAddress ipAddress = IPAddress.Parse(pythiaIP);
                            // Only Pythias in another subnet that answer IsAlive are broadcast, so
                            // an entry in the local subnet, including this machine's own, is
                            // skipped. A malformed IP attribute makes IPAddress.Parse throw, and
                            // the outer catch then stops the loop for all remaining entries with
                            // Invalid.
                            if (!IsSameSubnet(localIP, localSubnet, ipAddress) &&
                                IsAlive(ipAddress.ToString()))
                            {
                                // errorCode keeps the last value assigned. The method therefore
                                // reports the result of the last broadcast attempt, or of Find
                                // when no entry qualified.
                                errorCode = PublishPythia(ipAddress.ToString());
                                if (errorCode == ErrorCode.OK)
                                {
                                    LocalLogger.Log(LogLevel.Info, String.Format("Fremder Pythia mit IP {0} im lokalen Subnetz veröffentlicht", ipAddress.ToString()));
                                    if (isMockBackend)
                                    {
                                        // MockBackend soll für Testzwecke nur 1 Pythia zulassen
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, localIP, localSubnet);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, localIP, localSubnet);

            return errorCode;
        }

        /// <summary>
        /// Registriert die Pythia für das lokale Subnetz
        /// </summary>
        /// <returns></returns>
        private ErrorCode PythiaSubnetRegistration()
        {
            LocalLogger.Enter();
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                // DirectoryService.Find kann erst nach dem Initialize-Aufruf ausgeführt werden
                // Für PYTHIA also beim Initialize-Aufruf und nicht vorher

                // Eigenen Pythia Rechner lokalisieren
                IPAddress ip = (IPAddress) HostInfo.Localhost.Address;
                // May be null when no interface carries the local address. Registration still goes
                // on, and the Subnet attribute is then left out.
                IPAddress localSubnet = GetLocalSubnetAddress(ip);

                // Fremde Pythia-Services im lokalen Subnetz veröffentlichen
                errorCode = PublishRemoteSubnetPythias(ip, localSubnet);
                // Publishing foreign Pythias runs before the own registration, and its failure is
                // only logged. The method's return value comes from the registration below.
                if (errorCode == ErrorCode.OK)
                {
                    LocalLogger.Log(LogLevel.Info, "Erfolgreiche Veröffentlichung von fremden Pythia im Subnetz");
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, "Fehler bei der Veröffentlichung von fremden Pythia im Subnetz");
                }

                // Eigene Pythia beim WSM anmelden
                errorCode = RegisterPythiaWithWsm(ip, localSubnet);
                if (errorCode == ErrorCode.OK)
                {
                    LocalLogger.Log(LogLevel.Info, "Erfolgreiche Registrierung von Pythia beim WSM");
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, "Fehler bei der Registrierung von Pythia beim WSM");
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
        /// Erzeugt den Descriptor für die eigene Pythia
        /// </summary>
        /// <param name="localIP">IP Addresse der eigenen Plattform</param>
        /// <param name="localSubnet">Subnetz der eigenen Plattform</param>
        /// <returns></returns>
        private ErrorCode SetupLocalPythiaDescriptor(IPAddress localIP, IPAddress localSubnet)
        {
            LocalLogger.Enter(localIP, localSubnet);
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                // A fresh descriptor replaces any previous one in the field shared with
                // DirectoryServiceShutdown, so Deregister uses the most recent one.
                this.registeredPythia = new DirectoryServiceInformationDO();

                //Format muss so sein
                this.registeredPythia.Format = "binary";

                //Pythia kann nur local sein
                this.registeredPythia.Location = DirectoryServiceLocation.Local;

                //Ist seitens Pythia nicht implementiert
                this.registeredPythia.Performance = 0;

                //Pythia-Connection sollte immer TCP sein
                this.registeredPythia.Protocol = "tcp";

                //Service-Name:
                this.registeredPythia.ServiceName = TDSSERVICENAME;

                //Expected Uri-Format: tcp://127.0.0.1:11010/TDSServer (11010 ist der Pythia-Port)
                this.registeredPythia.Uri = String.Format("tcp://{0}:{1}/TDSServer",
                    WELTADOR.Common.HostInfo.Localhost.Address.AddressString,
                    11010);

                // Attribute für die Pythia initialisieren
                this.registeredPythia.Attributes = new DirectoryServiceAttributesDO();

                // Der Pythia-Version
                this.registeredPythia.Attributes.Add("Version", "0.0.0.0");

                // Der Pythia-Name
                this.registeredPythia.Attributes.Add("Name", "Pythia");

                // Der Hostname
                this.registeredPythia.Attributes.Add("Host", HostInfo.Localhost.Name);
 
                // Wird ein Subnetz spezifiziert so setzte dieses ein
                if (localSubnet != null)
                {
                    this.registeredPythia.Attributes.Add("Subnet", localSubnet.ToString());
                }

                // Die IP-Addresse des Hosts
                this.registeredPythia.Attributes.Add("IP", localIP.ToString());

                // Nach Prozessen suchen
                Process[] processesTDS = Process.GetProcessesByName("TDSServer");
                // The PID is added only when exactly one process named TDSServer is running. With
                // none or several, the attribute is left out.
                if (processesTDS != null && processesTDS.Length == 1)
                {
                    // Die PID der aktuellen Pythia
                    this.registeredPythia.Attributes.Add("PID", processesTDS[0].Id.ToString());
                }

                errorCode = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                // After an exception the field may hold a partly filled descriptor, but Register
                // is not called because the code is Invalid.
                LocalLogger.Catch(ex, localIP, localSubnet);
                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, localIP, localSubnet);

            return errorCode;
        }

        // Registriert die lokale Pythia beim WSM
        private ErrorCode RegisterPythiaWithWsm(IPAddress localIP, IPAddress localSubnet)
        {
            LocalLogger.Enter(localIP, localSubnet);
            ErrorCode errorCode = ErrorCode.Invalid;

            try
            {
                // If the descriptor cannot be built, Register is not called and the setup error
                // code is returned.
                errorCode = this.SetupLocalPythiaDescriptor(localIP, localSubnet);
                if (errorCode != ErrorCode.OK)
                {
                    LocalLogger.Log(LogLevel.Warning, "Fehler bei der Erzeugung des lokalen Pythia-Descriptors");
                }
                else
                {
                    errorCode = this.localDirectoryServiceImpl.Register(this.registeredPythia);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, localIP, localSubnet);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                errorCode = ErrorCode.Invalid;
            }

            LocalLogger.Leave(errorCode, localIP, localSubnet);

            return errorCode;
        }

        /// <summary>
        /// Gibt das lokale Subnetz der IP Adresse zurück
        /// </summary>
        /// <param name="localIP">Lokale IP-Adresse</param>
        /// <returns>Subnetz</returns>
        private IPAddress GetLocalSubnetAddress(IPAddress localIP)
        {
            IPAddress subnetAddress = null;

            try
            {
                // Searches all interfaces for a unicast address whose string form equals localIP
                // and returns that entry's IPv4 mask, for example 255.255.255.0.
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface networkInterface in networkInterfaces)
                {
                    IPInterfaceProperties properties = networkInterface.GetIPProperties();
                    UnicastIPAddressInformationCollection addresses = properties.UnicastAddresses;

                    foreach (UnicastIPAddressInformation address in addresses)
                    {
                        // The match is by string, so an IPv4 address only matches the interface's
                        // IPv4 entry.
                        if (address.Address.ToString() == localIP.ToString())
                        {
                            subnetAddress = address.IPv4Mask;
                            // The inner break leaves only the address loop, so the check after it
                            // is needed to leave the interface loop as well.
                            break;
                        }
                    }

                    if (subnetAddress != null)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the method returns null, as it does when no match
                // exists.
                LocalLogger.Catch(ex, localIP);
                subnetAddress = null;
            }

            return subnetAddress;
        }

        /// <summary>
        /// Liefert den DirectoryService
        /// </summary>
        /// <param name="dirService">DirectoryService der gelesen werden soll</param>
        /// <returns>
        /// OK, wenn Anfrage erfolgreich beantwortet wurde,
        /// ansonsten Fehlercode
        /// </returns>
        public ErrorCode GetDirectoryService(out IDirectoryService dirService)
        {
            LocalLogger.Enter();

            var result = ErrorCode.Invalid;

            dirService = null;
            try
            {
                // Returns the instance created by DirectoryServiceInit. Before Initialize it is
                // null, and the call still reports OK.
                dirService = this.localDirectoryServiceImpl;

                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Error, "Fehler durch geworfene Exception");

                result = ErrorCode.Invalid;
            }

            LocalLogger.Leave(result);

            return result;
        }
        #endregion
    }
}
