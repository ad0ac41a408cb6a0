using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;

namespace WELTADOR.Taurus.DataTransfer.Interface
{
    #region Enums

    public enum ProgressState
    {
        InProgress,
        Complete,
        Error
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Ein Client des Datentransferdienstes (DTS): lädt angeforderte Bundles und meldet den
    /// Fortschritt an die registrierten Listener.
    /// </summary>
    public interface IDataTransferClient
    {
        /// <summary>
        /// Gesetzt, wenn der Client mit einem entfernten Dienst arbeitet.
        /// </summary>
        bool IsRemoteMode();

        /// <summary>
        /// Bricht den laufenden Transfer ab, der dann mit TransferAborted endet; Invalid, wenn
        /// kein Transfer läuft.
        /// </summary>
        ErrorCode Abort();

        /// <summary>
        /// Lädt die Bundles und kehrt erst am Ende zurück: OK, TransferAborted, oder
        /// RemoteGetDataDeniedError für ein Bundle, das der Dienst nicht führt.
        /// </summary>
        ErrorCode GetData(DataTransferRequestedDataDescriptorList requestedData);

        ErrorCode RegisterProgressListener(DataTransferProgressListener listener);

        ErrorCode DeregisterProgressListener(DataTransferProgressListener listener);
    }

    /// <summary>
    /// OEM-spezifische Angaben, die ein Client dem Dienst zu seinen Transfers übergibt.
    /// </summary>
    public interface IDataTransferLocalOemServer
    {
        ErrorCode GetOemSpecificData(out IDictionary<string, object> data);

        ErrorCode SetOemSpecificData(IDictionary<string, object> data);
    }

    /// <summary>
    /// Der Datentransferdienst: erzeugt für jeden Client dessen eigenes Transferobjekt.
    /// </summary>
    public interface IDataTransferService
    {
        ErrorCode CreateClient(out IDataTransferClient client);
    }

    public interface IDataTransferProgress
    {
        long CurrentSize { get; }
        long TotalSize { get; }
        int CurrentElement { get; }
        int TotalElements { get; }
        TimeSpan CurrentTime { get; }

        /// <summary>
        /// Geschätzte Gesamtdauer; TimeSpan.Zero, solange sie nicht bekannt ist.
        /// </summary>
        TimeSpan TotalTime { get; }

        ProgressState State { get; }
    }

    /// <summary>
    /// Ein angefordertes Bundle (z.B. "BaseData") einer Kategorie (Modellreihengruppe);
    /// Constraints schränkt es auf die genannten Elemente ein.
    /// </summary>
    public interface IDataTransferRequestedDataDescriptor
    {
        string Category { get; }
        string Bundle { get; }
        List<string> Constraints { get; }
    }

    #endregion

    #region Data objects

    [Serializable]
    public class DataTransferProgressDO : IDataTransferProgress
    {
        public long CurrentSize { get; set; }
        public long TotalSize { get; set; }
        public int CurrentElement { get; set; }
        public int TotalElements { get; set; }
        public TimeSpan CurrentTime { get; set; }
        public TimeSpan TotalTime { get; set; }
        public ProgressState State { get; set; }
    }

    [Serializable]
    public class DataTransferRequestedDataDescriptor : IDataTransferRequestedDataDescriptor
    {
        public string Category { get; set; }
        public string Bundle { get; set; }
        public List<string> Constraints { get; set; }
    }

    [Serializable]
    public class DataTransferRequestedDataDescriptorList : List<IDataTransferRequestedDataDescriptor>
    {
    }

    /// <summary>
    /// Empfängt den Fortschritt eines Transfers; der Dienst ruft ihn über Remoting zurück, bis
    /// der Listener mit Dispose getrennt wird.
    /// </summary>
    public class DataTransferProgressListener : MarshalByRefObject, IDisposable
    {
        private readonly Action<IDataTransferProgress> progressHandler;

        public DataTransferProgressListener(Action<IDataTransferProgress> progressHandler)
        {
            this.progressHandler = progressHandler;
        }

        public void Report(IDataTransferProgress progress)
        {
            progressHandler(progress);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(this);
        }
    }

    #endregion

    #region Factory

    /// <summary>
    /// Verbindet zum Datentransferdienst unter der Adresse der Einstellung "DataTransferServiceUrl"
    /// (z.B. tcp://127.0.0.1:11030/DataTransferService) und holt dort einen Client. Der Kanal
    /// nimmt Rückrufe an, damit der Dienst die Listener erreicht.
    /// </summary>
    public static class DataTransferFactory
    {
        public const string ServiceUrlSetting = "DataTransferServiceUrl";

        public static ErrorCode CreateClient(out IDataTransferClient client)
        {
            LocalLogger.Enter();
            client = null;
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                IDataTransferService service;
                result = CommunicationServices.ConnectToService(Pathfinder.GetSetting(ServiceUrlSetting), CommunicationServices.Transport.Tcp,
                    CommunicationServices.Formatter.Binary, "0", TimeSpan.Zero, out service);
                if (result == ErrorCode.OK)
                {
                    result = service.CreateClient(out client);
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                client = null;
                result = ErrorCode.Invalid;
            }
            LocalLogger.Leave(result);
            return result;
        }
    }

    #endregion

    #region Error codes

    public class DataTransferErrorCode
    {
        /// <summary>
        /// Keep this above the codes: initializers run in text order.
        /// </summary>
        private static Type classType = null;

        public static readonly ErrorCode RemoteGetDataDeniedError = (ErrorCode)CreateErrorCode(0);

        public static readonly ErrorCode TransferAborted = (ErrorCode)CreateErrorCode(1);

        static DataTransferErrorCode()
        {
            ErrorCode.RegisterType(classType, classType.Name);
        }

        private static int CreateErrorCode(int errorCode)
        {
            if (classType == null)
            {
                MethodBase method = MethodBase.GetCurrentMethod();
                classType = method.ReflectedType;
            }
            return ErrorCode.GetAbsoluteErrorNumber(classType.Name, errorCode);
        }
    }

    #endregion
}
