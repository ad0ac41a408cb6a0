/*
 * Defines the platform's data queries, each returning an ErrorCode and delivering its data through
 * an out parameter. A factory connects a client to the object published at PlatformUrl. The caller
 * receives whatever CommunicationServices.ConnectToService puts into the out parameter, together
 * with its ErrorCode.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Communication;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataSourceService.Interface;
using WELTADOR.Taurus.DataStorage.Interface;
using WELTADOR.Taurus.DealerInfo.Interface;
using WELTADOR.Taurus.DirectoryService.Interface;
using WELTADOR.Taurus.SecureConnectionInfo.Interface;
using WELTADOR.Taurus.SystemInfo.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;

namespace WELTADOR.Taurus.TaurusPlatform.Interface
{
    /// <summary>
    /// Die Daten der Plattform, wie der DataProcurement-Prozess sie aus seinen Versorgern liefert.
    /// </summary>
    public interface ITaurusPlatform
    {
        ErrorCode GetDataStorageList(out IList<IDataStorage> storageList);

        ErrorCode GetDealerInfo(out IDealerInfo dealInfo);

        ErrorCode GetDirectoryServiceList(out IList<IDirectoryService> dsList);

        ErrorCode GetSecureConnectionInfo(out ISecureConnectionInfo scInfo);

        ErrorCode GetSystemInfo(out ISystemInfo sysInfo);

        ErrorCode GetVehicleList(out IList<IVehicleAccess> vehicleList);

        ErrorCode GetDataSourceServiceList(out IList<IDataSourceService> dsList);

        ErrorCode QueryOemInfo<T>(out T result, string query, params object[] args);
    }

    /// <summary>
    /// Verbindet zum laufenden DataProcurement-Prozess: das Procurement-Plugin ist auf dessen
    /// IPC-Kanal unter seiner Id veröffentlicht.
    /// </summary>
    public static class TaurusPlatformFactory
    {
        /// <summary>
        /// Must match the channel and object name under which the DataProcurement process publishes
        /// the procurement object; changing only one side breaks the connection.
        /// </summary>
        public const string PlatformUrl = "ipc://DataProcurement/Procurement";

        public static ErrorCode Create(out ITaurusPlatform platform)
        {
            LocalLogger.Enter();
            ErrorCode result = CommunicationServices.ConnectToService(PlatformUrl, CommunicationServices.Transport.IPC,
                CommunicationServices.Formatter.Binary, null, TimeSpan.Zero, out platform);
            // Leave gets the same code that is returned, so a failed connection shows up in the
            // log with its code.
            LocalLogger.Leave(result);
            return result;
        }
    }
}
