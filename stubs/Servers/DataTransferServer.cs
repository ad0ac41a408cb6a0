// Stand-in for the data transfer service (DTS) that the data transfer pool's client reaches through
// DataTransferFactory (setting DataTransferServiceUrl, tcp://127.0.0.1:11030/DataTransferService).
// It serves the bundles under stubs/data/DataTransfer/<category>/<bundle>/: GetData copies their
// files to <temp>/DataTransfer/ in steps at the pace of bytesPerSecond.txt, reporting progress to
// the registered listeners; Abort stops it; a bundle it does not hold is denied.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Taurus.DataTransfer.Interface;

namespace StandInServers
{
    public class DataTransferServer : IStandInServer
    {
        private const string Port = "11030";

        private IChannel channel;
        private DataTransferService service;

        public string Name
        {
            get { return "DataTransfer"; }
        }

        public void Start(string dataDirectory)
        {
            ObjRef objRef;
            if (CommunicationServices.ProvideChannel(CommunicationServices.Transport.Tcp, CommunicationServices.Formatter.Binary,
                    CommunicationServices.Direction.Server, Port, TimeSpan.Zero, out channel) != ErrorCode.OK)
                throw new InvalidOperationException("No channel on port " + Port);
            service = new DataTransferService(Path.Combine(dataDirectory, "DataTransfer"));
            CommunicationServices.PublishService(service, "DataTransferService", typeof(IDataTransferService), out objRef);
        }

        public void Stop()
        {
            RemotingServices.Disconnect(service);
            CommunicationServices.CloseChannel(channel);
        }
    }

    /// <summary>
    /// Creates one transfer object per client.
    /// </summary>
    public class DataTransferService : MarshalByRefObject, IDataTransferService
    {
        private readonly string directory;

        public DataTransferService(string directory)
        {
            this.directory = directory;
        }

        public ErrorCode CreateClient(out IDataTransferClient client)
        {
            client = new DataTransfer(directory);
            return ErrorCode.OK;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// The transfers of one client.
    /// </summary>
    public class DataTransfer : MarshalByRefObject, IDataTransferClient, IDataTransferLocalOemServer
    {
        private const int StepsPerSecond = 4;

        private readonly string directory;
        private readonly List<DataTransferProgressListener> listeners = new List<DataTransferProgressListener>();
        private readonly object stateLock = new object();
        private IDictionary<string, object> oemData = new Dictionary<string, object>();
        private bool running;
        private bool aborted;

        public DataTransfer(string directory)
        {
            this.directory = directory;
        }

        public bool IsRemoteMode()
        {
            return true;
        }

        public ErrorCode Abort()
        {
            lock (stateLock)
            {
                if (!running)
                    return ErrorCode.Invalid;
                aborted = true;
                Monitor.PulseAll(stateLock);
            }
            return ErrorCode.OK;
        }

        public ErrorCode RegisterProgressListener(DataTransferProgressListener listener)
        {
            lock (listeners)
                listeners.Add(listener);
            return ErrorCode.OK;
        }

        public ErrorCode DeregisterProgressListener(DataTransferProgressListener listener)
        {
            lock (listeners)
                listeners.Remove(listener);
            return ErrorCode.OK;
        }

        public ErrorCode GetOemSpecificData(out IDictionary<string, object> data)
        {
            data = new Dictionary<string, object>(oemData);
            return ErrorCode.OK;
        }

        public ErrorCode SetOemSpecificData(IDictionary<string, object> data)
        {
            oemData = new Dictionary<string, object>(data);
            return ErrorCode.OK;
        }

        public ErrorCode GetData(DataTransferRequestedDataDescriptorList requestedData)
        {
            lock (stateLock)
            {
                running = true;
                aborted = false;
            }
            try
            {
                List<string> files = new List<string>();
                List<string> targets = new List<string>();
                foreach (IDataTransferRequestedDataDescriptor requested in requestedData)
                {
                    string bundle = Path.Combine(Path.Combine(directory, requested.Category), requested.Bundle);
                    Console.WriteLine("DataTransfer: {0}/{1} [{2}]", requested.Category, requested.Bundle, string.Join(",", requested.Constraints.ToArray()));
                    if (!Directory.Exists(bundle))
                    {
                        Console.WriteLine("DataTransfer: denied {0}/{1}", requested.Category, requested.Bundle);
                        return DataTransferErrorCode.RemoteGetDataDeniedError;
                    }
                    foreach (string file in Directory.GetFiles(bundle))
                    {
                        if (requested.Constraints.Count == 0 || requested.Constraints.Contains(Path.GetFileNameWithoutExtension(file)))
                        {
                            files.Add(file);
                            targets.Add(Path.Combine(Path.Combine(Path.Combine(Path.GetTempPath(), "DataTransfer"), Path.Combine(requested.Category, requested.Bundle)), Path.GetFileName(file)));
                        }
                    }
                }
                foreach (KeyValuePair<string, object> entry in oemData)
                    Console.WriteLine("DataTransfer: {0}={1}", entry.Key, entry.Value);

                DataTransferProgressDO progress = new DataTransferProgressDO { TotalElements = files.Count, State = ProgressState.InProgress };
                foreach (string file in files)
                    progress.TotalSize += new FileInfo(file).Length;
                int bytesPerSecond = int.Parse(File.ReadAllText(Path.Combine(directory, "bytesPerSecond.txt")).Trim());
                int step = Math.Max(1, bytesPerSecond / StepsPerSecond);
                Stopwatch watch = Stopwatch.StartNew();
                progress.TotalTime = TimeSpan.FromSeconds((double)progress.TotalSize / bytesPerSecond);
                Report(progress);

                byte[] buffer = new byte[step];
                for (int i = 0; i < files.Count; i++)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(targets[i]));
                    using (FileStream source = File.OpenRead(files[i]))
                    using (FileStream target = File.Create(targets[i]))
                    {
                        int read;
                        while ((read = source.Read(buffer, 0, step)) > 0)
                        {
                            target.Write(buffer, 0, read);
                            lock (stateLock)
                            {
                                Monitor.Wait(stateLock, 1000 / StepsPerSecond);
                                if (aborted)
                                {
                                    Console.WriteLine("DataTransfer: aborted");
                                    return DataTransferErrorCode.TransferAborted;
                                }
                            }
                            progress.CurrentSize += read;
                            progress.CurrentTime = watch.Elapsed;
                            // Gesamtdauer: die bisherige Zeit und der Rest im Takt der Leitung.
                            progress.TotalTime = watch.Elapsed + TimeSpan.FromSeconds((double)(progress.TotalSize - progress.CurrentSize) / bytesPerSecond);
                            Report(progress);
                        }
                    }
                    progress.CurrentElement++;
                }
                progress.State = ProgressState.Complete;
                Report(progress);
                Console.WriteLine("DataTransfer: complete, {0} files, {1} bytes", files.Count, progress.TotalSize);
                return ErrorCode.OK;
            }
            finally
            {
                lock (stateLock)
                    running = false;
            }
        }

        private void Report(DataTransferProgressDO progress)
        {
            List<DataTransferProgressListener> current;
            lock (listeners)
                current = new List<DataTransferProgressListener>(listeners);
            foreach (DataTransferProgressListener listener in current)
                listener.Report(progress);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
