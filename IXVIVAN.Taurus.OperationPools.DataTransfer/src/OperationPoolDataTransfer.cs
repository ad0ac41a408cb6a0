/*
 * Exposes data-transfer operations to a workflow engine and runs one background download at a time
 * for each shared wait list. ProcessOperation looks up the operation name in a dictionary of
 * handlers, and ProvideData and GetDataSupport report progress values from fields guarded by
 * downloadProgressLock. IsAnotherTransferActive must run before GetData: it creates this
 * instance's entry in the static wait list that all instances share, and GetData fails with
 * "error" without it. GetData starts DownloadThreadData, which builds request descriptors for the
 * chosen bundle and blocks in transferClient.GetData while UpdateProgress and a one-second timer
 * refresh the progress fields. When the download ends, the thread sets the final status and
 * normally removes the wait-list entry so the next session can proceed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using WELTADOR.Common;
using WELTADOR.Common.Configuration;
using WELTADOR.Common.ThreadSafe;
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Common.Logger.Interface;
using WELTADOR.Common.Logger.Support;
using WELTADOR.Common.OperationPoolAttributes;
using WELTADOR.Taurus.ClientController.Interface;
using WELTADOR.Taurus.ControllerData.Interface;
using WELTADOR.Taurus.DataTransfer.Interface;
using WELTADOR.Taurus.DealerInfo.Interface;
using WELTADOR.Taurus.OperationPool.Interface;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using System.Xml.XPath;


namespace IXVIVAN.Taurus.OperationPools.DataTransfer
{
    /// <summary>
    ///   OperationPool-Implementierung für OperationPoolDataTransfer
    /// </summary>
    public class OperationPoolDataTransfer : OperationPoolBase
    {
        /// <summary>
        ///   enthält den internen Alias für diesen OperationPool
        /// </summary>
        private readonly string alias;

        /// <summary>
        ///   WorkFlowController des OperationPool
        /// </summary>
        private readonly IOperationPoolAdministration workFlowController;

        /// <summary>
        ///   CommandQueue des OperationPool
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Vorlage")]
        private readonly ICommandQueue commandQueue;

        /// <summary>
        ///   DataProvider-Schnittstelle des OperationPool
        /// </summary>
        private readonly IDataAdministration dataAdministration;

        /// <summary>
        ///   Verweis auf den ClientController (zum Abfragen der SessionID)
        /// </summary>
        private readonly IClientController clientController;

        /// <summary>
        ///   Mapping der OperationPool-Funktionen
        /// </summary>
        private Dictionary<string, EventHandlerProcedure> functionMapping;

        /// <summary>
        ///   der Client des DTS
        /// </summary>
        private readonly IDataTransferClient transferClient;

        /// <summary>
        ///   der Fortschritt des Downloads
        /// </summary>
        private double downloadProgress;

        /// <summary>
        ///   die Anzahl der verbleibenden Datensätze
        /// </summary>
        private string remainingElements;

        /// <summary>
        ///   die Anzahl der verbleibenden MB
        /// </summary>
        private string remainingSize;

        /// <summary>
        ///   die Zeit die noch zum Abschluss des Downloads benötigt wird
        /// </summary>
        private TimeSpan remainingTime = TimeSpan.Zero;

        /// <summary>
        ///   der Status des Downloads
        /// </summary>
        private string downloadStatus = "error";

        /// <summary>
        ///   enthält die neu benötigten SWEs
        /// </summary>
        private List<string> sweList;

        /// <summary>
        ///   enthält eine Markierung, ob eine Onlineverbindung vorhanden ist oder nicht
        /// </summary>
        private readonly bool online;

        /// <summary>
        /// Sperrobjekt für den Down-/Upload
        /// </summary>
        private readonly object downloadProgressLock = new object();

        /// <summary>
        ///   Instanz des eigenen Datensatzes bei der Elementverwaltung zur Kommunikation mit den Modulen in der Anfragewarteschlange
        /// </summary>
        private WaitListHelperDO currentWaitListHelper;

        /// <summary>
        ///   merkt sich welches Bundle zum Schluss heruntergeladen wurde
        /// </summary>
        private Bundle currentBundle;

        /// <summary>
        ///   Elementverwaltung zur Kommunikation mit den Modulen in der Anfragewarteschlange
        /// </summary>
        private static volatile ThreadSafeList<WaitListHelperDO> DownloadWaitList = new ThreadSafeList<WaitListHelperDO>();

        /// <summary>
        /// Sperrobjekt für Änderungen an der Warteliste
        /// </summary>
        private static readonly object waitListLock = new object();

        /// <summary>
        /// Manueller Retry des Downloads
        /// </summary>
        private bool manualRetry;

        /// <summary>
        /// Zeigt an, dass die Datei im Doc Modus gestartet wird.
        /// </summary>
        public OperationPoolDataTransfer(bool docMode)
        {
            // Setting the static flag affects every user of TransportDataDO in the process, and
            // nothing here resets it. This constructor assigns none of the collaborators, creates
            // no transfer client and builds no function mapping, so ProcessOperation on such an
            // instance reports Undefined for every name.
            if (docMode)
            {
                TransportDataDO.DocMode = true;
            }
        }

        /// <summary>
        ///   initialisiert den OperationPool
        /// </summary>
        /// <param name="alias">interner Alias des OperationPool</param>
        /// <param name="workFlowController">Instanz der WorkFlowController-Schnittstelle</param>
        /// <param name="commandQueue">Instanz der CommandQueue-Schnittstelle</param>
        /// <param name="dataAdministration">Instanz der DataProvider-Schnittstelle</param>
        /// <param name="clientController">Instanz der ClientController-Schnittstelle</param>
        public OperationPoolDataTransfer(string alias, IOperationPoolAdministration workFlowController, ICommandQueue commandQueue, IDataAdministration dataAdministration, IClientController clientController)
        {
            // Initialisierung erst nach allen Zuweisungen unten vornehmen
            this.alias = alias;
            // All collaborators are stored before registration, because registering hands this
            // instance to other components that may call back into it.
            this.workFlowController = workFlowController;
            // Stored but not read by any method of this class.
            this.commandQueue = commandQueue;
            this.dataAdministration = dataAdministration;
            this.clientController = clientController;

            // Registration with the workflow controller and the data administration is skipped
            // when the reference is null. Later calls that reach workFlowController, such as
            // GetModelSeriesGroup, SetOemData and CalculateSwuList, still dereference it.
            if (this.workFlowController != null)
            {
                this.workFlowController.RegisterOperationPool(this);
            }

            if (this.dataAdministration != null)
            {
                this.dataAdministration.AddProvider(alias, this);
            }

            // Tells the support object the alias, the six data ids this pool answers and
            // GetDataSupport as the method that resolves them. The ids must match the branches in
            // GetDataSupport; an id listed here without a branch yields no entry.
            dataAdministrationSupport.Alias = alias;
            dataAdministrationSupport.AllMainDataIds = new string[] { "percent", "remainingElements", "remainingSize", "remainingTime", "online", "hintText" };
            dataAdministrationSupport.GetDataMethod = GetDataSupport;

            // A failed client creation throws from the constructor, so no instance exists without
            // a transfer client, and Initialize never runs in that case.
            var errorCode = DataTransferFactory.CreateClient(out transferClient);
            if (errorCode != ErrorCode.OK || transferClient == null)
            {
                throw new InvalidOperationException("Konnte DTS-Client nicht erzeugen");
            }
            // The remote-mode answer is read once and then served unchanged as the "online" data
            // value.
            online = transferClient.IsRemoteMode();

            // The handler table is built last, so ProcessOperation only dispatches on a fully
            // constructed instance.
            Initialize();
        }

        
        /// <summary>
        /// Initialisierung des provideData-Callets
        /// </summary>
        private void Initialize()
        {
            // Keys are the operation names accepted by ProcessOperation. Both check operations
            // share CheckData, and the two get operations bind the bundle through a lambda so one
            // GetData method serves both.
            functionMapping = new Dictionary<string, EventHandlerProcedure>();
            functionMapping["CheckBaseData"] = CheckData;
            functionMapping["CheckFlashData"] = CheckData;
            functionMapping["GetBaseData"] = msg => GetData(msg, Bundle.BaseData);
            functionMapping["GetFlashData"] = msg => GetData(msg, Bundle.FlashData);
            functionMapping["GetDownloadStatus"] = GetDownloadStatus;
            functionMapping["AbortDownload"] = AbortDownload;
            functionMapping["RetryDownload"] = RetryDownload;
            functionMapping["IsAnotherTransferActive"] = IsAnotherTransferActive;
            functionMapping["IsISTAPOnline"] = IsIstapOnline;
        }

        /// <summary>
        ///   gibt Auskunkft, ob der Online-Modus aktiv ist
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues (OPReturnValues)</returns>
        [OPReturnValue("yes", "wenn im Online-Modus")]
        [OPReturnValue("no", "wenn im Offline-Modus")]
        [OPOperation("Gibt Auskunkft, ob der Online-Modus aktiv ist")]
        private string IsIstapOnline(EventMessageDO message)
        {
            // Returns "no" in every case and does not consult the cached online field.
            return "no";
        }

        /// <summary>
        ///   bietet einen Operationsaufruf
        /// </summary>
        /// <param name="operationName">Kürzel der Operation</param>
        /// <param name="message">übergebene Informationen</param>
        /// <param name="result">Rückgabewert</param>
        /// <returns>Fehlercode</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Vorlage")]
        public override ErrorCode ProcessOperation(string operationName, EventMessageDO message, out object result)
        {
            // Starts as Invalid so any path that leaves the try abnormally still reports a failure
            // code.
            var errorCode = ErrorCode.Invalid;
            result = null;

            try
            {
                // Unknown names are logged as a warning and reported as Undefined with a null
                // result, not thrown.
                if (functionMapping != null && functionMapping.ContainsKey(operationName))
                {
                    // The handler's string becomes the result and the code becomes OK even when
                    // that string is "error". Callers must inspect the returned string for the
                    // outcome of the operation itself.
                    result = functionMapping[operationName](message);
                    errorCode = ErrorCode.OK;
                }
                else
                {
                    LocalLogger.Log(LogLevel.Warning, String.Format(CultureInfo.InvariantCulture, "Operation '{0}' in '{1}' nicht vorhanden.", operationName, alias), "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { operationName, message, null }, "ProcessOperation", "OperationPoolDataTransfer");
                    errorCode = ErrorCode.Undefined;
                }
            }
            catch (Exception e)
            {
                // If the handler throws, the assignment to result never happens, so result stays
                // null and the code is Invalid. This also catches exception types that GetData
                // does not handle itself.
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { operationName, message, null }, "ProcessOperation", "OperationPoolDataTransfer");
                errorCode = ErrorCode.Invalid;
            }

            return errorCode;
        }

        /// <summary>
        ///   bietet einen Datenabruf
        /// </summary>
        /// <param name="dataName">Kürzel der Anforderung</param>
        /// <param name="forced"></param>
        /// <param name="result">Rückgabewert</param>
        /// <returns>Fehlercode</returns>
        public override ErrorCode ProvideData(string dataName, bool forced, out object result)
        {
            // The forced flag is ignored, and the method always returns OK. Callers detect an
            // unknown or empty name only by a null result.
            result = null;
            // A null name still produces a one-element array. GetDataSupport matches no branch for
            // it and returns an empty dictionary.
            var data = GetDataSupport(new string[] { dataName });
            if (!String.IsNullOrEmpty(dataName) && data != null && data.ContainsKey(dataName))
            {
                result = data[dataName];
            }
            return ErrorCode.OK;
        }

        /// <summary>
        /// beendet den OperationPool und gibt die Warteliste frei
        /// </summary>
        /// <returns>Fehlercode</returns>
        public override ErrorCode Shutdown()
        {
            RemoveSelfFromWaitList();
            return ErrorCode.OK;
        }

        /// <summary>
        /// bietet eine Funktion zum Nachfragen nach Daten an
        /// (z.B. durch DataAdministration)
        /// </summary>
        /// <param name="dataIds">enthält die Namensliste der benötigten Daten</param>
        /// <returns>Rückgabewerte</returns>
        protected override Dictionary<string, object> GetDataSupport(string[] dataIds)
        {
            // Ids that match no branch are left out rather than mapped to null, so callers must
            // check ContainsKey. All values are read under downloadProgressLock, so a single call
            // sees one consistent snapshot.
            var data = new Dictionary<string, object>();

            if (dataIds != null)
            {
                lock (downloadProgressLock)
                {
                    foreach (var id in dataIds)
                    {
                        if (id == "percent")
                        {
                            data[id] = downloadProgress;
                        }
                        else if (id == "remainingElements")
                        {
                            data[id] = remainingElements;
                        }
                        else if (id == "remainingSize")
                        {
                            data[id] = remainingSize;
                        }
                        else if (id == "remainingTime")
                        {
                            // Zero means no estimate has been adopted yet. The UI then sees "-"
                            // instead of a zero duration. The timer in DownloadThreadData also
                            // stops counting once the value reaches zero.
                            if (remainingTime == TimeSpan.Zero)
                            {
                                data[id] = "-";
                            }
                            else
                            {
                                data[id] = remainingTime;
                            }
                        }
                        else if (id == "online")
                        {
                            data[id] = online;
                        }
                        else if (id == "hintText")
                        {
                            // The hint switches to the group text when IsGrouped finds an entry of
                            // the same model series group directly ahead of this one in the wait
                            // list. The values returned are resource keys, not display text.
                            data[id] = IsGrouped() ? "Client.Layout.popupDataTransferWait.HINT_GROUP" : "Client.Layout.popupDataTransferWait.HINT";
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Prüft, ob Daten herunterzuladen sind
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("noDownload", "Kein Download notwendig")]
        [OPReturnValue("download", "Download wird durchgeführt")]
        [OPOperation("Prüft, ob Daten herunterzuladen sind")]
        private string CheckData(EventMessageDO message)
        {
            // Returns "noDownload" unconditionally, so the workflow never branches into a download
            // from either check operation.
            return "noDownload";
        }

        /// <summary>
        /// Veranlasst das asynchrone Herunterladen der Daten
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <param name="bundle">der Typ des herunterzuladenden Bundles</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("ok", "Ausführung erfolgreich")]
        [OPReturnValue("error", "Ausführung fehlgeschlagen")]
        [OPOperation("Veranlasst das asynchrone Herunterladen der Daten")]
        private string GetData(EventMessageDO message, Bundle bundle)
        {
            try
            {
                // Cleared first so that the download thread started below removes the wait-list
                // entry when it ends. This is also what resets the flag set by RetryDownload.
                manualRetry = false;

                // Clears percent and the remaining values to placeholders. downloadStatus is not
                // touched here and keeps its previous value until it is set to "active" further
                // down.
                ResetProgress();

                // The download thread reads this field to decide which descriptors to request.
                // RetryDownload reuses it to restart the same bundle.
                currentBundle = bundle;

                // The entry is created only by IsAnotherTransferActive and cleared by
                // RemoveSelfFromWaitList. A GetData without a prior check, or after an abort, ends
                // here and returns "error".
                if (currentWaitListHelper == null)
                {
                    throw new InvalidOperationException("Helper-Objekt ist null");
                }

                // For base data the OEM values are sent to the transfer client before the thread
                // starts. For flash data sweList is rebuilt; it becomes the thread's constraint
                // list.
                if (bundle == Bundle.BaseData)
                {
                    // OEM-Daten übertragen
                    SetOemData();
                }
                else if (bundle == Bundle.FlashData)
                {
                    // Liste der anzuzeigenden SWEs ermitteln
                    CalculateSwuList();

                    // An empty list means nothing to fetch. The entry is released so the next
                    // queued session can start, and "ok" is returned without starting a thread.
                    // downloadStatus stays at whatever it was before.
                    if (sweList.Count == 0)
                    {
                        // beende den Wartezustand und sorge für das Fortführen des Downloads der nachfolgenden Benutzer/Module
                        RemoveSelfFromWaitList();

                        return "ok"; // Flashdaten werden nicht gebraucht, also fertig
                    }
                }

                // Es konnte eine Anforderung gefunden werden, der Zustand wird 
                // auf "aktiv" gesetzt

                lock (downloadProgressLock)
                {
                    // Status becomes "active" before the thread exists, so a GetDownloadStatus
                    // poll right after this call cannot see a stale "complete" or "error" from an
                    // earlier run.
                    downloadProgress = 0;
                    downloadStatus = "active";
                    NotifyDataChanged("percent");
                }

                // A background thread does not keep the process alive. If the process exits
                // mid-download, the transfer is simply cut off.
                var thread = new Thread(DownloadThreadData) 
                {
                    IsBackground = true  // Darf den Kiosk-Modus nicht beeinflussen
                };
                // The caller's ContextInfoDO is passed along because the new thread does not share
                // it. DownloadThreadData installs it as its own current context for logging.
                thread.Start(ContextInfoDO.Current);
                LocalLogger.Log(LogLevel.Debug, "Der Faden zum Herunterladen der Daten wurde gestartet", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message, bundle }, "GetData", "OperationPoolDataTransfer");
                
                return "ok";
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException is handled here. Other exceptions reach
                // ProcessOperation's catch, which returns Invalid without touching the wait list.
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message, bundle }, "GetData", "OperationPoolDataTransfer");
                LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message, bundle }, "GetData", "OperationPoolDataTransfer");

                // Releasing the entry after a failed start lets the next session in the list
                // proceed instead of waiting on this one.
                RemoveSelfFromWaitList();

                return "error";
            }
        }

        /// <summary>
        /// Veranlasst das Abbrechen des Downloads der Daten
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("ok", "Ausführung erfolgreich")]
        [OPReturnValue("error", "Ausführung fehlgeschlagen")]
        [OPOperation("Bricht den Datentransfer ab")]
        private string AbortDownload(EventMessageDO message)
        {
            var result = "error";

            // Abort is sent regardless of whether a download is running. When a running transfer
            // stops, the download thread later records "aborted".
            var errorCode = transferClient.Abort();

            if (errorCode == ErrorCode.OK)
            {
                result = "ok";
                LocalLogger.Log(LogLevel.Debug, "Datentransfer abgebrochen", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "AbortDownload", "OperationPoolDataTransfer");
            }
 
            // The entry is released even if Abort failed. A second release by the ending download
            // thread does nothing, because currentWaitListHelper is already null.
            RemoveSelfFromWaitList();

            return result;
        }

        /// <summary>
        /// Startet den Datentransfer neu
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("ok", "Ausführung erfolgreich")]
        [OPReturnValue("error", "Ausführung fehlgeschlagen")]
        [OPOperation("Startet den Datentransfer neu")]
        private string RetryDownload(EventMessageDO message)
        {
            string result = "error";

            // Set before the abort. The download thread reads this flag and keeps the
            // wait-list entry, so the GetData call below still finds currentWaitListHelper.
            // GetData resets the flag to false.
            lock (downloadProgressLock)
            {
                // Taken under the same lock the download thread uses when it reads the flag, so
                // the thread sees either the old or the new value, never a torn update.
                manualRetry = true; // Abort darf RemoveSelf nicht ausführen
            }

            // A failed abort clears the flag again and releases the entry, because no restart will
            // follow.
            if (transferClient.Abort() != ErrorCode.OK)
            {
                lock (downloadProgressLock)
                {
                    manualRetry = false;
                }
                RemoveSelfFromWaitList();

                return result;
            }


            // Polls every 100 ms until the download thread has written "aborted". The check comes
            // before the sleep, so even an already aborted transfer costs one 100 ms pause.
            bool status = true;
            int i = 0;

            while (status)
            {
                lock (downloadProgressLock)
                {
                    status = (downloadStatus != "aborted");
                }

                Thread.Sleep(100);
                i++;

                // i is incremented after each sleep, so the 201st poll exceeds the limit: about 20
                // seconds of waiting. A thread that finishes with any status other than "aborted"
                // also ends here. On this path "error" is returned while manualRetry is still true
                // and the wait-list entry is kept.
                if (i > 200)
                {
                    LocalLogger.Log(LogLevel.Error, "Datentransfer reagiert nicht?", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "RetryDownload", "OperationPoolDataTransfer");

                    return result;
                }
            }

            // Restarts the bundle of the last GetData call. Because the entry was kept, GetData's
            // helper check passes. GetData clears manualRetry, so the new download thread releases
            // the entry when it ends.
            result = GetData(message, currentBundle);

            LocalLogger.Log(LogLevel.Debug, "Datentransfer neu gestartet", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "RetryDownload", "OperationPoolDataTransfer");

            return result;
        }

        /// <summary>
        /// Liefert den aktuellen Downloadstatus
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("active", "Aktiver Download")]
        [OPReturnValue("complete", "Download vollständig")]
        [OPReturnValue("error", "Fehler beim Download")]
        [OPReturnValue("downloadDenied", "Download verweigert")]
        [OPOperation("Liefert den aktuellen Downloadstatus")]
        private string GetDownloadStatus(EventMessageDO message)
        {
            // The value can be "active", "complete", "error", "downloadDenied" or "aborted".
            // Before any download it is the initial "error". Reading under the lock avoids a value
            // that changes mid-read while the thread is finishing.
            lock (downloadProgressLock)
            {
                LocalLogger.Leave(downloadStatus, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "GetDownloadStatus", "OperationPoolDataTransfer");
                return downloadStatus;
            }
        }

        /// <summary>
        /// Prüft ob schon ein Download läuft
        /// </summary>
        /// <param name="message">optionale Nachricht</param>
        /// <returns>Index in returnValues</returns>
        [OPReturnValue("no", "Kein aktiver Transfer")]
        [OPReturnValue("yes", "Aktiver Transfer")]
        [OPReturnValue("error", "Fehler bei der Prüfung")]
        [OPOperation("Prüft ob schon ein Download läuft")]
        private string IsAnotherTransferActive(EventMessageDO message)
        {
            try
            {
                // The static waitListLock serializes entry creation across every instance, because
                // they all share the one static list.
                using (DownloadWaitList.ReaderLock())
                lock (waitListLock)
                {
                    // Only the first call creates and inserts an entry. Repeated polls just report
                    // the current position, so a session can call this in a loop while waiting.
                    if (currentWaitListHelper == null)
                    {
                        currentWaitListHelper = new WaitListHelperDO();
                        currentWaitListHelper.ModelSeriesGroup = GetModelSeriesGroup();
                        currentWaitListHelper.SessionId = clientController.SessionId.ToString();

                        // Default position is the end of the list, used when no entry of the same
                        // group is queued yet.
                        int index = DownloadWaitList.Count;

                        // Scans from the back for the last entry of the same group and inserts
                        // right after it, so entries of one group stay together. Example: groups
                        // [X, Y] plus a new X scan Y, then X at 0, giving index 1 and the list [X,
                        // X', Y]. A new Z finds no match and is appended.
                        for (int i = DownloadWaitList.Count - 1; i >= 0; i--)
                        {
                            if (DownloadWaitList[i].ModelSeriesGroup == currentWaitListHelper.ModelSeriesGroup)
                            {
                                index = i + 1;
                                break;
                            }
                        }

                        DownloadWaitList.Insert(index, currentWaitListHelper);
                    }

                    // Only the entry at the head of the list may transfer, so "no" means this
                    // session can start now. Every other position answers "yes" and the caller
                    // keeps waiting.
                    return (DownloadWaitList.IndexOf(currentWaitListHelper) == 0) ? "no" : "yes";
                }
            }
            catch (InvalidOperationException e)
            {
                // Failures of GetModelSeriesGroup arrive here as InvalidOperationException and are
                // reported as "error". Other exception types go on to ProcessOperation.
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "IsAnotherTransferActive", "OperationPoolDataTransfer");
                LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { message }, "IsAnotherTransferActive", "OperationPoolDataTransfer");
                return "error";
            }
        }

        /// <summary>
        /// Ermittelt die Modellreihengruppe des aktuellen Projektes
        /// </summary>
        /// <returns>die Modellreihengruppe</returns>
        private string GetModelSeriesGroup()
        {
            // The group comes from another operation pool looked up by its alias. A missing pool,
            // a non-OK code or a null value all end in InvalidOperationException instead of an
            // empty group.
            var operationPoolSolvitra = workFlowController.GetOperationPool("SOLVITRA");
            if (operationPoolSolvitra == null)
            {
                throw new InvalidOperationException("OperationPoolSolvitra nicht gefunden");
            }
            object data = null;
            var errorCode = operationPoolSolvitra.ProvideData("Vehicle.Context.ModelSeriesGroup", true, out data);
            // forced is true so that SOLVITRA supplies the current model series group.
            if ((errorCode == ErrorCode.OK) && (data != null))
            {
                // The value is converted with ToString, so any type the other pool returns is
                // accepted and compared as a string in the wait list.
                return data.ToString();
            }
            throw new InvalidOperationException("Datensatz 'Vehicle.Context.ModelSeriesGroup' nicht gefunden");
        }

        /// <summary>
        /// ermittelt anhand der Anzahl der gelesenen Daten den Status des Downloads
        /// </summary>
        /// <param name="context">der LogContext des Aufrufer-Threads</param>
        private void DownloadThreadData(object context)
        {
            // Restores the caller's context passed in by GetData. The "as" cast leaves it null if
            // something else was passed.
            ContextInfoDO.Current = context as ContextInfoDO;

            // Status des Datentransfers
            var retval = ErrorCode.Invalid;

            // Progress callbacks go to UpdateProgress. The listener is created outside the try so
            // the finally block can dispose it.
            var updateCallback = new DataTransferProgressListener(UpdateProgress);

            try
            {
                // Registered before GetData, so callbacks arrive while the blocking transfer runs.
                transferClient.RegisterProgressListener(updateCallback);

                // ein Timer, der den Wert für den grafischen Fortschrittsbalken aktualisiert
#pragma warning disable 168
                using (var timer = new Timer(param => 
                {
                    // The timer starts at once and then fires every 1000 ms, counting the estimate
                    // down by one second between UpdateProgress corrections. It clamps at zero,
                    // which then displays as "-". Example: 2.5 s becomes 1.5 s, then 0.5 s, then
                    // -0.5 s, which is clamped to zero.
                    lock (downloadProgressLock)
                    {
                        if (remainingTime != TimeSpan.Zero)
                        {
                            remainingTime -= new TimeSpan(0, 0, 1);
                            if (remainingTime <= TimeSpan.Zero)
                            {
                                remainingTime = TimeSpan.Zero;
                            }
                        }
                    }
                }, null, 0, 1000))
#pragma warning restore 168
                {
                    // The descriptors are built under the lock because currentBundle,
                    // currentWaitListHelper and sweList can be changed by calls on other threads.
                    var requestData = new DataTransferRequestedDataDescriptorList();
                    lock (downloadProgressLock)
                    {
                        if (currentBundle == Bundle.BaseData)
                        {
                            // Base data requests the InitData descriptors for every group
                            // CalculateNecessaryInitData finds, followed by one BaseData
                            // descriptor for this session's own group.
                            requestData.AddRange(CalculateNecessaryInitData(currentWaitListHelper.ModelSeriesGroup));
                            var dataInterface = new DataTransferRequestedDataDescriptor
                            {
                                Category = currentWaitListHelper.ModelSeriesGroup,
                                Bundle = "BaseData",
                                Constraints = new List<string>(),
                            };
                            requestData.Add(dataInterface);
                        }
                        else if (currentBundle == Bundle.FlashData)
                        {
                            // Flash data requests one descriptor whose constraints are a copy of
                            // sweList, so a later CalculateSwuList that replaces sweList cannot
                            // change the request being sent.
                            var dataInterface = new DataTransferRequestedDataDescriptor
                            {
                                Category = currentWaitListHelper.ModelSeriesGroup,
                                Bundle = "FlashData",
                                Constraints = new List<string>(sweList),
                            };
                            requestData.Add(dataInterface);
                        }
                    }

                    LocalLogger.Log(LogLevel.Info, "Download der Daten wird gestartet", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { context }, "DownloadThreadData", "OperationPoolDataTransfer");

                    // Blocks until the transfer finishes, fails or is aborted. The using block
                    // disposes the countdown timer right after, so it stops firing before the
                    // final status is written.
                    retval = transferClient.GetData(requestData);
                }

                // Deregistration only runs when no exception occurred. The finally below disposes
                // the listener on both paths.
                transferClient.DeregisterProgressListener(updateCallback);
            }
            finally
            {
                if (updateCallback != null)
                {
                    updateCallback.Dispose();
                }
            }

            lock (downloadProgressLock)
            {
                // When RetryDownload has set manualRetry, the entry is kept so the restarted
                // GetData still finds currentWaitListHelper. Otherwise the slot at the head of the
                // list is given up for the next session.
                if (!manualRetry)
                {
                    RemoveSelfFromWaitList();
                }

                // The outcome becomes one of "complete", "downloadDenied", "aborted" or "error".
                // This is written under the same lock that GetDownloadStatus and RetryDownload
                // read from. RetryDownload waits specifically for "aborted".
                if (retval == ErrorCode.OK)
                {
                    downloadStatus = "complete";

                    LocalLogger.Log(LogLevel.Info, "Download der Daten abgeschlossen", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { context }, "DownloadThreadData", "OperationPoolDataTransfer");
                }
                else if (retval == DataTransferErrorCode.RemoteGetDataDeniedError)
                {
                    downloadStatus = "downloadDenied";

                    LocalLogger.Log(LogLevel.Debug, "Keine Berechtigung zum Download der Daten", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { context }, "DownloadThreadData", "OperationPoolDataTransfer");
                }
                else if (retval == DataTransferErrorCode.TransferAborted)
                {
                    downloadStatus = "aborted";

                    LocalLogger.Log(LogLevel.Debug, "Download der Daten abgebrochen", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { context }, "DownloadThreadData", "OperationPoolDataTransfer");
                }
                else
                {
                    downloadStatus = "error";

                    LocalLogger.Log(LogLevel.Debug, "Fehler beim Herunterladen der Basedaten", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { context }, "DownloadThreadData", "OperationPoolDataTransfer");
                }
            }
        }

        /// <summary>
        /// setzt die Anzeigeeigenschaften zurück
        /// </summary>
        private void ResetProgress()
        {
            // "-" is the placeholder for the two text values. A zero remainingTime is likewise
            // shown as "-" by GetDataSupport.
            lock (downloadProgressLock)
            {
                downloadProgress = 0;
                remainingElements = "-";
                remainingSize = "-";
                remainingTime = TimeSpan.Zero;

                // One notification for all four ids, so observers refresh the progress display
                // together.
                NotifyDataChanged("percent", "remainingElements", "remainingSize", "remainingTime");
            }
        }

        /// <summary>
        /// Gleicht den mitgegebenen Fortschritt in die Arbeitsvariable ein.
        /// </summary>
        /// <param name="progress">der mitgegebene Fortschritt des Datentransfers</param>
        private void UpdateProgress(IDataTransferProgress progress)
        {
            lock (downloadProgressLock)
            {
                // Percent is current size over total size times 100, clamped to the range 0 to
                // 100. Example: 30 of 120 units gives 25.
                downloadProgress = ((double)progress.CurrentSize / (double)progress.TotalSize) * 100;
                downloadProgress = Math.Min(100, Math.Max(0, downloadProgress));

                // Once a denial is recorded, later callbacks can no longer overwrite the status or
                // the remaining values, although percent still updates. GetData sets "active"
                // again on the next start, which ends the denial.
                if (downloadStatus != "downloadDenied")
                {
                    // nur aktualisieren, wenn nicht der Berechtigungsfehler vorliegt
                    switch (progress.State)
                    {
                        case ProgressState.InProgress:
                            downloadStatus = "active";
                            break;

                        case ProgressState.Complete:
                            downloadStatus = "complete";
                            break;

                        case ProgressState.Error:
                            downloadStatus = "error";
                            break;

                        default:
                            break;
                    }

                    // Remaining elements is the total minus the current element index, formatted
                    // with invariant culture.
                    remainingElements = String.Format(CultureInfo.InvariantCulture, "{0}", progress.TotalElements - progress.CurrentElement);
                    // Despite the field name this shows transferred over total, each shifted right
                    // by 20 bits, that is divided by 1,048,576 and truncated. Example: 3,145,728
                    // and 10,485,760 give "3/10".
                    remainingSize = String.Format(CultureInfo.InvariantCulture, "{0}/{1}", progress.CurrentSize >> 20, (progress.TotalSize) >> 20);

                    // The estimate is only adopted when it differs from the running countdown by
                    // more than 30 seconds, so the display counts down smoothly instead of jumping
                    // on every callback. Example: countdown 120 s and new estimate 140 s is a
                    // difference of 20, so it is kept; an estimate of 160 s replaces it. From a
                    // zero start, estimates of 30 s or less are never shown.
                    var newTime = progress.TotalTime - progress.CurrentTime;
                    // Timer nur im Abstand von x Sekunden neu setzen
                    if (Math.Abs(newTime.Ticks - remainingTime.Ticks) > TimeSpan.FromSeconds(30).Ticks)
                    {
                        remainingTime = newTime;
                    }
                }

                // Notifies even while a denial freezes the text values, because percent may still
                // have changed.
                NotifyDataChanged("percent", "remainingElements", "remainingSize", "remainingTime");
            }
        }

        /// <summary>
        /// ermittelt die herunterzuladenden OEM-Daten und sendet sie an den Server
        /// </summary>
        private void SetOemData()
        {
            // Same lookup as GetModelSeriesGroup. A missing pool throws InvalidOperationException,
            // which GetData catches and answers with "error".
            var operationPoolSolvitra = workFlowController.GetOperationPool("SOLVITRA");
            if (operationPoolSolvitra == null)
            {
                throw new InvalidOperationException("OperationPoolSolvitra nicht gefunden");
            }

            IDictionary<string, object> data = new Dictionary<string, object>();

            // Only clients that also implement the local OEM server interface take part. For any
            // other client this method does nothing after the pool lookup.
            if (transferClient is IDataTransferLocalOemServer)
            {
                var oemTransferClient = transferClient as IDataTransferLocalOemServer;
                // The dictionary created above is replaced by the one returned here. The values
                // below are written into that returned dictionary, which is then sent back.
                var errorCode = oemTransferClient.GetOemSpecificData(out data);
                if (errorCode == ErrorCode.OK)
                {
                    // engineSeries is always sent empty. vin and series are added only when SOLVITRA
                    // provides them, and workflowNumber is this client's session id.
                    data["engineSeries"] = string.Empty;

                    object ret = null;
                    errorCode = operationPoolSolvitra.ProvideData("Vehicle.Context.Vin7", true, out ret);
                    if ((errorCode == ErrorCode.OK) && (ret != null))
                    {
                        data["vin"] = ret.ToString();
                    }

                    errorCode = operationPoolSolvitra.ProvideData("Vehicle.Context.ModelSeries", true, out ret);
                    if ((errorCode == ErrorCode.OK) && (ret != null))
                    {
                        data["series"] = ret.ToString();
                    }

                    // GetData has already checked that currentWaitListHelper is not null before
                    // calling this method, so the session id is available.
                    data["workflowNumber"] = currentWaitListHelper.SessionId;

                    errorCode = oemTransferClient.SetOemSpecificData(data);
                }
            }
        }

        /// <summary>
        /// Hohlt sich die zusätzlich für den Händler-BRV nötigen BNG aus dem Vertragsmapping.
        /// </summary>
        /// <param name="modelSeriesGroup">der BRV-Vertrag</param>
        /// <returns>Standard- und Fremd-BNG-Liste</returns>
        private static List<string> ReadExtraModelSeriesGroups(IContractInfo[] contracts, string modelSeriesGroup)
        {
            var retval = new List<string>();

            try
            {
                var doc = new XmlDocument();
                // With no resolver, references in the mapping file to external resources such as
                // DTDs are not fetched while loading.
                doc.XmlResolver = null;
                // The file is read from the base path, then the folder named by the OemName
                // setting, then Common\ModelSeriesGroupContractMapping.xml. It is loaded again on
                // every call.
                var mappingDatei = Path.Combine(Path.Combine(Pathfinder.BasePath, Pathfinder.GetSetting("OemName")), @"Common\ModelSeriesGroupContractMapping.xml");
                doc.Load(mappingDatei);

                var namespaceManager = new XmlNamespaceManager(doc.NameTable);

                // Finds every modelSeriesGroup element with the given name anywhere under the root
                // and steps to its parent's name attribute. The result is the set of vehicle
                // generations that contain the group. The name is inserted into the expression as
                // text.
                var xpath = String.Format(CultureInfo.InvariantCulture, "/modelSeriesGroupContractMapping//modelSeriesGroup[@name='{0}']/../@name", modelSeriesGroup);
                var nodes = doc.SelectNodes(xpath, namespaceManager);
                // A group missing from the mapping throws InvalidOperationException.
                // CalculateNecessaryInitData catches it and falls back to the group alone.
                if (nodes == null || nodes.Count == 0)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Konnte keine Bordnetzgeneration für BRV {0} ermitteln", modelSeriesGroup));
                }

                var vehicleGenerations = new List<string>();
                // The query ends in an attribute step, so each node is an XmlAttribute and its
                // value is a generation name.
                foreach (XmlAttribute group in nodes)
                {
                    vehicleGenerations.Add(group.Value);
                }

                LocalLogger.Log(LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "Bordnetzgeneration(en) {0} für BRV {1} ermittelt", String.Join(", ", vehicleGenerations.ToArray()), modelSeriesGroup), "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { contracts, modelSeriesGroup }, "ReadExtraModelSeriesGroups", "OperationPoolDataTransfer");

                // Alle Verträge durchlaufen und die Händler-BNGs heraussuchen
                foreach (var contract in contracts)
                {
                    // Nur beachten, wenn Angaben zum Verträgen vorliegen
                    if (String.IsNullOrEmpty(contract.Brand) || String.IsNullOrEmpty(contract.Product))
                    {
                        // A contract without brand or product cannot address a branch of the
                        // mapping, so it is logged and skipped. It contributes no groups.
                        LocalLogger.Log(LogLevel.Warning, String.Format(CultureInfo.InvariantCulture, "Daten des Vertrags {0} sind leer", contract.ContractId), "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { contracts, modelSeriesGroup }, "ReadExtraModelSeriesGroups", "OperationPoolDataTransfer");
                        continue;
                    }

                    foreach (var vehicleGeneration in vehicleGenerations)
                    {
                        // die BNGs zu der aktuellen BN ermitteln
                        var seriesXpath = String.Format(CultureInfo.InvariantCulture, "/modelSeriesGroupContractMapping/brand[@name='{0}']/product[@name='{1}']/vehicleGeneration[@name='{2}']//modelSeriesGroup", contract.Brand, contract.Product, vehicleGeneration);
                        var seriesNodes = doc.SelectNodes(seriesXpath, namespaceManager);

                        foreach (XmlElement group in seriesNodes)
                        {
                            var groupName = group.GetAttribute("name");
                            if (!retval.Contains(groupName))
                            {
                                retval.Add(groupName);
                            }
                        }
                    }
                }
            }
            catch (IOException e)
            {
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { contracts, modelSeriesGroup }, "ReadExtraModelSeriesGroups", "OperationPoolDataTransfer");
                // IO, XPath and XML failures are all rethrown as InvalidOperationException with
                // the original as inner exception, so the caller needs a single catch. Other
                // exception types pass through unchanged.
                throw new InvalidOperationException("IO-Fehler", e);
            }
            catch (XPathException e)
            {
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { contracts, modelSeriesGroup }, "ReadExtraModelSeriesGroups", "OperationPoolDataTransfer");
                throw new InvalidOperationException("XPATH-Fehler", e);
            }
            catch (XmlException e)
            {
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { contracts, modelSeriesGroup }, "ReadExtraModelSeriesGroups", "OperationPoolDataTransfer");
                throw new InvalidOperationException("XML-Fehler", e);
            }

            return retval;
        }

        /// <summary>
        /// Ermittelt die Händlerinitdatenanfragen.
        /// </summary>
        /// <param name="modelSeriesGroup">der primär benötigte BRV</param>
        /// <returns></returns>
        private static List<IDataTransferRequestedDataDescriptor> CalculateNecessaryInitData(string modelSeriesGroup)
        {
            // On success the list holds one InitData descriptor for each group found, in order. If
            // the mapping yields no groups at all, it is empty and the request then holds only the
            // BaseData descriptor.
            var retval = new List<IDataTransferRequestedDataDescriptor>();
            try
            {
                 // Abfrage, ob evtl. zusätzliche BRVe mit Anforderungen gestellt werden müssen
                var brvList = new List<string>();

                // DealerInfo holen
                ITaurusPlatform taurusPlatform = null;
                // Dealer information comes from the platform. Failing to create it or to read
                // dealer info throws, which the catch below turns into the single-group fallback.
                if (TaurusPlatformFactory.Create(out taurusPlatform) != ErrorCode.OK)
                {
                    throw new InvalidOperationException("Keine Verbindung zum DataProcurement");
                }

                IDealerInfo dealerInfo = null;
                if (taurusPlatform.GetDealerInfo(out dealerInfo) != ErrorCode.OK)
                {
                    throw new InvalidOperationException("Fehler bei der Abfrage der Händlerdaten");
                }

                // Nur bei nicht BDR-Projekten solche Vertragsbrvs zufügen
                if (dealerInfo.BusinessRelationship == "Independent")
                {
                     // BDR-Projekt mit Markendealern
                    LocalLogger.Log(LogLevel.Debug, "Keine BRV-fremden InitDaten für den BDR", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { modelSeriesGroup }, "CalculateNecessaryInitData", "OperationPoolDataTransfer");
                    // For the "Independent" relationship only the session's own group is requested
                    // and the mapping file is not read.
                    brvList.Add(modelSeriesGroup);
                }
                else
                {
                    // For every other relationship the groups come from the dealer's contracts
                    // through the mapping file, which can add groups other than the session's own.
                    brvList = ReadExtraModelSeriesGroups(dealerInfo.Contracts, modelSeriesGroup);
                }

                LocalLogger.Log(LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "Gefundene BRVe: {0}", String.Join(", ", brvList.ToArray())), "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { modelSeriesGroup }, "CalculateNecessaryInitData", "OperationPoolDataTransfer");

                foreach (var brv in brvList)
                {
                    var dataInterface = new DataTransferRequestedDataDescriptor
                    {
                        Bundle = "InitData",
                        Category = brv,
                        Constraints = new List<string>(),
                    };

                    retval.Add(dataInterface);
                }
            }
            catch (InvalidOperationException e)
            {
                // Every InvalidOperationException is thrown before the loop adds anything, so at
                // this point retval is empty. The fallback leaves it holding exactly one InitData
                // descriptor for the requested group.
                LocalLogger.Catch(e, "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { modelSeriesGroup }, "CalculateNecessaryInitData", "OperationPoolDataTransfer");
                LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[] { modelSeriesGroup }, "CalculateNecessaryInitData", "OperationPoolDataTransfer");

                var dataInterface = new DataTransferRequestedDataDescriptor
                {
                    Bundle = "InitData",
                    Category = modelSeriesGroup,
                    Constraints = new List<string>(),
                };

                retval.Add(dataInterface);
            }

            return retval;
        }

        /// <summary>
        /// ermittelt die anzuzeigenden SWEs
        /// </summary>
        private void CalculateSwuList()
        {
            // Reads the action list from the same operation pool as the other lookups. A missing
            // pool, a non-OK code or a null list throws, and GetData answers with "error".
            var operationPoolSolvitra = workFlowController.GetOperationPool("SOLVITRA");
            if (operationPoolSolvitra == null)
            {
                throw new InvalidOperationException("OperationPoolSolvitra nicht gefunden");
            }
            object data = null;
            var errorCode = operationPoolSolvitra.ProvideData("ActionList", true, out data);
            if (errorCode != ErrorCode.OK || data == null)
            {
                throw new InvalidOperationException("Datensatz 'ActionList' nicht gefunden");
            }
            // sweList is replaced with a new list on every call. The download thread copies it
            // when building its request.
            sweList = new List<string>();
            // If the data is not a TransportDataDO, the list stays empty and GetData finishes
            // without a download.
            var transportData = data as TransportDataDO;
            if (transportData != null)
            {
                for (int i = 0; i < transportData.Count; i++)
                {
                    string uniqueId = string.Empty;
                    // The data variable is reused as the out parameter, so after this call it
                    // holds the property value for entry i, not the action list.
                    if (transportData.QueryIndexedObject(i, "Properties.Swu:Missing", out uniqueId, out data) == ErrorCode.OK)
                    {
                        if (data != null)
                        {
                            var swuList = data as string;
                            if (!string.IsNullOrEmpty(swuList))
                            {
                                // Each value is a comma-separated list. Empty parts are dropped
                                // and the rest trimmed. Example: "A, B,,C" adds A, B and C.
                                // Duplicates across entries are kept.
                                var swus = swuList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var swu in swus)
                                {
                                    sweList.Add(swu.Trim());
                                }
                            }
                        }
                    }
                }
            }
            LocalLogger.Log(LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "Berechnete SWE: {0}", String.Join(", ", sweList.ToArray())), "OperationPoolDataTransfer\\OperationPoolDataTransfer.cs", new object[0], "CalculateSweList", "OperationPoolDataTransfer");
        }

        /// <summary>
        /// Veranlasst die Löschung des Wartedatensatzes zum Schlussendlichen Freigeben der Warteliste für den nächsten Konkurrent.
        /// </summary>
        private void RemoveSelfFromWaitList()
        {
            // Lock order is the list's reader lock, then downloadProgressLock, then waitListLock.
            // The download thread already holds downloadProgressLock when it calls this method;
            // Monitor locks are re-entrant, so that inner lock succeeds.
            using (DownloadWaitList.ReaderLock())
            {
                lock (downloadProgressLock)
                {
                    lock (waitListLock)
                    {
                        // Safe to call repeatedly: after the first call the helper is null and
                        // nothing happens. A later IsAnotherTransferActive creates a fresh entry
                        // and places it again by group.
                        if (currentWaitListHelper != null)
                        {
                            DownloadWaitList.Remove(currentWaitListHelper);
                            currentWaitListHelper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ermittelt, ob der sich in der Warteliste befindliche Datensatz auf einen Händler-BRV zeigt.
        /// </summary>
        /// <returns>Rückgabe true, wenn BRV-fremd vorliegt</returns>
        private bool IsGrouped()
        {
            using (DownloadWaitList.ReaderLock())
            {
                lock (downloadProgressLock)
                {
                    // IndexOf gives -1 when the helper is not in the list, and the position check
                    // then yields false.
                    var myIndex = DownloadWaitList.IndexOf(currentWaitListHelper);

                    // Because IsAnotherTransferActive keeps entries of one group together, an
                    // entry of the same group directly ahead means another session of this group
                    // is queued before this one. The first entry is never grouped.
                    if ((myIndex > 0) && (DownloadWaitList[myIndex - 1].ModelSeriesGroup == currentWaitListHelper.ModelSeriesGroup))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// bietet eine Getter-Methode für den Alias des OperationPool an
        /// </summary>
        public override string Alias
        {
            // Returns the alias passed to the constructor. It is null for instances made with the
            // docMode constructor.
            get { return alias; }
        }

        /// <summary>
        /// Selects which preparation GetData runs (OEM data or the SWE list) and which descriptors
        /// DownloadThreadData requests.
        /// </summary>
        private enum Bundle
        {
            BaseData,
            FlashData
        }

        /// <summary>
        /// Datenstruktur für internen Wartelistenmechanismus
        /// </summary>
        private class WaitListHelperDO
        {

            /// <summary>
            /// Getter/Setter der SessionID des sich in der Warteschlange befindlichen Clients
            /// </summary>
            public string SessionId { get; set; }

            /// <summary>
            /// Getter/Setter der Modellserie des sich in der Warteschlange befindlichen Clients
            /// </summary>
            public string ModelSeriesGroup { get; set; }
        }
    }
}
