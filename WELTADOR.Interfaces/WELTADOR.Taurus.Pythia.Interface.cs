using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;

namespace WELTADOR.Taurus.Pythia.Interface
{
    #region Enums

    /// <summary>
    /// Ort eines Dienstes im Verzeichnis (Pythia). Die Verzeichnisdienste ordnen Alice und Bob
    /// ihren eigenen Orten zu.
    /// </summary>
    public enum Location
    {
        Alice = 0,
        Bob = 1,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Beschreibung eines Dienstes, wie der TDS-Server (Pythia) sie führt.
    /// </summary>
    public interface ITDSInformation
    {
        SerializableDictionary<string, string> Attributes { get; set; }
        string Format { get; set; }
        Location Location { get; set; }
        int Performance { get; set; }
        string Protocol { get; set; }
        string ServiceName { get; set; }
        string Uri { get; set; }
    }

    /// <summary>
    /// Der TDS-Server (Pythia) eines Rechners: ein Remote-Objekt "TDSServer" über TCP auf
    /// Port 11010, das die angemeldeten Dienste führt.
    /// </summary>
    public interface ITDSServer
    {
        ErrorCode FindService(string serviceName, out IList<ITDSInformation> serviceInfos);
        ErrorCode RegisterService(TDSInformationDO serviceInfo);
        ErrorCode DeregisterService(TDSInformationDO serviceInfo);
        bool IsAlive();
    }

    /// <summary>
    /// Client des TDS-Servers dieses Rechners.
    /// </summary>
    public interface ITDSClient
    {
        ErrorCode FindService(string serviceName, out IList<ITDSInformation> serviceInfos);
    }

    #endregion

    #region Data objects

    [Serializable]
    public class TDSInformationDO : ITDSInformation
    {
        public SerializableDictionary<string, string> Attributes { get; set; }
        public string Format { get; set; }
        public Location Location { get; set; }
        public int Performance { get; set; }
        public string Protocol { get; set; }
        public string ServiceName { get; set; }
        public string Uri { get; set; }
    }

    /// <summary>
    /// Nachricht, mit der ein TDS-Server im Subnetz bekannt gemacht wird (UDP-Broadcast).
    /// </summary>
    [Serializable]
    public class TDSServerPublicationDO
    {
        public enum CommandType
        {
            PUBLISH,
        }

        public string IPAddress { get; set; }
        public CommandType Command { get; set; }

        /// <summary>
        /// Die Nachricht als Bytes (binär serialisiert).
        /// </summary>
        public static byte[] GetBytes(TDSServerPublicationDO publication)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, publication);
                return stream.ToArray();
            }
        }
    }

    #endregion

    #region Client

    /// <summary>
    /// Erzeugt den Client des TDS-Servers dieses Rechners.
    /// </summary>
    public static class TDSClientFactory
    {
        /// <summary>
        /// Liefert einen Client des TDS-Servers, oder null, wenn keine Verbindung zu ihm aufgebaut
        /// werden kann.
        /// </summary>
        public static ITDSClient CreateTDSClient(Version version)
        {
            LocalLogger.Enter(version);
            ITDSClient client = null;
            ITDSServer server;
            if (CommunicationServices.ConnectToService(TDSClient.Url, CommunicationServices.Transport.Tcp,
                    CommunicationServices.Formatter.Binary, null, TimeSpan.Zero, out server) == ErrorCode.OK)
            {
                client = new TDSClient(server);
            }
            LocalLogger.Leave(client, version);
            return client;
        }
    }

    internal class TDSClient : ITDSClient
    {
        public const string Url = "tcp://localhost:11010/TDSServer";

        private readonly ITDSServer server;

        public TDSClient(ITDSServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Fragt den TDS-Server; ist er nicht erreichbar, ist das Ergebnis Invalid.
        /// </summary>
        public ErrorCode FindService(string serviceName, out IList<ITDSInformation> serviceInfos)
        {
            LocalLogger.Enter(serviceName);
            ErrorCode result = ErrorCode.Invalid;
            serviceInfos = null;
            try
            {
                result = server.FindService(serviceName, out serviceInfos);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, serviceName);
                serviceInfos = null;
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result, serviceName);
            return result;
        }
    }

    #endregion
}
