/*
 * Loads a native driver library at runtime, binds four of its exported functions to delegates, and
 * uses them to open and close a PTT connection and to read two clamp values, which are written
 * into the vehicle access object held by an associated PassThruConnector. The constructor that
 * takes a slave connector first locates the library with FindPttInRegistry: it searches PATH, then
 * the server registered for the ProgID, and then requires that PassThruD.ini beside the library
 * names the requested driver. InitLibPath runs InitOms, which calls LoadOmsLibrary and then
 * InitializeFunctionDelegates, and only full success sets isDriverLoaded. A successful InitPTT
 * sets isInitialized, which GetOmsPttDeviceState and Dispose check before calling further native
 * functions. ReserveOmsPtt, ReleaseOmsPtt and GetOmsPttDeviceState make their native calls under
 * one static lock shared by every instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using WELTADOR.Common.Logger;
using WELTADOR.Common;
using WELTADOR.Taurus.VehicleAccess.Interface;
using Microsoft.Win32;

namespace WELTADOR.Taurus.PassThruDeviceProvider.Implementation
{
    internal class OmsConnector : IDisposable, IPassThruDeviceConnector
    {

        /// <summary>
        /// Repräsentiert für die PTT-Treiber-Bibiothek möglichen Rückgabewerte.
        /// </summary>
        private enum PTT_RESPONSE
        {
            /// <summary>
            /// Operation war erfolgreich
            /// </summary>
            PTT_SUCCESS = 0,
            /// <summary>
            /// PTT ist gelockt, eine andere Applikation benutzt den PTT
            /// </summary>
            PTT_BUSY = -1,
            /// <summary>
            /// PTT-Device wurde ausgewählt, aber der OMS-merker steht auf "no DLL selected"
            /// </summary>
            PTT_NOTSELECTED = -2,
            /// <summary>
            /// PTT-Device wurde ausgewählt, aber ein Fehler bei der Kommunikation mit dem 
            /// OMS SC200 trat auf. Eine andere Auswahl könnte helfen
            /// </summary>
            PTT_NOTCONNECTED = -3,
            /// <summary>
            /// Das VM konnte nicht gestartet werden
            /// </summary>
            PTT_VMFAILED = -4,
            /// <summary>
            /// PTT_DEVICE wurde nicht initialisiert 
            /// </summary>
            PTT_NOTINITIALIZED = -5,
            /// <summary>
            /// Kein gültiger Wert
            /// </summary>
            UNKNOWN = 1
        }

        /// <summary>
        /// FindPttInRegistry looks for this file name in each PATH directory, and also joins it to
        /// the directory of the COM server registered for PROGID_PTDX.
        /// </summary>
        private const String FILENAME_OMS_DLL = "PtdjOMS.dll";

        // Der progID kann per Registry KEY==HKEY_CLASSES_ROOT VALUE==PROGID_PTDX gelesen werden.
        private const String PROGID_PTDX = "PtdX.PtdS";

        // Der INI-Dateiname in der PTTD vorliegen muss.
        private const String FILENAME_PASSTHRUD_INI = "PassThruD.ini";

        // Die Section in der PassThruD.ini, in der die PTT-DLL eingetragen sein muss.
        private const String SECTION_IN_PASSTHRUD_INI = "PassThru";

        // Der Schlüsselname im Abschnitt UND in der PassThruD.ini für den PTT-Treiber.
        private const String KEY_IN_PASSTHRUD_INI_DLL = "PttDevice";

        /// <summary>
        /// Holds the handle returned by LoadLibrary. IntPtr.Zero means nothing is loaded, and
        /// Dispose then skips all cleanup. InitOms and FreeResources reset it to zero.
        /// </summary>
        private IntPtr omsModule;
        /// <summary>
        /// InitializeFunctionDelegates binds these four delegates and FreeResources sets them to
        /// null. InitPTT, DeInitPTT and the clamp readers call them without a null check, so
        /// calling those methods on an unloaded driver raises an exception, which each method
        /// catches and logs.
        /// </summary>
        private InitPttDelegate initPttFunction;
        private DeinitPttDelegate deinitPttFunction;
        private GetClampState15Delegate getClampState15Function;
        private GetClampState30Delegate getClampState30Function;

        /// <summary>
        /// TryGetPassThruDevice works only when this is a PassThruConnector. The single-argument
        /// constructor leaves it null, so TryGetPassThruDevice then returns false.
        /// </summary>
        private IPassThruDeviceConnector slaveConnector;

        /// <summary>
        /// InitLibPath uses this default when it receives a null or empty path, and afterwards
        /// overwrites it with the path it actually loads.
        /// </summary>
        private string libPath = @"C:\Programme\IXVIVAN AG\PassThruD\PtdjOMS.dll";

        /// <summary>
        /// Set by a successful InitPTT and cleared by a successful DeInitPTT. Dispose calls the
        /// native deinit only while this is true, and GetOmsPttDeviceState reads no clamps while it
        /// is false.
        /// </summary>
        private bool isInitialized = false;
        private bool isDriverLoaded = false;

        /// <summary>
        /// GetClampState15 sets this when the native call returns a negative value.
        /// GetOmsPttDeviceState then runs InitPTT again before the next reading, and a successful
        /// InitPTT clears it.
        /// </summary>
        private bool lostConnection = false;

        /// <summary>
        /// All four native functions have the same shape: two pointer arguments, which this class
        /// always passes as IntPtr.Zero, and a short result. For init and deinit, 0 means success
        /// and negative values match PTT_RESPONSE. For the clamp functions, a non-negative result
        /// counts as a reading.
        /// </summary>
        delegate short InitPttDelegate(IntPtr env, IntPtr cls);
        delegate short DeinitPttDelegate(IntPtr env, IntPtr cls);
        delegate short GetClampState15Delegate(IntPtr env, IntPtr cls);
        delegate short GetClampState30Delegate(IntPtr env, IntPtr cls);

        /// <summary>
        /// Die OMS-PTT-Implementierung erhält zwar als Pfad für die PTT-Bibliothek den PTTD-Pfad,
        /// jedoch muss intern der originale PTT-Treiber von OMS gelesen werden, weil die PTTD lediglich
        /// eine Wrapper-Bibliothek ist.
        /// </summary>
        internal OmsConnector(String omsLibPath)
        {
            // This path is loaded directly, with no registry or ini check, unlike the other
            // constructor.
            InitLibPath(omsLibPath);
        }

        internal OmsConnector(IPassThruDeviceConnector pttSlaveConnector, string pttName, String pttLibPath)
        {
            // The slave is stored even when the lookup below fails. TryGetPassThruDevice can
            // therefore still probe through the PassThruConnector while no library is loaded.
            this.slaveConnector = pttSlaveConnector;
            String omsLibPath;

            // If the driver is not found or not assigned in the ini, nothing is loaded,
            // isDriverLoaded stays false and libPath keeps its default.
            if (FindPttInRegistry(pttName, pttLibPath, out omsLibPath))
            {
                InitLibPath(omsLibPath);
            }
        }

        /// <summary>
        /// Resolves the path and loads the library. Failures are logged and never thrown, so the
        /// caller learns the outcome only through IsDriverLoaded.
        /// </summary>
        private void InitLibPath(string omsLibPath)
        {
            if (string.IsNullOrEmpty(omsLibPath))
            {
                LocalLogger.Log(LogLevel.Prog,
                    string.Format("Kein Pfad für IXVIVAN-OMS-PTT-Treiber gegeben, verwende Standardpfad: {0}", libPath));
                omsLibPath = libPath;
            }

            // Stored before the existence check because InitOms reads libPath rather than taking a
            // parameter.
            libPath = omsLibPath;

            if (!File.Exists(libPath))
            {
                LocalLogger.Log(LogLevel.Prog, "Kein OMS-PTT-Connector gefunden.");
                return;
            }

            if (!InitOms())
            {
                LocalLogger.Log(LogLevel.Warning, "Initialisierung des OMS-PTT-Connectors fehlgeschlagen.");
                return;
            }
            isDriverLoaded = true;
        }

        /// <summary>
        /// Holt die Funktionszeiger auf die erwarteten Funktionen aus der PTT_Lib.
        /// </summary>
        private ErrorCode InitializeFunctionDelegates()
        {
            // Starts as Invalid and becomes OK only after all four exports have been bound. A
            // missing export is logged and then thrown as the exception for the last Win32 error.
            // If that error maps to a success HRESULT, no exception is raised there, and
            // GetDelegateForFunctionPointer throws on the zero pointer instead. Either way the
            // catch below is reached, and the exports after the failing one are never looked up.
            ErrorCode result = ErrorCode.Invalid;
            try
            {
                Int32 error = 0;
                // The export names must match the library's exports exactly, including the leading
                // underscore and the @8 suffix of decorated stdcall names (8 bytes of arguments,
                // which is two 32-bit pointers).
                IntPtr func = UnmanagedFunctions.GetProcAddress(omsModule, @"_Java_com_ixvivan_ptt_PtdjOMS_init_1PTT_1Device@8");
                if (func == IntPtr.Zero)
                {
                    LocalLogger.Log(LogLevel.Fatal, "FunctionInit von init_PTT_Device fehlgeschlagen");
                    error = Marshal.GetHRForLastWin32Error();
                    Marshal.ThrowExceptionForHR(error);
                }
                initPttFunction = (InitPttDelegate)Marshal.GetDelegateForFunctionPointer(func, typeof(InitPttDelegate));

                func = UnmanagedFunctions.GetProcAddress(omsModule, @"_Java_com_ixvivan_ptt_PtdjOMS_de_1init_1PTT_1Device@8");
                if (func == IntPtr.Zero)
                {
                    LocalLogger.Log(LogLevel.Fatal, "FunctionInit von de_init_PTT_Device fehlgeschlagen");
                    error = Marshal.GetHRForLastWin32Error();
                    Marshal.ThrowExceptionForHR(error);
                }
                deinitPttFunction = (DeinitPttDelegate)Marshal.GetDelegateForFunctionPointer(func, typeof(DeinitPttDelegate));

                func = UnmanagedFunctions.GetProcAddress(omsModule, @"_Java_com_ixvivan_ptt_PtdjOMS_getClamp15Voltage@8");
                if (func == IntPtr.Zero)
                {
                    LocalLogger.Log(LogLevel.Fatal, "FunctionInit von getClamp15Voltage fehlgeschlagen");
                    error = Marshal.GetHRForLastWin32Error();
                    Marshal.ThrowExceptionForHR(error);
                }
                getClampState15Function = (GetClampState15Delegate)Marshal.GetDelegateForFunctionPointer(func, typeof(GetClampState15Delegate));

                func = UnmanagedFunctions.GetProcAddress(omsModule, @"_Java_com_ixvivan_ptt_PtdjOMS_getClamp30Voltage@8");
                if (func == IntPtr.Zero)
                {
                    LocalLogger.Log(LogLevel.Fatal, "FunctionInit von getClamp30Voltage fehlgeschlagen");
                    error = Marshal.GetHRForLastWin32Error();
                    Marshal.ThrowExceptionForHR(error);
                }
                getClampState30Function = (GetClampState30Delegate)Marshal.GetDelegateForFunctionPointer(func, typeof(GetClampState30Delegate));

                // Each delegate has already been produced from a non-zero pointer by this point,
                // so this check reports success once all four are assigned.
                if (initPttFunction == null || deinitPttFunction == null || getClampState15Function == null || getClampState30Function == null)
                {
                    LocalLogger.Log(LogLevel.Fatal, "Die Funktionszeiger auf die OMS-PTT-Treiber-Bibliotheksfunktionen konnten nicht ermittelt werden.");
                }
                else
                {
                    result = ErrorCode.OK;
                    LocalLogger.Log(LogLevel.Info, "Funktionszeiger auf PTT-Treiber-Bibliotheksfunktionen konnten erfolgreich geladen werden.");
                }
            }
            catch (Exception e)
            {
                result = ErrorCode.Invalid;
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Fatal, "Die Funktionszeiger auf die PTT-Treiber-Bibliotheksfunktionen konnten nicht ermittelt werden");
            }

            return result;
        }

        /// <summary>
        /// Lädt die OMS-PTT-Treiber-Bibliothek. 
        /// </summary>
        private ErrorCode LoadOmsLibrary(string pathToLib)
        {
            LocalLogger.Enter(pathToLib);
            ErrorCode result = ErrorCode.Invalid;

            try
            {
                // The handle goes into the omsModule field rather than the return value. InitOms
                // checks both the result and this field.
                omsModule = UnmanagedFunctions.LoadLibrary(pathToLib);
                if (omsModule != IntPtr.Zero)
                {
                    LocalLogger.Log(LogLevel.Info, "OMS-PTT-Treiber-Bibliothek konnte erfolgreich geladen werden", pathToLib);
                    result = ErrorCode.OK;
                }
                else
                {
                    // HRESULT holen ...
                    int error = Marshal.GetHRForLastWin32Error();
                    // ... und den dazugehörigen Fehler holen ...
                    Marshal.ThrowExceptionForHR(error);
                }
            }
            catch (Exception e)
            {
                // A load failure ends here. The exception is logged, result stays Invalid and
                // nothing propagates to InitOms.
                LocalLogger.Catch(e, pathToLib);
                LocalLogger.Log(LogLevel.Fatal, "Fehler beim Laden der OMS-PTT-Treiber-Bibliothek", pathToLib);
            }
            LocalLogger.Leave(result, pathToLib);

            return result;
        }

        /// <summary>
        /// Initialisiert die OMS-PTT-Treiber Schnittstelle.
        /// </summary>
        private bool InitOms()
        {
            bool ret = false;

            // Cleared first so that the omsModule check below reflects only the load made in this
            // call.
            omsModule = IntPtr.Zero;
            ErrorCode err = ErrorCode.Invalid;

            try
            {
                // A missing file is turned into an exception so it takes the same logged failure
                // path as the other errors, and the method returns false.
                if (!File.Exists(libPath))
                {
                    throw new FileNotFoundException(libPath);
                }

                err = LoadOmsLibrary(libPath);
                // Delegates are bound only when the load reports success and also yields a
                // non-zero handle.
                if (err == 0 && omsModule != IntPtr.Zero)
                {
                    err = InitializeFunctionDelegates();
                    if (err == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        // If binding fails, the library is unloaded again. FreeResources also
                        // nulls every delegate, so no half-bound state remains, whether or not
                        // FreeLibrary succeeds.
                        if (!FreeResources())
                        {
                            LocalLogger.Log(LogLevel.Fatal, "Das Freigeben der OMS-PTT-Treiber-Bibliothek ist fehlgeschlagen!");
                        }
                        else
                        {
                            LocalLogger.Log(LogLevel.Warning, "Der Funktionszeiger auf die OMS-PTT-Treiber-Bibliothek wurde wegen eines vorherigen Fehlers wieder entfernt.");
                        }
                        omsModule = IntPtr.Zero;
                    }
                }
                else
                {
                    LocalLogger.Log(LogLevel.Prog, "Der Funktionszeiger auf die PTT-Treiber-Bibliothek konnte nicht ermittelt werden");
                }
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Fatal, "Fehler bei der Initialisierung der Funktionen der OMS-PTT-Dll.");
            }

            LocalLogger.Leave(ret);
            return ret;
        }

        /// <summary>
        /// Turns a raw native code into its enum name for log messages. For example, -3 gives
        /// "PTT_NOTCONNECTED" and 7 gives "UNKNOWN". A raw 1 also gives "UNKNOWN", because UNKNOWN
        /// itself is defined as 1.
        /// </summary>
        private String GetAsText(int enumCode)
        {
            return GetAsText(GetResponseType(enumCode));
        }

        private String GetAsText(PTT_RESPONSE enumCode)
        {
            return Enum.GetName(typeof(PTT_RESPONSE), enumCode);
        }

        /// <summary>
        /// The parameter is int, so the boxed value has the enum's underlying type, which
        /// Enum.IsDefined requires. The short results from the native calls widen to int
        /// implicitly.
        /// </summary>
        private PTT_RESPONSE GetResponseType(int paramInt)
        {
            if (Enum.IsDefined(typeof(PTT_RESPONSE), paramInt))
            {
                return (PTT_RESPONSE)paramInt;
            }
            return PTT_RESPONSE.UNKNOWN;
        }

        /// <summary>
        /// Prüft, ob der angegebene Treiber von der OMS verwaltet wird, das heißt, ob er bei der OMS als PTT registriert ist.
        /// Findet sich die PassThruD, so wird dort der zu verwaltende PTT-Treiber abgelesen.
        /// </summary>
        /// <param name="pttName">PTT-Treiber-Name</param>
        /// <param name="pttLibPath">Pfad zur Treiberbibliothek. Dieser ist der Pfad für die PTTD, nicht OMS!</param>
        internal static bool IsPttDriverManagedByOms(String pttName, String pttLibPath)
        {
            // Runs the full three-step lookup but keeps only the yes/no result and discards the
            // found path.
            String omsLibPath;
            return FindPttInRegistry(pttName, pttLibPath, out omsLibPath);
        }

        /// <summary>
        /// Prüft, ob der angegebene Treiber von der OMS verwaltet wird, das heißt, ob er bei der OMS als PTT registriert ist.
        /// Findet sich die PassThruD, so wird dort der zu verwaltende PTT-Treiber abgelesen.
        /// </summary>
        /// <param name="pttName">PTT-Treiber-Name</param>
        /// <param name="pttLibPath">Pfad zur Treiberbibliothek. Dieser ist der Pfad für die PTTD, nicht OMS!</param>
        /// <param name="omsLibPath">OMS-Pfad, sofern gefunden, ansonsten null.</param>
        internal static bool FindPttInRegistry(String pttName, String pttLibPath, out String omsLibPath)
        {
            // Set to null first so that it is null on every false return. It is assigned only on
            // the final success path.
            omsLibPath = null;
            // Starts as null, so step 1 runs on every call.
            String omsDllPath = null;

            //
            // (1) Der Pfad ist bereits im Pfad enthalten.
            //
            if (String.IsNullOrEmpty(omsDllPath))
            {
                try
                {
                    // Directories are checked in PATH order, and the first one that contains the
                    // file wins.
                    String path = Environment.GetEnvironmentVariable("PATH");
                    if (!String.IsNullOrEmpty(path))
                    {
                        String[] paths = path.Split(';');
                        foreach (String p in paths)
                        {
                            // An empty PATH entry, such as the one after a trailing ';', combines
                            // to the bare file name, so File.Exists then tests the current
                            // directory.
                            String pttdFilePath = Path.Combine(p, FILENAME_OMS_DLL);
                            if (!String.IsNullOrEmpty(pttdFilePath) && File.Exists(pttdFilePath))
                            {
                                omsDllPath = pttdFilePath;
                                break;
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // An exception here, for example from invalid characters in a PATH entry, ends
                    // step 1 and leaves omsDllPath null, so the registry lookup in step 2 still
                    // runs.
                    LocalLogger.Catch(ex);
                }
            }

            //
            // (2) Der Pfad ist in der Registry, über die ProgID.
            //
            if (String.IsNullOrEmpty(omsDllPath))
            {
                // An empty GUID after the call means no class is registered for the ProgID. The
                // method then returns false without looking at the ini.
                Guid guid = Guid.Empty;
                try
                {
                    UnmanagedFunctions.CLSIDFromProgID(PROGID_PTDX, out guid);
                    if (guid == Guid.Empty)
                    {
                        return false; // nicht gefunden 
                    }

                    // Guid.ToString gives the form without braces, so the braces are added here,
                    // for example CLSID\{01234567-89ab-cdef-0123-456789abcdef}\InprocServer32. The
                    // keys are tried in this order, and the first one whose default value names an
                    // existing file wins.
                    String[] prefixes = 
                    {
                        "CLSID\\{" + guid + "}\\InprocServer32",
                        "CLSID\\{" + guid + "}\\LocalServer32",
                        "Wow6432Node\\CLSID\\{" + guid + "}\\InprocServer32" // fürs 64bit-OS
                    };

                    foreach (String prefix in prefixes)
                    {
                        // OpenSubKey returns null for a missing key. The finally block disposes
                        // any key that was opened, including when the loop breaks.
                        RegistryKey key = Registry.ClassesRoot.OpenSubKey(prefix);
                        try
                        {
                            if (key != null)
                            {
                                String pttdFilenameTemp = key.GetValue("") as string;
                                // Registered server paths may be quoted. For example,
                                // "C:\Tools\server.exe" in quotes becomes C:\Tools\server.exe. The
                                // length check stops a lone quote character from counting as both
                                // the opening and the closing quote.
                                if (pttdFilenameTemp != null && pttdFilenameTemp.Length >= 2 && pttdFilenameTemp.StartsWith("\"") && pttdFilenameTemp.EndsWith("\""))
                                {
                                    pttdFilenameTemp = pttdFilenameTemp.Trim('\"');
                                }
                                if (!String.IsNullOrEmpty(pttdFilenameTemp) && File.Exists(pttdFilenameTemp))
                                {
                                    omsDllPath = pttdFilenameTemp;
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (key != null)
                                key.Dispose();
                        }
                    }

                    // No candidate pointed to an existing file, so there is no directory to
                    // search.
                    if (String.IsNullOrEmpty(omsDllPath))
                    {
                        return false;
                    }
                    // Only the directory of the registered server is kept, and the driver file
                    // name replaces the server's. For example, C:\Tools\server.exe becomes
                    // C:\Tools\PtdjOMS.dll.
                    omsDllPath = Path.GetDirectoryName(omsDllPath);

                    omsDllPath = Path.Combine(omsDllPath, FILENAME_OMS_DLL);
                }
                catch (Exception ex)
                {
                    // After a logged exception omsDllPath may still be null, and step 3 then
                    // returns false.
                    LocalLogger.Catch(ex);
                }
            }

            //
            // (3) Man guckt in der PTTD nach, welcher Treiber dort zugewiesen ist, und vergleicht
            //     das mit den Werten hier.
            //
            try
            {
                // Step 3 handles paths from either source, and for the registry path this is the
                // first check that the driver file itself exists.
                if (String.IsNullOrEmpty(omsDllPath) || !File.Exists(omsDllPath))
                {
                    return false;
                }
                // The ini file has to sit in the same folder as the driver library.
                String pttdFolder = Path.GetDirectoryName(omsDllPath);

                // "c:\ifsallinone\PtdjOMS.dll" => "c:\ifsallinone\"

                String pttdIniFilename = Path.Combine(pttdFolder, FILENAME_PASSTHRUD_INI);
                if (String.IsNullOrEmpty(pttdIniFilename) || !File.Exists(pttdIniFilename))
                {
                    return false;
                }

                // Any exception while reading the ini or its section and key is logged by the
                // catch below and yields false.
                IniFile pttdIni = new IniFile(pttdIniFilename);

                var section = pttdIni[SECTION_IN_PASSTHRUD_INI];
                String pttdName = section[KEY_IN_PASSTHRUD_INI_DLL];

                // The comparison is ordinal and case-sensitive, so an ini entry "ptt1" does not
                // match a pttName of "PTT1". String.Equals also treats two nulls as equal.
                if (!String.Equals(pttdName, pttName, StringComparison.Ordinal))
                {
                    return false;
                }
                omsLibPath = omsDllPath;
                return true;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                return false;
            }
        }

        /// <summary>
        /// Wenn <see cref="isDriverLoaded"/>==true, so kann die PTT-Bibliothek verwendet werden, und
        /// über diese Methode wird die PTT-Verbindung augebaut.
        /// </summary>
        internal bool InitPTT()
        {
            // Only PTT_SUCCESS marks the connection as initialized and clears lostConnection. Any
            // other code, such as -1 (PTT_BUSY), is logged by name and leaves both flags
            // unchanged.
            LocalLogger.Enter();
            bool result = false;

            try
            {
                Int16 ret = initPttFunction(IntPtr.Zero, IntPtr.Zero);
                if (GetResponseType(ret) == PTT_RESPONSE.PTT_SUCCESS)
                {
                    lostConnection = false;
                    isInitialized = true;
                    result = true;
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, "Herstellen der Verbindung zum OMS-PTT fehlgeschlagen, Fehlerwert: " + GetAsText(ret));
                }
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Fatal, "Herstellen der Verbindung zum PTT mit Ausnahme fehlgeschlagen.");
            }
            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Wenn <see cref="isDriverLoaded"/>==true, so kann die PTT-Bibliothek verwendet werden, und
        /// über diese Methode wird die PTT-Verbindung abgebaut.
        /// </summary>
        internal bool DeInitPTT()
        {
            LocalLogger.Enter();
            bool result = false;

            try
            {
                // On failure isInitialized stays true, so Dispose will call the native deinit
                // again later.
                Int16 ret = deinitPttFunction(IntPtr.Zero, IntPtr.Zero);
                if (GetResponseType(ret) == PTT_RESPONSE.PTT_SUCCESS)
                {
                    isInitialized = false;
                    result = true;
                }
                else
                {
                    LocalLogger.Log(LogLevel.Fatal, "Fehler beim Freigeben der OMS-PTT-Verbindung, Fehler: " + GetAsText(ret));
                }
            }
            catch (Exception e)
            {
                LocalLogger.Catch(e);
                LocalLogger.Log(LogLevel.Fatal, "Fehler beim Freigeben der OMS-PTT-Verbindung");
            }
            LocalLogger.Leave(result);
            return result;
        }

        internal Int16 GetClampState15()
        {
            // Starts at -1, so if the call throws (for example on an unloaded driver), -1 is
            // returned and GetOmsPttDeviceState treats the reading as failed. A negative native
            // result sets lostConnection. The exception thrown here only serves to log the code's
            // name, and the raw negative value is still returned.
            short result = -1;
            try
            {
                result = getClampState15Function(IntPtr.Zero, IntPtr.Zero);
                if (result < 0)
                {
                    lostConnection = true;
                    throw new Exception(GetAsText(result));
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Fatal, "Fehler beim Lesen der PTT-Information.");
            }
            LocalLogger.Leave(result);
            return result;
        }

        internal Int16 GetClampState30()
        {
            // Starts at 0, so if the call throws, 0 is returned and GetOmsPttDeviceState counts it
            // as a valid reading. A negative native result is logged and returned, but unlike
            // clamp 15 it does not set lostConnection.
            short result = 0;
            try
            {
                result = getClampState30Function(IntPtr.Zero, IntPtr.Zero);
                if (result < 0)
                {
                    throw new Exception(GetAsText(result));
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Fatal, "Fehler beim Lesen der PTT-Information.");
            }
            LocalLogger.Leave(result);
            return result;
        }

        internal bool PttInitialized
        {
            get
            {
                return isInitialized;
            }
        }

        internal bool IsDriverLoaded
        {
            get
            {
                return isDriverLoaded;
            }
        }

        internal bool LostConnection
        {
            get
            {
                return lostConnection;
            }
        }

        /// <summary>
        /// The finalizer runs the same cleanup as an explicit Dispose. A second run does nothing,
        /// because FreeResources has already set omsModule to zero.
        /// </summary>
        ~OmsConnector()
        {
            Dispose();
        }


        /// <summary>
        /// Gibt die Ressourcen frei, die durch diese PTT-Verbindung verwendet wurden.
        /// </summary>
        private bool FreeResources()
        {
            // The fields are cleared whatever FreeLibrary returns. Only its success flag reaches
            // the caller.
            bool freed = UnmanagedFunctions.FreeLibrary(omsModule);
            initPttFunction = null;
            deinitPttFunction = null;
            getClampState30Function = null;
            getClampState15Function = null;
            omsModule = IntPtr.Zero;
            return freed;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Deinit runs before FreeResources because the delegate points into the module that
            // FreeLibrary unloads. The deinit result is ignored, and isInitialized is not cleared
            // here.
            if (omsModule != IntPtr.Zero)
            {
                if (isInitialized)
                {
                    deinitPttFunction(IntPtr.Zero, IntPtr.Zero);
                }
                FreeResources();
            }
        }

        #endregion

        #region IPassThruDeviceConnector Members

        /// <summary>
        /// Takes the device held by the PassThruConnector. If the PTT is initialized, SetPttState
        /// refreshes the device from the clamp readings. A device that is Connected or NotPresent
        /// is returned without probing. Otherwise CheckPassThruDevice decides whether to dispose
        /// the device or create a new one.
        /// </summary>
        public bool TryGetPassThruDevice(out IVehicleAccess access)
        {
            LocalLogger.Enter();

            access = null;
            bool result = false;

            VehicleAccessImplementation device = null;
            PassThruConnector pttConnector;

            pttConnector = this.slaveConnector as PassThruConnector;
            if (pttConnector != null)
            {
                device = pttConnector.device;
            }

            // This early return skips the lastConnectionCheck update at the end.
            if (pttConnector == null)
            {
                LocalLogger.Log(LogLevel.Warning,
                    String.Format(CultureInfo.InvariantCulture, "OmsConnector ohne zugehörige PttConnector"));
                return false;
            }

            // SetPttState always leaves the State at Connected or NotPresent. With an initialized
            // PTT and an existing device, one of the next two branches is therefore always taken,
            // and the probe below does not run.
            if (device != null && this.isInitialized)
            {
                this.SetPttState(device);
            }

            if (device != null && device.State == VehicleAccessState.Connected)
            {
                // bereits Connected, erspart dieses Gerät antesten
                result = true;
                LocalLogger.Log(LogLevel.Prog,
                    String.Format(CultureInfo.InvariantCulture, "PassThru-Gerät wird aktuell verwendet, nicht erneut prüfen, aber anzeigen: {0}", device.Id));
            }
            else if (device != null && device.State == VehicleAccessState.NotPresent)
            {
                // bereits als nicht vorhanden markiert, also nicht erneut testen
                result = true;
                LocalLogger.Log(LogLevel.Prog,
                    String.Format(CultureInfo.InvariantCulture, "PassThru-Gerät wird aktuell vermisst, nicht erneut prüfen: {0}, aber anzeigen", device.Id));
            }
            else
            {
                // Reached when there is no device yet, when the PTT is not initialized, or when
                // the device is in some other state.
                result = pttConnector.CheckPassThruDevice();

                // Der Vollständigkeit halber, falls noch nicht zufällig eingetragen.

                if (!result && device != null)
                {
                    // Bisher verfügbar, aber jetzt nicht mehr, also entfernen:
                    LocalLogger.Log(LogLevel.Prog,
                        String.Format(CultureInfo.InvariantCulture, "PassThru-Gerät nicht mehr vorhanden, wird entfernt: {0}", device.Id));
                    // The device is disposed and the connector's shared field is cleared, so the
                    // next call sees no device and probes again.
                    device.Dispose();
                    device = null;
                    pttConnector.device = null;
                }
                else if (result && device == null)
                {
                    // Bisher nicht verfügbar, also hinzufügen
                    pttConnector.device = device = pttConnector.CreatePassThruDevice();
                    LocalLogger.Log(LogLevel.Prog,
                        String.Format(CultureInfo.InvariantCulture, "PassThru-Gerät gefunden, wurde erzeugt: {0}", device.Id));
                }
            }

            // Provided CreatePassThruDevice returns an object, access is non-null exactly when
            // result is true. Note that a NotPresent device is also returned with true.
            access = device;

            this.lastConnectionCheck = DateTime.Now;

            LocalLogger.Leave(result);
            return result;
        }

        /// <summary>
        /// Copies the two clamp readings into the device. Clamp 15 goes to IgnitionVoltage and
        /// clamp 30 goes to BatteryVoltage, so states {120, 125} set them to 120 and 125. Any
        /// failure marks the device NotPresent and sets both voltages to zero.
        /// </summary>
        private void SetPttState(VehicleAccessImplementation access)
        {
            if (access == null)
            {
                return;
            }

            short[] states;
            ErrorCode err = GetOmsPttDeviceState(out states);

            // GetOmsPttDeviceState always creates two elements, but the length is checked anyway
            // before indexing.
            if (err != ErrorCode.OK || states == null || states.Length != 2)
            {
                LocalLogger.Log(LogLevel.Warning, "Verbindungsverlust beim PTT erkannt.");
                access.State = VehicleAccessState.NotPresent;
                access.IgnitionVoltage = access.BatteryVoltage = 0;
                return;
            }

            LocalLogger.Log(LogLevel.Prog, "Wiederverbindung beim PTT erkannt.");
            access.State = VehicleAccessState.Connected;
            access.IgnitionVoltage = states[0];
            access.BatteryVoltage = states[1];
        }

        /// <summary>
        /// Static, so the native calls made under it are serialized across all instances in the
        /// process. InitPTT and DeInitPTT called directly, and the deinit in Dispose, do not take
        /// this lock.
        /// </summary>
        private static object pttLockObj = new object();

        internal bool ReserveOmsPtt()
        {
            LocalLogger.Enter();
            bool success = false;

            lock (pttLockObj)
            {
                // Reserving is just InitPTT under the lock. It is needed before
                // GetOmsPttDeviceState returns any readings.
                if (this != null && this.InitPTT())
                {
                    success = true;
                }
            }

            LocalLogger.Leave(success);
            return success;
        }

        internal bool ReleaseOmsPtt()
        {
            LocalLogger.Enter();
            bool success = false;

            lock (pttLockObj)
            {
                if (this != null && this.DeInitPTT())
                {
                    success = true;
                }
            }

            LocalLogger.Leave(success);
            return success;
        }

        internal ErrorCode GetOmsPttDeviceState(out short[] deviceStates)
        {
            LocalLogger.Enter();
            ErrorCode err = ErrorCode.Invalid;
            // Allocated before anything can fail, so callers always receive two elements. Both
            // stay zero when no reading is taken.
            deviceStates = new short[2];

            try
            {
                lock (pttLockObj)
                {
                    // If the PTT was never reserved, Invalid is returned without any native call.
                    if (this != null && this.PttInitialized)
                    {
                        bool ok = true;

                        // After a negative clamp 15 reading, the connection is opened again first.
                        // If that fails, Invalid is returned, lostConnection stays true and the
                        // next call retries.
                        if (this.LostConnection)
                        {
                            ok = this.InitPTT();
                        }

                        if (ok)
                        {
                            deviceStates[0] = this.GetClampState15();
                            deviceStates[1] = this.GetClampState30();

                            // Both readings must be non-negative. For example, {-3, 40} gives
                            // Invalid, and the -3 from clamp 15 has also set lostConnection for
                            // the next call.
                            if (deviceStates[0] >= 0 && deviceStates[1] >= 0)
                            {
                                err = ErrorCode.OK;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex);
                LocalLogger.Log(LogLevel.Fatal, "Fehler beim Beenden des VCIAgentHelpers.");
                err = ErrorCode.Invalid;
            }

            LocalLogger.Leave(err);
            return err;
        }

        /// <summary>
        /// Stays null until TryGetPassThruDevice first gets past its early return. After that it
        /// records the local time of the latest such call.
        /// </summary>
        private DateTime? lastConnectionCheck = null;

        public DateTime? LastConnectionCheck
        {
            get
            {
                return lastConnectionCheck;
            }
        }

        /// <summary>
        /// Always true for this connector.
        /// </summary>
        public bool IsRealPtt
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
