namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
   using global::WELTADOR.Common;
   using global::WELTADOR.Common.Logger;
   using global::WELTADOR.Common.System.WinAPI;
   using global::WELTADOR.Taurus.DataProcurementCache.Interface;
   using global::WELTADOR.Taurus.DataProcurementProvider.Interface;
   using global::WELTADOR.Taurus.VehicleAccess.Interface;
   using System;
   using System.Globalization;
   using System.IO;
   using System.Net;
   using System.Net.NetworkInformation;
   using System.Runtime.InteropServices;
   using System.Text;
   using System.Threading;

   /// <summary>
   /// Erstellt eine PassThruDevice Instanz.
   /// </summary>
   internal class PassThruConnector : IDisposable, IPassThruDeviceConnector
   {
      /// <summary>
      /// Delegate Definition der erwarteten PassThruOpen Funktion.
      /// </summary>
      /// <param name="voidPtr">Device</param>
      /// <param name="deviceId">DuPort Device Control</param>
      /// <returns>Funktionsaufruf erfolgreich</returns>
      private delegate int PassThruOpen(IntPtr voidPtr, ref uint deviceId);

      /// <summary>
      /// Delegate Definition der erwarteten PassThruConnect Funktion.
      /// </summary>
      /// <param name="deviceID">Device Control Device Id (<see cref="PassThruOpen"/>).</param>
      /// <param name="protocolId">Protocol Beispiel: <list type="bullet"><item>CAN=5</item><item>ISO15765=6</item></list>.</param>
      /// <param name="flags">Flags Beispiel: <list type="bullet"><item>SIX_BIT_CAN_ID=0x00000010</item><item>PART_OF_MSG=0x00000400</item><item>ISO15765 = 6.</item></list></param>
      /// <param name="baudRate">Baud Rate Beispiel: <list type="bullet"><item>500000'er</item><item>250000'er</item><item>125000'er</item></list></param>
      /// <param name="channelID">Channel Id</param>
      /// <returns>Funktionsaufruf erfolgreich</returns>
      private delegate int PassThruConnect(uint deviceID, uint protocolId, uint flags, uint baudRate, ref uint channelID);

      /// <summary>
      /// Delegate Definition der erwarteten PassThruDisconnect Funktion.
      /// </summary>
      /// <param name="channelID">Channel Id (<see cref="PassThruConnect"/>).</param>
      /// <returns>Funktionsaufruf erfolgreich</returns>
      private delegate int PassThruDisconnect(uint channelID);

      /// <summary>
      /// Delegate Definition der erwarteten PassThruClose Funktion.
      /// </summary>
      /// <param name="deviceId">Device Id (<see cref="PassThruOpen"/>).</param>
      /// <returns>Funktionsaufruf erfolgreich</returns>
      private delegate int PassThruClose(uint deviceId);

      /// <summary>
      /// Quelldatei für die Protokollierung.
      /// </summary>
      private const string sourceFilePath = "PassThruDeviceProvider\\PassThruConnector.cs";

      /// <summary>
      /// Kein Fehler.
      /// </summary>
      private const int STATUS_NOERROR = 0x00;

      /// <summary>
      /// Device bereits in Benutzung.
      /// </summary>
      private const int ERR_DEVICE_IN_USE = 0x0E;

      /// <summary>
      /// Protocol Typ für Programmierung.
      /// </summary>
      private const uint ISO15765 = 0x00000006;

      /// <summary>
      /// Standard Baudrate.
      /// </summary>
      private const uint BAUDRATE = 500000u;

      /// <summary>
      /// PassThru Bibliothek.
      /// </summary>
      private IntPtr passThruModule = IntPtr.Zero;

      /// <summary>
      /// Funktionszeiger PassThru Open.
      /// </summary>
      private PassThruOpen passThruOpenDelegate;

      /// <summary>
      /// Funktionszeiger PassThru Connect.
      /// </summary>
      private PassThruConnect passThruConnectDelegate;

      /// <summary>
      /// Funktionszeiger PassThru Disconnect.
      /// </summary>
      private PassThruDisconnect passThruDisconnectDelegate;

      /// <summary>
      /// Funktionszeiger PassThru Close.
      /// </summary>
      private PassThruClose passThruCloseDelegate;

      /// <summary>
      /// PassThruDevice.
      /// </summary>
      internal VehicleAccessImplementation device = null;

      /// <summary>
      /// PassThru Instanz Zähler.
      /// </summary>
      private static int passThruCounter;

      /// <summary>
      /// Instanz der PassThruDevice.
      /// </summary>
      private string PassThruInstanceId;

      /// <summary>
      /// Id der PassThruDevice.
      /// </summary>
      private string PassThruDeviceId;

      /// <summary>
      /// PassThru-Treiber-Bibliothek.
      /// </summary>
      private string libPath = string.Empty;

      /// <summary>
      /// Gesetztes Umleitungsport an die erkannte PassThru.
      /// </summary>
      private string redirectionPort;

      /// <summary>
      /// DataProcurementProvider Instanz.
      /// </summary>
      private readonly IDataProcurementProvider provider;

      /// <summary>
      /// DataProcurementCache Instanz
      /// </summary>
      private readonly IDataProcurementCache dpCacheInstance = null;

      /// <summary>
      /// Zeitpunkt der letzten Verbindungsprüfung.
      /// </summary>
      private DateTime? lastConnectionCheck = null;

      /// <summary>
      /// Konstruktor: erstellt eine PassThruDevice
      /// </summary>
      /// <param name="pttInstanceId">Instanz</param>
      /// <param name="libraryPath">Pfad zur PassThru Bibliothek</param>
      /// <param name="redirectionPortParam">Umleitungsport für PassThru</param>
      /// <param name="prov">DataProcurementProvider Instanz</param>
      /// <param name="cache">DataProcurementCache Instanz</param>
      internal PassThruConnector(string pttInstanceId, string libraryPath, string redirectionPortParam, IDataProcurementProvider prov, IDataProcurementCache cache)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { libraryPath, prov, cache });
         // The constructor only stores its arguments. The library is loaded lazily by the first
         // CheckPassThruDevice call.
         this.PassThruInstanceId = pttInstanceId;
         this.libPath = string.Empty;
         this.provider = prov;
         this.dpCacheInstance = cache;
         this.libPath = libraryPath;
         this.redirectionPort = redirectionPortParam;
         LocalLogger.Leave(null, sourceFilePath, new object[] { libraryPath, prov, cache });
      }

      /// <summary>
      /// Initialsiert die Funktionszeiger.
      /// </summary>
      /// <returns>Fehlercode.</returns>
      private ErrorCode InitializeFunctionDelegates()
      {
         ErrorCode result = ErrorCode.Invalid;
         LocalLogger.Enter(sourceFilePath);
         try
         {
            // GetProcAddress yields IntPtr.Zero for a missing export.
            // Marshal.GetDelegateForFunctionPointer then throws an ArgumentNullException, which
            // the ArgumentException handler below catches, so a library lacking any of the four
            // exports leaves the result Invalid.
            IntPtr ptrToPassThruOpen = Kernel32.GetProcAddress(this.passThruModule, "PassThruOpen");
            this.passThruOpenDelegate = (PassThruOpen)Marshal.GetDelegateForFunctionPointer(ptrToPassThruOpen, typeof(PassThruOpen));
            IntPtr ptrToPassThruConnect = Kernel32.GetProcAddress(this.passThruModule, "PassThruConnect");
            this.passThruConnectDelegate = (PassThruConnect)Marshal.GetDelegateForFunctionPointer(ptrToPassThruConnect, typeof(PassThruConnect));
            IntPtr ptrToPassThruDisconnect = Kernel32.GetProcAddress(this.passThruModule, "PassThruDisconnect");
            this.passThruDisconnectDelegate = (PassThruDisconnect)Marshal.GetDelegateForFunctionPointer(ptrToPassThruDisconnect, typeof(PassThruDisconnect));
            IntPtr ptrToPassThruClose = Kernel32.GetProcAddress(this.passThruModule, "PassThruClose");
            this.passThruCloseDelegate = (PassThruClose)Marshal.GetDelegateForFunctionPointer(ptrToPassThruClose, typeof(PassThruClose));
            if (this.passThruOpenDelegate == null || this.passThruConnectDelegate == null || this.passThruDisconnectDelegate == null || this.passThruCloseDelegate == null)
            {
               LocalLogger.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Die Funktionszeiger auf die PassThru-Treiber-Bibliotheks-Funktionen konnte nicht ermittelt werden: \n{0}", libPath));
            }
            else
            {
               result = ErrorCode.OK;
               LocalLogger.Log(LogLevel.Info, "Funktionszeiger auf PassThru-Treiber-Bibliotheks-Funktionen konnten erfolgreich geladen werden.");
            }
         }
         catch(ArgumentException aEx)
         {
            result = ErrorCode.Invalid;
            LocalLogger.Catch(aEx);
            LocalLogger.Log(LogLevel.Error, "Die Funktionszeiger auf die PassThru-Treiber-Bibliotheks-Funktionen konnte nicht ermittelt werden");
         }

         LocalLogger.Leave(result, sourceFilePath);
         return result;
      }

      /// <summary>
      /// Lädt die PassThru-Treiber-Bibliothek.
      /// </summary>
      /// <param name="pathToLib">Pfad zur PassThru-Treiber-Bibliothek.</param>
      /// <returns>Fehlercode.</returns>
      private ErrorCode LoadPassThruDeviceLibrary(string pathToLib)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { pathToLib });
         ErrorCode result = ErrorCode.Invalid;
         this.passThruModule = Kernel32.LoadLibrary(pathToLib);
         // The error is read right after LoadLibrary, before the logging calls below can overwrite
         // the thread's last error value.
         int err = Marshal.GetLastWin32Error();
         if (this.passThruModule != IntPtr.Zero)
         {
            result = ErrorCode.OK;
            LocalLogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "PassThru-Treiber-Bibliothek konnte erfolgreich geladen werden: \n{0}", this.libPath));
         }
         else
         {
            LocalLogger.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Fehler {0} beim Laden der PassThru-Treiber-Bibliothek", err));
         }

         LocalLogger.Leave(result, sourceFilePath, new object[] { pathToLib });
         return result;
      }

      /// <summary>
      /// Connects to the passthru device.
      /// </summary>
      /// <param name="voidPtr">Must always be NULL</param>
      /// <param name="deviceId">The passsthru device ID returned upon successfull connection</param>
      /// <returns>error code</returns>
      private ErrorCode OpenPassThruDevice(IntPtr voidPtr, ref uint deviceId)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { voidPtr, deviceId });
         ErrorCode result = ErrorCode.Invalid;
         // Only STATUS_NOERROR maps to OK. The device-in-use code is passed on as is; every other
         // driver code becomes Invalid and is kept only in the log.
         int ret = passThruOpenDelegate(voidPtr, ref deviceId);
         if (ret == STATUS_NOERROR)
         {
            result = ErrorCode.OK;
            LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "Verbindung mit PassThru-Gerät erfolgreich geöffnet. deviceId: {0}", deviceId));
         }
         else
         {
            if (ret == ERR_DEVICE_IN_USE)
            {
               result = (ErrorCode)ERR_DEVICE_IN_USE;
            }

            LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "Herstellen der Verbindung zum PassThru-Gerät (deviceId: {0}) fehlgeschlagen, Fehlerwert: {1}", deviceId, ret));
         }

         LocalLogger.Leave(result, sourceFilePath, new object[] { voidPtr, deviceId });
         return result;
      }

      /// <summary>
      /// Creates a connection to a specific passthru channel.
      /// </summary>
      /// <param name="deviceId">The passthru device ID returned by PassThruOpen.</param>
      /// <param name="protocolId">The requested protocol ID. E.g. ISO15765, J1850, etc.</param>
      /// <param name="flags">Protocol-dependent values used to enable/select various options of the passthru device.</param>
      /// <param name="baudrate">The requested baud rate. E.g. 5000000, 250000, etc.</param>
      /// <param name="channelId">The channel ID returned upon successful connection.</param>
      /// <returns>error code</returns>
      private ErrorCode ConnectPassThruDevice(uint deviceId, uint protocolId, uint flags, uint baudrate, ref uint channelId)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { deviceId, protocolId, flags, baudrate, channelId });
         ErrorCode result = ErrorCode.Invalid;
         // The channel id is valid only when the call returns STATUS_NOERROR; it must later be
         // passed to DisconnectPassThruDevice.
         int ret = passThruConnectDelegate(deviceId, protocolId, flags, baudrate, ref channelId);
         if (ret == STATUS_NOERROR)
         {
            result = ErrorCode.OK;
            LocalLogger.Log(
               LogLevel.Debug,
               string.Format(
               CultureInfo.InvariantCulture,
               "Verbindung mit PassThru-Gerät erfolgreich hergestellt. \ndeviceID: {0} \nprotocolId: {1} \nflags: {2} \nbaudrate: {3} \nchannelID: {4}",
               deviceId,
               protocolId,
               flags,
               baudrate,
               channelId
               ));
         }
         else
         {
            LocalLogger.Log(
               LogLevel.Warning,
               string.Format(
               CultureInfo.InvariantCulture,
               "Failed to Connect to PassThruDevice, Error: {0}\ndeviceID: {1} \nprotocolId: {2} \nflags: {3} \nbaudrate: {4} \nchannelID: {5}",
               ret,
               deviceId,
               protocolId,
               flags,
               baudrate,
               channelId
               ));
         }

         LocalLogger.Leave(result, sourceFilePath, new object[] { deviceId, protocolId, flags, baudrate, channelId });
         return result;
      }


      /// <summary>
      /// Closes a connection to a passthru channel.
      /// </summary>
      /// <param name="channelId">The channel ID returned by PassThruConnect.</param>
      /// <returns>error code</returns>
      private ErrorCode DisconnectPassThruDevice(uint channelId)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { channelId });
         ErrorCode result = ErrorCode.Invalid;
         int ret = passThruDisconnectDelegate(channelId);
         if (ret == STATUS_NOERROR)
         {
            result = ErrorCode.OK;
            LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "Verbindung mit PassThru-Gerät erfolgreich getrennt. channelID: {0}", channelId));
         }
         else
         {
            LocalLogger.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Failed to Disconnect from PassThruDevice (channelID: {0}), Error: {1}", channelId, ret));
         }

         LocalLogger.Leave(result, sourceFilePath, new object[] { channelId });
         return result;
      }

      /// <summary>
      /// Closes the connection to the driver.
      /// </summary>
      /// <param name="deviceId">The passthru device ID returned by PassThruOpen.</param>
      /// <returns>error code</returns>
      private ErrorCode ClosePassThruDevice(uint deviceId)
      {
         LocalLogger.Enter(sourceFilePath, new object[] { deviceId });
         ErrorCode result = ErrorCode.Invalid;
         int ret = passThruCloseDelegate(deviceId);
         if (ret == STATUS_NOERROR)
         {
            result = ErrorCode.OK;
            LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "Verbindung mit PassThru-Gerät erfolgreich geschlossen. deviceID: {0}", deviceId));
         }
         else
         {
            LocalLogger.Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Failed to Close PassThruDevice (deviceID: {0}), Error: {1}", deviceId, ret));
         }

         LocalLogger.Leave(result, sourceFilePath, new object[] { deviceId });
         return result;
      }

      /// <summary>
      /// Führt den VerbindungsTest durch OpenPassThruDevice → ConnectPassThruDevice → DisconnectPassThruDevice → ClosePassThruDevice
      /// </summary>
      /// <returns>Fehlercode</returns>
      internal bool CheckPassThruDevice()
      {
         LocalLogger.Enter(sourceFilePath);
         bool result = false;
         ErrorCode err = ErrorCode.Invalid;
         // With an empty path or a missing file nothing is loaded and the result stays false.
         if (String.IsNullOrEmpty(this.libPath) || !File.Exists(this.libPath))
         {
            LocalLogger.Log(LogLevel.Error, "Der Pfad zur PassThru-Treiber-Bibliothek ist leer oder Datei existiert nicht");
         }
         else
         {
            // Bibliothek laden (nur falls nicht schon geladen)
            if (this.passThruModule == IntPtr.Zero)
            {
               err = LoadPassThruDeviceLibrary(this.libPath);
               if (ErrorCode.OK != err || this.passThruModule == IntPtr.Zero)
               {
                  LocalLogger.Log(LogLevel.Error, "Der Funktionszeiger auf die PassThru-Treiber-Bibliothek konnte nicht ermittelt werden");
               }

               // Funktionszeiger auf Bibliotheksfunktionen holen
               err = InitializeFunctionDelegates();
               if (err != ErrorCode.OK)
               {
                  // On failure the module is unloaded and passThruModule is reset to zero. The
                  // check below is then skipped, and the next call tries to load the library
                  // again.
                  FreeResources();
                  LocalLogger.Log(LogLevel.Warning, "Der Funktionszeiger auf die PassThru-Treiber-Bibliothek wurde wegen eines Fehlers wieder entfernt.");
               }
            }

            if (this.passThruModule != IntPtr.Zero)
            {
               uint deviceId = 0;
               uint channelId = 0;
               uint flags = 0;
               IntPtr vendorString = IntPtr.Zero;

               if (!string.IsNullOrEmpty(this.redirectionPort)) // Umleitungsport für PassThru
               {
                  // Prüfen ob Umleitung bereits läuft?
                  string ipAddress = "127.0.0.1";
                  if (this.device != null && this.device.Connection != null && !string.IsNullOrEmpty(this.device.Connection.IPAddress))
                  {
                     ipAddress = this.device.Connection.IPAddress;
                  }

                  int portVal;
                  bool portFree;
                  // Only on localhost can a free port be checked. A free port means nothing
                  // listens for the redirection, so the check returns false without touching the
                  // driver and without updating lastConnectionCheck. A negative or non-numeric
                  // port skips this test and goes straight to the open.
                  if (ipAddress == "127.0.0.1" && int.TryParse(this.redirectionPort, out portVal) && portVal >= 0)
                  {
                     portFree = IsHTTPPortFree(portVal);
                     if (portFree)
                     {
                        return false;
                     }
                  }

                  string redirectionStr = "http://" + ipAddress + ":" + this.redirectionPort;
                  // The explicit "\0" is added on top of the terminator that StringToCoTaskMemAnsi
                  // writes itself. This buffer is passed as the first PassThruOpen argument;
                  // without a redirection port that argument stays IntPtr.Zero.
                  vendorString = Marshal.StringToCoTaskMemAnsi(redirectionStr + "\0");
               }

               err = OpenPassThruDevice(vendorString, ref deviceId);
               // A device already in use still counts as present. Open did not succeed here, so
               // there is no device id to connect or close, and both steps are skipped.
               if ((ErrorCode)ERR_DEVICE_IN_USE == err)
               {
                  // PTT ist in Benutzung
                  result = true;
                  string message = string.Format(CultureInfo.InvariantCulture, "PassThru-Gerät (PassThruDeviceId: {0}) ist in Verwendung: {1}\n Treiber: {2}", this.PassThruDeviceId, deviceId, this.libPath);
                  LocalLogger.Log(LogLevel.Info, message);
               }
               else if (ErrorCode.OK == err)
               {
                  // das ConnectPassThruDevice() wird zum sicheren Identifizieren der PassThru benötigt.
                  // den connect auf IsRealPtt einzuschränken führt dazu, dass PTT Dongle genutzt werden, die noch nicht Online sind aber dann am Kommunikationsserver präsent sind
                  if (ErrorCode.OK == (err = ConnectPassThruDevice(deviceId, ISO15765, flags, BAUDRATE, ref channelId)))
                  {
                     // Wird eine PassThru in Workshops VCI-1850 verwendet, so führt der GetStatusRequest schon zu Fehlern.
                     // Sehr wahrscheinlich ist der Öffnungsvorgang zu schnell, daher connect/disconnect Methode
                     result = true;

                     // A disconnect failure is only logged; the adapter has already answered, so
                     // the result stays true.
                     if ((err = DisconnectPassThruDevice(channelId)) != ErrorCode.OK)
                     {
                        LocalLogger.Log(LogLevel.Warning, "Das Trennen der Verbindung zum PassThru-Gerät ist fehlgeschlagen!");
                     }
                  }
                  else
                  {
                     LocalLogger.Log(LogLevel.Warning, "Das Verbinden mit dem PassThru-Gerät ist fehlgeschlagen!");
                  }

                  // Close runs whether or not connect succeeded, so every successful open is
                  // paired with a close. A close failure is only logged and does not change the
                  // result.
                  if ((err = ClosePassThruDevice(deviceId)) != ErrorCode.OK)
                  {
                     LocalLogger.Log(LogLevel.Warning, "Das Schließen der PassThru-Verbindung ist fehlgeschlagen!");
                  }
                  else
                  {
                     string message = string.Format(CultureInfo.InvariantCulture, "PassThru-Gerät (PassThruDeviceId: {0}) erfolgreich identifiziert: {1}\n Treiber: {2}", this.PassThruDeviceId, deviceId, this.libPath);
                     LocalLogger.Log(LogLevel.Info, message);
                  }
               }
               else
               {
                  LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "Das Öffnen der PassThru-Verbindung ist fehlgeschlagen! (PassThruDeviceId: {0})", this.PassThruDeviceId));
               }

               // setzt die zeit des letzten Verbindungstestet.
               lastConnectionCheck = DateTime.Now;
            }
         }

         LocalLogger.Leave(result, sourceFilePath);
         return result;
      }

      /// <summary>
      /// Prüft ob ein gestellter Port für einen http-Proxy auf dem localhost frei ist.
      /// </summary>
      /// <param name="port">zu prüfender Port</param>
      /// <returns> boolischer Wert ob der Port frei ist </returns>
      public static bool IsHTTPPortFree(int port)
      {
         try
         {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] tcpListenerConnections = ipGlobalProperties.GetActiveTcpListeners();

            // Any listener on this port number counts as occupied, whatever local address it is
            // bound to.
            if (Array.Exists(tcpListenerConnections, endPoint => endPoint.Port == port))
            {
               return false;
            }
         }
         catch (NetworkInformationException nEx)
         {
            // If the listener table cannot be read, the port is reported as occupied, so the
            // caller goes on to open the driver.
            LocalLogger.Catch(nEx);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Converts a given System.String into a CoTaskMem IntPtr 
      /// </summary>
      /// <param name="str">Source string</param>
      /// <param name="iPtr">Target IntPtr</param>
      /// <param name="maxLength">Target IntPtr length</param>
      /// <returns>Result of operation</returns>
      private ErrorCode StringToIntPtr(string str, ref IntPtr iPtr, int maxLength)
      {
         try
         {
            // Encoding.Default uses the system ANSI code page, so characters outside it are
            // replaced during conversion.
            byte[] b = Encoding.Default.GetBytes(str);
            byte[] buf;
            // If the encoded length is below maxLength, the string is copied whole with one
            // terminator: "ABC" with maxLength 8 gives 4 bytes. Otherwise it is cut to maxLength -
            // 1 bytes plus a terminator: "ABCDEFGHIJ" with maxLength 8 gives 7 bytes and a zero.
            // maxLength must be at least 1.
            if (b.Length < maxLength)
            {
               // the string fits: buffer of the string's length plus one zero terminator
               buf = new byte[b.Length + 1];
               b.CopyTo(buf, 0);
            }
            else
            {
               // the string is too long: truncate to maxLength and terminate with zero
               buf = new byte[maxLength];
               for (int ix = 0; ix < buf.Length - 1; ++ix)
               {
                  buf[ix] = b[ix];
               }

               buf[buf.Length - 1] = 0;
            }

            // A non-zero iPtr is reused as is, so it must already hold at least maxLength bytes.
            // The caller owns the buffer and must release it with Marshal.FreeCoTaskMem.
            if (IntPtr.Zero == iPtr)
            {
               // alloc only happens the first time
               iPtr = Marshal.AllocCoTaskMem(maxLength);
            }

            Marshal.Copy(buf, 0, iPtr, buf.Length);
         }
         catch (Exception ex)
         {
            LocalLogger.Catch(ex);
            Console.WriteLine("StringToIntPtr: " + ex.Message);
         }

         return ErrorCode.OK;
      }

      /// <summary>
      /// Erzeugt eine neue VehicleAccessImplementation.
      /// </summary>
      /// <returns>Vehicle Access Objekt.</returns>
      internal VehicleAccessImplementation CreatePassThruDevice()
      {
         LocalLogger.Enter(sourceFilePath);
         bool realPTT = this.IsRealPtt;
         string defaultSerial = "12345-6789-ABC";
         int myNumber = 0;  // Achtung: die Nummer ist in der Regel nicht gleich der passThruCounter variablen, denn die globale passThruInstance ID wird im konstructor mit einer id von einer instanz von passthru instance belegt und muss keine mit der passThurCounter variablen übereinstimmen! (Z.B. für mehr als eine passthru instanz)
         // A number is assigned only to a redirected instance that has no device id yet. After
         // that the id stays fixed for the lifetime of this connector.
         if (string.IsNullOrEmpty(this.PassThruDeviceId) && !realPTT)
         {
            // so wird die Instanzen Nummer geparseD (falls global erfasbar) setzten oder
            if (!int.TryParse(this.PassThruInstanceId, out myNumber))
            {
               myNumber = Interlocked.Increment(ref passThruCounter) - 1;
            }
            else
            {
               Interlocked.Exchange(ref passThruCounter, myNumber + 1);
            }

            // The format "{2,2:00}" pads the number to two digits: 3 becomes "03" and 12 stays
            // "12". On host "ws1" with number 3 this gives "PTT_WS1_03".
            this.PassThruDeviceId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2,2:00}", "PTT", HostInfo.Localhost.Name.ToUpperInvariant(), myNumber);
         }

         // A real adapter always gets "PTT0001" and number 0, overriding any id assigned earlier.
         if (realPTT)
         {
            myNumber = 0;
            this.PassThruDeviceId = "PTT0001";
         }

         VehicleAccessImplementation newAccess = new VehicleAccessImplementation(this.provider, dpCacheInstance);
         newAccess.Id = this.PassThruDeviceId;
         newAccess.Name = realPTT ? this.PassThruDeviceId : newAccess.Id;
         newAccess.Type = "PTT";
         newAccess.Serial = defaultSerial;
         newAccess.Vin = string.Empty;
         newAccess.VisualId = "#ffff43";
         newAccess.BatteryVoltage = 14000;
         newAccess.IgnitionVoltage = 14000;
         newAccess.State = VehicleAccessState.Offline;

         newAccess.Connection = new VehicleAccessConnectionInfoDO
         {
            IPAddress = realPTT ? "2130706433" : "127.0.0.1",
            MACAddress = "0",
            Type = VehicleAccessConnectionType.USB,
            NetworkMask = "255.255.255.0"
         };

         // Exactly two channels are created: index 0 is K-Line and index 1 is D-CAN.
         newAccess.Channels = new VehicleAccessChannelInfoDO[2];
         for (int i = 0; i < 2; i++)
         {
            newAccess.Channels[i] = new VehicleAccessChannelInfoDO();
         }

         newAccess.Channels[0].Type = "K-Line";
         newAccess.Channels[0].Name = realPTT ? "KLINE" : "KLine";
         newAccess.Channels[0].IPAddress = realPTT ? "2130706433" : "127.0.0.1";
         // A redirected instance n uses port 6801 + 10 * n: n = 0 gives 6801 and n = 2 gives 6821.
         // Both channels share the same port; a real adapter uses 6408 for both.
         newAccess.Channels[0].Port = realPTT ? 6408 : (6801 + (10 * myNumber));
         newAccess.Channels[0].State = VehicleAccessChannelState.Offline;

         newAccess.Channels[1].Type = "D-CAN";
         newAccess.Channels[1].Name = realPTT ? "DCAN" : "D_CAN";
         newAccess.Channels[1].IPAddress = realPTT ? "2130706433" : "127.0.0.1";
         newAccess.Channels[1].Port = realPTT ? 6408 : (6801 + (10 * myNumber));
         newAccess.Channels[1].State = VehicleAccessChannelState.Offline;

         newAccess.Session = new VehicleAccessSessionInfoDO();
         newAccess.Session.Id = "32767";
         newAccess.Session.Owner = HostInfo.Localhost.Name;
         LocalLogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "PassThru-Objekt erzeugt: '{0}' für '{1}'", newAccess.Id, this));
         LocalLogger.Leave(newAccess, sourceFilePath);
         return newAccess;
      }

      /// <summary>
      /// Gibt die Ressourcen wieder frei.
      /// </summary>
      private void FreeResources()
      {
         // Once FreeLibrary has run, the function pointers refer to unloaded code. The delegates
         // are cleared so they cannot be called, and the module handle is reset to zero so a later
         // check reloads the library.
         Kernel32.FreeLibrary(this.passThruModule);
         this.passThruOpenDelegate = null;
         this.passThruConnectDelegate = null;
         this.passThruDisconnectDelegate = null;
         this.passThruCloseDelegate = null;
         this.passThruModule = IntPtr.Zero;
      }

      /// <summary>
      /// Versucht ein PassThruDevice Gerät zu finden.
      /// </summary>
      /// <param name="access">Vehicle Access Objekt.</param>
      /// <returns>true wenn ein Gerät gefunden wurde ansonsten false.</returns>
      public bool TryGetPassThruDevice(out IVehicleAccess access)
      {
         LocalLogger.Enter(sourceFilePath);
         access = null;
         bool result = false;

         // falls bereits ein PassThruDevice vorhanden ist wird geprüft ob des verfügbar ist. Der Check kann immer durchgeführt werden weil das wird immer während ein Test ausgeführt wird (außer bei energizeAllEcus und StresstTest).
         if (this.device != null && this.device.State == VehicleAccessState.Busy)
         {
            result = true;
            LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "PassThru-Gerät wird aktuell verwendet, nicht erneut prüfen: {0}", this.device.Id));
         }
         else
         {
            result = this.CheckPassThruDevice();

            // A failed check disposes and drops the device, so the next successful check creates a
            // fresh one.
            if (!result && this.device != null)
            {
               LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "PassThru-Gerät nicht mehr vorhanden, wird entfernt: {0}", this.device.Id));
               this.device.Dispose();
               this.device = null;
            }
            else if (result && this.device == null)
            {
               this.device = this.CreatePassThruDevice();
               LocalLogger.Log(LogLevel.Debug, string.Format(CultureInfo.InvariantCulture, "PassThru-Gerät gefunden, wurde erzeugt: {0}", this.device.Id));
            }
         }

         access = this.device;
         LocalLogger.Leave(result, sourceFilePath);
         return result;
      }

      /// <summary>
      /// Gibt das letzte Mal an dem die Verbindung überprüft wurde zurück.
      /// </summary>
      public DateTime? LastConnectionCheck 
      { 
         get 
         {
            return lastConnectionCheck;
         }
      }

      public bool IsRealPtt
      {
         get
         {
            // An adapter counts as real exactly when no redirection port was given. This also
            // decides the id, names, addresses and ports in CreatePassThruDevice.
            return string.IsNullOrEmpty(this.redirectionPort);
         }
      }

      /// <summary>
      /// Beendet und gibt die Ressource frei
      /// </summary>
      ~PassThruConnector()
      {
         // The finalizer runs only if Dispose was never called, because Dispose suppresses
         // finalization.
         this.Dispose();
      }

      /// <summary>
      /// Beendet und gibt die Ressource frei
      /// </summary>
      public void Dispose()
      {
         // The library is freed only while loaded, so repeated Dispose calls and the finalizer
         // after an explicit Dispose do nothing further.
         if (this.passThruModule != IntPtr.Zero)
         {
            this.FreeResources();
         }

         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Gibt die textuelle Repräsentation der PassThruDevice Instanz zurück.
      /// </summary>
      /// <returns>Die textuelle Repräsentation der PassThruDevice-Instanz.</returns>
      public override string ToString()
      {
         // PassThruDeviceId stays null until CreatePassThruDevice assigns it, and then prints as
         // an empty field.
         return string.Format(CultureInfo.InvariantCulture, "{0}[{1} {2} {3}]", base.ToString(), this.PassThruDeviceId, this.PassThruInstanceId, this.libPath);
      }

   }
}
