/*
 * Wraps .NET Remoting channel handling for the process. ProvideChannel registers channels,
 * PublishService marshals an object and records every URL under which it is reachable, and
 * ConnectToService returns a proxy, creating a missing channel and checking reachability on the
 * way. The static published map and ipcNames list, guarded by channelLock, are shared by these
 * calls. A channel must therefore be provided before publishing for its URLs to be recorded, and a
 * URL published in this process resolves through its stored ObjRef. CreateChannel builds every
 * channel; CloseChannel stops and unregisters one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading.Tasks;
using WELTADOR.Common.Logger;

namespace WELTADOR.Common.Communication
{
    /// <summary>
    /// Kanäle, Veröffentlichung und Verbindungen über .NET Remoting: IPC (ipc://name/objekt),
    /// TCP (tcp://host:port/objekt) und SOAP über HTTP (http://host:port/objekt). TCP- und
    /// HTTP-Kanäle hören nur auf der Adresse von HostInfo.Localhost.
    /// </summary>
    public static class CommunicationServices
    {
        /// <summary>
        /// Aliases share values, so tcp equals Tcp and Http equals Soap. TcpAsyncBinary has its own
        /// value, but CreateChannel builds TCP channels for it.
        /// </summary>
        public enum Transport
        {
            IPC,
            Tcp,
            tcp = Tcp,
            TcpAsyncBinary,
            Soap,
            Http = Soap
        }

        /// <summary>
        /// bin and Net are aliases of Binary. With None the transport decides: SOAP for
        /// Transport.Soap, binary otherwise.
        /// </summary>
        public enum Formatter
        {
            None,
            Binary,
            bin = Binary,
            Net = Binary,
            Soap
        }

        /// <summary>
        /// Client creates a channel that only sends; Server and Bidirectional both create one that
        /// sends and listens.
        /// </summary>
        public enum Direction
        {
            Server,
            Client,
            Bidirectional
        }

        /// <summary>
        /// Serializes channel registration with all reads and writes of published and ipcNames.
        /// </summary>
        private static readonly object channelLock = new object();

        /// <summary>
        /// URL -> ObjRef der in diesem Prozess veröffentlichten Dienste
        /// </summary>
        private static readonly Dictionary<string, ObjRef> published = new Dictionary<string, ObjRef>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Namen der IPC-Server-Kanäle dieses Prozesses (unter Mono melden sie sich als unix://)
        /// </summary>
        private static readonly List<string> ipcNames = new List<string>();

        /// <summary>
        /// Registriert einen Kanal. port ist bei IPC der Name des Kanals, sonst die Portnummer
        /// ("0": ein freier Port). Ein Server-Kanal nimmt auch Aufrufe entgegen, die Objekte
        /// per Referenz übergeben.
        /// </summary>
        public static ErrorCode ProvideChannel(Transport transport, Formatter formatter, Direction direction, string port, TimeSpan timeout, out IChannel channel)
        {
            LocalLogger.Enter(transport, formatter, direction, port, timeout);
            ErrorCode result = ErrorCode.Invalid;
            channel = null;
            try
            {
                lock (channelLock)
                {
                    // CreateChannel gives each channel a unique name, so several channels of the
                    // same transport can be registered side by side.
                    channel = CreateChannel(transport, formatter, direction, port, timeout);
                    ChannelServices.RegisterChannel(channel, false);
                    if (transport == Transport.IPC && direction != Direction.Client)
                        ipcNames.Add(port);
                }
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, transport, formatter, direction, port);
                // The out channel is null on any failure, even when creation succeeded and only
                // registration threw.
                channel = null;
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Veröffentlicht service unter uri auf allen Server-Kanälen des Prozesses.
        /// </summary>
        public static ErrorCode PublishService(object service, string uri, Type type, out ObjRef objRef)
        {
            LocalLogger.Enter(uri, type);
            ErrorCode result = ErrorCode.Invalid;
            objRef = null;
            try
            {
                // The cast or Marshal can throw, for example for a service that is not a
                // MarshalByRefObject. The error is logged, and Invalid is returned with objRef
                // null.
                objRef = RemotingServices.Marshal((MarshalByRefObject)service, uri, type);
                lock (channelLock)
                {
                    foreach (object data in objRef.ChannelInfo.ChannelData)
                    {
                        ChannelDataStore store = data as ChannelDataStore;
                        if (store == null)
                            continue;
                        foreach (string channelUri in store.ChannelUris)
                            published[channelUri.TrimEnd('/') + "/" + uri] = objRef;
                    }
                    foreach (string name in ipcNames)
                        published["ipc://" + name + "/" + uri] = objRef;
                }
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, uri, type);
            }
            LocalLogger.Leave(result, uri);
            return result;
        }

        /// <summary>
        /// Verbindet zum Dienst unter url; OK nur, wenn er erreichbar ist. Fehlt dem Prozess ein
        /// Kanal für das Schema der URL,
        /// wird einer angelegt; callbackPort (nur TCP/HTTP) lässt ihn zusätzlich auf diesem Port
        /// ("0": ein freier Port) Rückrufe annehmen.
        /// </summary>
        public static ErrorCode ConnectToService<T>(string url, Transport transport, Formatter formatter, string callbackPort, TimeSpan timeout, out T proxy)
        {
            LocalLogger.Enter(url, transport, formatter, callbackPort, timeout);
            ErrorCode result = ErrorCode.Invalid;
            proxy = default(T);
            try
            {
                ObjRef objRef;
                lock (channelLock)
                {
                    // A URL published in this process is looked up first. The key must match apart
                    // from case, so a host spelled differently from the channel's URI takes the
                    // remote path.
                    published.TryGetValue(url, out objRef);
                    // A channel is added only when no registered sender can build a message sink
                    // for the URL, or when a callback port is requested and no listening channel
                    // serves the URL's scheme.
                    if (!HasSenderFor(url) || (callbackPort != null && !HasReceiverFor(url)))
                    {
                        Direction direction = callbackPort == null ? Direction.Client : Direction.Bidirectional;
                        // The transport follows the URL scheme where known. Without callbackPort
                        // the channel is client-only and the "0" is never parsed; with it, the
                        // channel also listens on that port at the localhost address.
                        ChannelServices.RegisterChannel(CreateChannel(SchemeTransport(url, transport), formatter, direction, callbackPort ?? "0", timeout), false);
                    }
                }
                // Ein Dienst dieses Prozesses wird über sein ObjRef (mit Typinformation)
                // aufgelöst; so kann die Referenz unverändert an andere Prozesse weitergegeben
                // werden.
                proxy = objRef != null ? (T)RemotingServices.Unmarshal(objRef) : (T)Activator.GetObject(typeof(T), url);
                // A local ObjRef counts as reachable without a probe. Activator.GetObject returns
                // a proxy before any contact, so only Reachable proves a remote service; for
                // example, a tcp URL whose port refuses connections yields Invalid and a default
                // proxy.
                result = proxy != null && (objRef != null || Reachable(url, proxy, timeout)) ? ErrorCode.OK : ErrorCode.Invalid;
                if (result != ErrorCode.OK)
                    proxy = default(T);
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, url, transport, formatter);
                proxy = default(T);
            }
            LocalLogger.Leave(result, url);
            return result;
        }

        /// <summary>
        /// Eine Verbindung gilt erst, wenn der Dienst erreichbar ist: bei TCP und HTTP nimmt sein
        /// Port Verbindungen an, bei IPC antwortet das Objekt (Abfrage seines Lease). timeout
        /// begrenzt die Prüfung (TimeSpan.Zero: 5 Sekunden).
        /// </summary>
        private static bool Reachable(string url, object proxy, TimeSpan timeout)
        {
            // A zero or negative timeout means 5000 ms. A positive timeout is truncated to whole
            // milliseconds.
            int waitMs = timeout > TimeSpan.Zero ? (int)timeout.TotalMilliseconds : 5000;
            Uri uri = new Uri(url);
            if (uri.Scheme == "tcp" || uri.Scheme == "http")
            {
                // Each resolved address is tried in turn with its own wait, so a host with two
                // addresses can take up to twice the timeout. A refused connection throws
                // SocketException, and the next address is tried.
                foreach (IPAddress address in Dns.GetHostAddresses(uri.Host))
                {
                    using (Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                    {
                        try
                        {
                            IAsyncResult pending = socket.BeginConnect(address, uri.Port, null, null);
                            // When the wait runs out, the socket is disposed, which abandons the
                            // pending connect.
                            if (pending.AsyncWaitHandle.WaitOne(waitMs))
                            {
                                socket.EndConnect(pending);
                                return true;
                            }
                        }
                        catch (SocketException)
                        {
                        }
                    }
                }
                // True here means the port accepts connections; the object itself is never called.
                return false;
            }
            // For IPC and any other scheme, the proxy itself is called. GetLifetimeService is a
            // remote call, and running it as a task bounds the wait. A probe that times out keeps
            // running; one that faults makes Wait throw an AggregateException, which reaches the
            // catch in ConnectToService.
            MarshalByRefObject service = (MarshalByRefObject)proxy;
            Task probe = Task.Run(() => service.GetLifetimeService());
            return probe.Wait(waitMs);
        }

        public static ErrorCode CloseChannel(IChannel channel)
        {
            LocalLogger.Enter(channel);
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                // Listening channels stop before they are unregistered, releasing their port or
                // pipe; client-only channels skip this. An exception from either step is logged
                // and returns Invalid.
                IChannelReceiver receiver = channel as IChannelReceiver;
                if (receiver != null)
                    receiver.StopListening(null);
                ChannelServices.UnregisterChannel(channel);
                result = ErrorCode.OK;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, channel);
            }
            LocalLogger.Leave(result);
            return result;
        }

        private static bool HasSenderFor(string url)
        {
            foreach (IChannel registered in ChannelServices.RegisteredChannels)
            {
                IChannelSender sender = registered as IChannelSender;
                string objectUri;
                // A sender accepts the URL when CreateMessageSink returns a sink for it; the
                // objectUri output is not used.
                if (sender != null && sender.CreateMessageSink(url, null, out objectUri) != null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ob ein Server-Kanal des Prozesses Rückrufe über das Schema der URL annimmt.
        /// </summary>
        private static bool HasReceiverFor(string url)
        {
            string scheme = new Uri(url).Scheme + "://";
            foreach (IChannel registered in ChannelServices.RegisteredChannels)
            {
                IChannelReceiver receiver = registered as IChannelReceiver;
                ChannelDataStore store = receiver != null ? receiver.ChannelData as ChannelDataStore : null;
                if (store == null)
                    continue;
                foreach (string channelUri in store.ChannelUris)
                {
                    if (channelUri.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Das Schema der URL bestimmt den Kanal.
        /// </summary>
        private static Transport SchemeTransport(string url, Transport transport)
        {
            // The prefix tests ignore case. An unlisted scheme, such as https:, keeps the caller's
            // transport.
            if (url.StartsWith("ipc:", StringComparison.OrdinalIgnoreCase)) return Transport.IPC;
            if (url.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) return Transport.Tcp;
            if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase)) return Transport.Soap;
            return transport;
        }

        private static IChannel CreateChannel(Transport transport, Formatter formatter, Direction direction, string port, TimeSpan timeout)
        {
            IDictionary properties = new Hashtable();
            // Transport, direction, port and a fresh GUID make up the name, for example
            // IPC.Server.app plus 32 hex digits, so it never clashes with an earlier registration.
            properties["name"] = transport + "." + direction + "." + port + "." + Guid.NewGuid().ToString("N");
            // Set only when positive; otherwise the channel's own default applies.
            if (timeout > TimeSpan.Zero)
                properties["timeout"] = (int)timeout.TotalMilliseconds;

            // SOAP sinks come from an explicit Soap formatter, or from None on the SOAP transport;
            // everything else gets binary sinks.
            bool soap = formatter == Formatter.Soap || (formatter == Formatter.None && transport == Transport.Soap);
            IClientChannelSinkProvider clientSinks = soap ? (IClientChannelSinkProvider)new SoapClientFormatterSinkProvider() : new BinaryClientFormatterSinkProvider();
            IServerChannelSinkProvider serverSinks = soap
                ? (IServerChannelSinkProvider)new SoapServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full }
                : new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };

            if (transport == Transport.IPC)
            {
                // Client IPC channels need no port name. Server and bidirectional ones use port as
                // the pipe name, and any socket left behind under that name is removed first.
                if (direction == Direction.Client)
                    return new IpcClientChannel(properties, clientSinks);
                properties["portName"] = port;
                RemoveStaleSocket(port);
                return new IpcChannel(properties, clientSinks, serverSinks);
            }

            // Listening TCP and HTTP channels parse port as an integer, and non-numeric text
            // throws to the caller. They bind to the localhost address and also report it as the
            // machine name in their URIs.
            if (direction != Direction.Client)
            {
                string address = HostInfo.Localhost.Address.AddressString;
                properties["port"] = int.Parse(port);
                properties["bindTo"] = address;
                properties["machineName"] = address;
            }
            if (transport == Transport.Soap)
            {
                if (direction == Direction.Client)
                    return new HttpClientChannel(properties, clientSinks);
                return new HttpChannel(properties, clientSinks, serverSinks);
            }
            // Everything that is neither IPC nor Soap, including TcpAsyncBinary, becomes TCP.
            if (direction == Direction.Client)
                return new TcpClientChannel(properties, clientSinks);
            return new TcpChannel(properties, clientSinks, serverSinks);
        }

        /// <summary>
        /// Unter Mono ist ein IPC-Kanal ein Unix-Socket im Temp-Verzeichnis, den ein beendeter
        /// Prozess zurücklassen kann; ein neuer Server gleichen Namens ersetzt ihn.
        /// </summary>
        private static void RemoveStaleSocket(string portName)
        {
            // Runs only on Mono with a non-Windows path separator, where the socket file is the
            // port name in the temp directory.
            if (Type.GetType("Mono.Runtime") == null || Path.DirectorySeparatorChar == '\\')
                return;
            string socket = Path.Combine(Path.GetTempPath(), portName);
            if (File.Exists(socket))
                File.Delete(socket);
        }
    }
}
