using System;
using IXVIVAN.Taurus.IspiAgentService.IIvmConnector;
using IXVIVAN.Taurus.IspiAgentService.Interface;
using DeviceInformation = IXVIVAN.Taurus.IspiAgentService.IIvmConnector.DeviceInformation;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.VehicleAccess.Interface;
using WELTADOR.Common.Data;
using System.Globalization;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// \brief Implements interface IVehicleAccess for virgo FZIs
    public class VirgoAccessImplementation : VehicleAccessImplementation
    {
        #region Fields

        #region Static Fields

        /// <summary>
        /// Display colour assigned as the visual id of every instance of this class.
        /// </summary>
        private const string VISUALID = "#595959";//Grau

        private const string MyClassFile = "WsmProvider\\VirgoAccess\\VirgoAccessImplementation.cs";

        #endregion //Static Fields

        #region Instance Fields

        private ThreadSafeType<IVMConnector> service = new ThreadSafeType<IVMConnector>();

        private ThreadSafeType<Uri> remoteUri = new ThreadSafeType<Uri>();

        /// <summary>
        /// Taken once from the constructor URL and passed to every HSFZ channel check, so it always
        /// matches the port this instance talks to.
        /// </summary>
        private readonly int webServicePort;

        #endregion //Instance Fields

        #endregion // Fields

        #region Construction

        ///<summary>
        /// Initializes a new instance of the <see cref="VirgoAccessImplementation"/> class.
        /// </summary>
        /// <param name="prov">The data provider.</param>
        /// <param name="cache">The data cache.</param>
        /// <param name="url">The url to the web service.</param>
        /// <param name="timeout">The timeout value for web service calls.</param>
        public VirgoAccessImplementation(IDataProcurementProvider prov, IDataProcurementCache cache, Uri url, int timeout)
            : base(null, prov, cache, null)
        {
            remoteUri.Value = url;
            webServicePort = url.Port;

            // Built from the host only, so a URL whose host is H gives "VIRGOACCESS_H". Port and
            // path play no part, and two URLs on the same host get the same id.
            id.Value = string.Format(CultureInfo.InvariantCulture, "VIRGOACCESS_{0}", remoteUri.Value.Host);
            session.Value = new VehicleAccessSessionInfoDO();
            service.Value = new IVMConnector();
            service.Value.Url = url.ToString();
            // The timeout argument is in seconds and the proxy expects milliseconds, so 30 becomes
            // 30000.
            service.Value.Timeout = timeout * 1000;

            visualId.Value = VISUALID;
            firmware.Value = string.Empty;
            serial.Value = string.Empty;

            Connection = new VehicleAccessConnectionInfoDO();
            Session = new VehicleAccessSessionInfoDO();

            // Runs last, after the proxy, session and connection objects exist. If the first
            // contact fails, the constructor throws, so no unreachable instance is ever created.
            // The manager catches this.
            if (Refresh() != ErrorCode.OK)
            {
                throw new InvalidOperationException("Keine Verbindung zum FZI " + remoteUri.Value.ToString());
            }
        }

        #endregion // Construction

        #region VehicleAccessImplementation

        /// <summary>Executes the specified out result.</summary>
        /// <typeparam name="T">The method request type.</typeparam>
        /// <param name="result">The result.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The arguments.</param>
        protected override ErrorCode Execute<T>(out T result, string methodName, params object[] args)
        {
            // Only these four names are answered by the web service. Any other name goes to the
            // base implementation.
            switch (methodName)
            {
                case "ivmReserveDevice":
                    return AllocateFunction<T>(out result, args);
                case "ivmGetDeviceState":
                    return GetDeviceInfoFunction<T>(out result);
                case "ivmReleaseDevice":
                    return ReleaseFunction<T>(out result, args);
                case "ivmRefreshSession":
                    return RefreshFunction<T>(out result);
            }

            return base.Execute<T>(out result, methodName, args);
        }

        protected override void DeleteFromCache()
        {
            //Keine Base-Methode aufrufen => keine Fzis löschen
        }

        #endregion // Methode

        #region Private Methods

        /// <summary>
        /// Ruft die Methode reserveDevice über den WebService <see cref="service"/> auf und AKTUALISIERT 
        /// das Testmodul information object [<see cref="IVehicleAccessSessionInfo"/>].
        /// </summary>
        /// <param name="res">OUT Parameter<br/>Das Resultat der Anfrage<br/>typeof(T) == typeof(<see cref="ReserveDevice"/>).</param>
        /// <param name="args">Die Argumente [string]<br/>[0]: Der Namen des Testmoduls um das es geht.</param>
        /// <returns>ErrorCode.OK falls Anfrage an der <see cref="service"/> erfolgreich, sonst ErrorCode.Invalid</returns>
        /// <exception cref="ArgumentException">wenn typeof(T) != typeof(<see cref="ReserveDevice"/>).</exception>
        private ErrorCode AllocateFunction<T>(out T res, params object[] args)
        {
            ErrorCode myRes = ErrorCode.Undefined;
            // The type check comes before any call. Convert.ChangeType below only works because T
            // is exactly the type created here, which it returns unchanged.
            if (typeof(T) != typeof(ReserveDevice)) { throw new ArgumentException("T ist nicht vom Typ ReserveDevice"); }

            ReserveDevice resReserveDevice = new ReserveDevice();
            ReserveVCIDevice allocation = null;
            // args[0] must be the module name as a string. A missing or non-string argument throws
            // here, outside the try, and reaches the caller.
            string curId = (string)args[0];

            // No exception leaves this call. Network errors are logged at Message level, invalid
            // operations at Error and anything else at Fatal. In every case allocation stays null
            // and Invalid is returned.
            try { allocation = service.Value.reserveDevice(Id, curId, 0); }

            catch (System.Net.WebException e)
            {
                LocalLogger.Log(LogLevel.Message, (Id ?? "FZI-Name Unbekannt") + ": " + e.Message, MyClassFile, new object[] { null, args }, "AllocateFunction", "VirgoAccessImplementation");
            } 
            catch (InvalidOperationException e)
            {
                LocalLogger.Catch(e, MyClassFile, new object[] { null, args }, "AllocateFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Error, e.Message, MyClassFile, new object[] { null, args }, "AllocateFunction", "VirgoAccessImplementation");
            }
            #region Fehlerbehandlung
            catch (Exception e)
            {
                LocalLogger.Catch(e, MyClassFile, new object[] { null, args }, "AllocateFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Fatal, e.Message, MyClassFile, new object[] { null, args }, "AllocateFunction", "VirgoAccessImplementation");
            }
            #endregion // Fehlerbehandlung

            if (allocation != null)
            {
                resReserveDevice.error = allocation.error;
                resReserveDevice.handle = allocation.handle;
                // This holds the command number, not a device id.
                resReserveDevice.id = (short)Command.DeviceStateEx;//5;
                DeviceStateEx devInfo = null;
                // The reservation is followed by a state query. If the query fails, its code is
                // returned and res stays default, so the handle does not reach the caller. The
                // query's failure path also marks this instance ReservedOffline.
                myRes = GetDeviceInfoFunction<DeviceStateEx>(out devInfo);
                if (myRes == ErrorCode.OK)
                {
                    resReserveDevice.listEntry = Converter.ConvertDevStateExToListEntry(devInfo);
                    res = (T)Convert.ChangeType(resReserveDevice, typeof(T));
                }
                else
                {
                    res = default(T);
                }
            }
            else
            {
                res = default(T);
                // Reached when the call threw or the service returned nothing.
                myRes = ErrorCode.Invalid;
            }

            return myRes;
        }

        /// <summary>
        /// Ruft die Methode getDeviceInformation über den WebService <see cref="service"/> auf und AKTUALISIERT 
        /// das Testmodul information object [<see cref="IVehicleAccessSessionInfo"/>].
        /// </summary>
        /// <param name="res">OUT Parameter<br/>Das Resultat der Anfrage<br/>typeof(T) == typeof(<see cref="DeviceStateEx"/>).</param>
        /// <returns>ErrorCode.OK falls Anfrage an der <see cref="service"/> erfolgreich, sonst ErrorCode.Invalid</returns>
        /// <exception cref="ArgumentException">wenn typeof(T) != typeof(<see cref="DeviceStateEx"/>).</exception>
        private ErrorCode GetDeviceInfoFunction<T>(out T res)
        {
            ErrorCode myRes = ErrorCode.Undefined;
            if (typeof(T) != typeof(DeviceStateEx)) { throw new ArgumentException("T ist nicht vom Typ DeviceStateEx"); }

            DeviceInformation devInfo = null;

            try { devInfo = service.Value.getDeviceInformation(); }
           
            catch (System.Net.WebException e)
            {
                LocalLogger.Log(LogLevel.Message, (Id ?? "FZI-Name Unbekannt") + ": " + e.Message, MyClassFile, new object[] { null }, "GetDeviceInfoFunction", "VirgoAccessImplementation");
            }
            catch (InvalidOperationException e)
            {
                LocalLogger.Catch(e, MyClassFile, new object[] { null }, "GetDeviceInfoFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Error, e.Message, MyClassFile, new object[] { null }, "GetDeviceInfoFunction", "VirgoAccessImplementation");
            }
            #region Fehlerbehandlung
            catch (Exception e)
            {
                LocalLogger.Catch(e, MyClassFile, new object[] { null }, "GetDeviceInfoFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Fatal, e.Message, MyClassFile, new object[] { null }, "GetDeviceInfoFunction", "VirgoAccessImplementation");
            }
            #endregion // Fehlerbehandlung

            // Success needs both a reply and a device error equal to OK. Any other device error
            // goes down the offline path just like a failed call.
            if (devInfo != null && devInfo.error == (int)VciDeviceState.OK)
            {
                VciFileHelper.CheckHsfzChannels(devInfo, webServicePort);

                //Da die Taurus Funktionen darauf vertrauen, dass diese Werte immer konstant sind 
                //(z.B. Libraries suchen anhand dieser Werte im entpackten QSV).
                //Hier machen wir eine Ausnahme, da das Testmodul nicht von IXVIVAN-MiMer abhängig zusammengebaut wird
                //und es wird sich von Zeit zu Zeit ändern
                devInfo.id = string.Format(CultureInfo.InvariantCulture, "VIRGOACCESS_{0}", remoteUri.Value.Host);
                // Name and serial get the same value as the id, so the listed device always
                // matches Id, whatever the device reports.
                devInfo.name = string.Format(CultureInfo.InvariantCulture, "VIRGOACCESS_{0}", remoteUri.Value.Host);
                devInfo.serial = string.Format(CultureInfo.InvariantCulture, "VIRGOACCESS_{0}", remoteUri.Value.Host);

                DeviceStateEx resGetDeviceInfo = new DeviceStateEx();
                resGetDeviceInfo.listEntryEx = Converter.ConvertDeviceInfoToListEntryEx(devInfo);
                res = (T)Convert.ChangeType(resGetDeviceInfo, typeof(T));

                myRes = ErrorCode.OK;
            }
            else
            {
                // Every failed query, including those made on behalf of reserve and refresh,
                // zeroes both voltages and marks the device ReservedOffline. On success, this
                // method writes no state.
                BatteryVoltage = 0;
                IgnitionVoltage = 0;
                State = VehicleAccessState.ReservedOffline;
                res = default(T);
                myRes = ErrorCode.Invalid;
            }

            return myRes;
        }

        /// <summary>
        /// Ruft die Methode releaseDevice über den WebService <see cref="service"/> auf und AKTUALISIERT 
        /// das Testmodul information object [<see cref="IVehicleAccessSessionInfo"/>].
        /// </summary>
        /// <param name="res">OUT Parameter<br/>Das Resultat der Anfrage<br/>typeof(T) == typeof(<see cref="ReleaseDevice"/>).</param>
        /// <param name="args">Die Argumente [long]<br/>[0]: Das Handle der Reservierung.</param>
        /// <returns>ErrorCode.OK falls Anfrage an der <see cref="service"/> erfolgreich, sonst ErrorCode.Invalid</returns>
        /// <exception cref="ArgumentException">wenn typeof(T) != typeof(<see cref="ReleaseDevice"/>).</exception>
        private ErrorCode ReleaseFunction<T>(out T res, params object[] args)
        {
            ErrorCode myRes = ErrorCode.Invalid;
            if (typeof(T) != typeof(ReleaseDevice)) { throw new ArgumentException("T ist nicht vom Typ ReleaseDevice"); }

            // The argument must be a boxed long. A boxed int fails the unboxing cast with
            // InvalidCastException, outside the try.
            long curHandle = (long)args[0];
            ReleaseVCIDevice devInfo = null;

            try { devInfo = service.Value.releaseDevice(Id, curHandle); }
            catch (System.Net.WebException e)
            {
                LocalLogger.Log(LogLevel.Message ,(Id ?? "FZI-Name Unbekannt") + ": " + e.Message, MyClassFile, new object[] { null, args }, "ReleaseFunction", "VirgoAccessImplementation");
            } 
            catch (InvalidOperationException e)
            {            
                LocalLogger.Catch(e, MyClassFile, new object[] { null, args }, "ReleaseFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Error, e.Message, MyClassFile, new object[] { null, args }, "ReleaseFunction", "VirgoAccessImplementation");
            }
            #region Fehlerbehandlung
            catch (Exception e)
            {
                LocalLogger.Catch(e, MyClassFile, new object[] { null, args }, "ReleaseFunction", "VirgoAccessImplementation");
                LocalLogger.Log(LogLevel.Fatal, e.Message, MyClassFile, new object[] { null, args }, "ReleaseFunction", "VirgoAccessImplementation");
            }
            #endregion // Fehlerbehandlung

            // OK here only means the service answered. The device's own result is passed on in
            // error and not checked.
            if (devInfo != null)
            {
                ReleaseDevice resReleaseDevice = new ReleaseDevice();
                resReleaseDevice.error = devInfo.error;
                res = (T)Convert.ChangeType(resReleaseDevice, typeof(T));
                myRes = ErrorCode.OK;
            }
            else
            {
                res = default(T);
                myRes = ErrorCode.Invalid;
            }

            return myRes;
        }

        /// <summary>
        /// Ruft die Methode getDeviceInformation über den WebService <see cref="service"/> auf und AKTUALISIERT 
        /// das Testmodul information object [<see cref="IVehicleAccessSessionInfo"/>]. Verarbeitet die ergebnisse direkt weiter.
        /// </summary>
        /// <param name="res">OUT Parameter<br/>Das Resultat der Anfrage<br/>typeof(T) == typeof(<see cref="RefreshSession"/>).</param>
        /// <returns>ErrorCode.OK falls erfolgreich, sonst ErrorCode.Invalid</returns>
        /// <exception cref="ArgumentException">wenn typeof(T) != typeof(<see cref="RefreshSession"/>).</exception>
        private ErrorCode RefreshFunction<T>(out T res)
        {
            if (typeof(T) != typeof(RefreshSession)) { throw new ArgumentException("T ist nicht vom Typ RefreshSession"); }

            ErrorCode myRes = ErrorCode.Undefined;
            DeviceStateEx resGetDeviceInfo = null;

            myRes = GetDeviceInfoFunction<DeviceStateEx>(out resGetDeviceInfo);

            // Any failed query ends here. The offline state it set stays in place.
            if (myRes != ErrorCode.OK || resGetDeviceInfo == null)
            {
                res = default(T);
                return ErrorCode.Invalid;
            }

            // State is written only on this success path. GetDeviceInfoFunction alone never
            // applies a successful reply to this instance.
            VehicleAccessManager.ParseFullDeviceStateEx(resGetDeviceInfo.listEntryEx, this);

            RefreshSession sess = new RefreshSession();
            // Always OK here. Failure is signalled only through the return code, with res default.
            sess.error = (short)VciDeviceState.OK;
            res = (T)Convert.ChangeType(sess, typeof(T));

            return ErrorCode.OK;
        }

        #endregion // Private Methods
    }
}
