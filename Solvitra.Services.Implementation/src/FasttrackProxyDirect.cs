#region Using Directives
using System.Collections.Generic;
using System.IO;
using Solvitra.DataModel;
using Solvitra.Services.Implementation;
using Solvitra.Services.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Data;
using FasttrackDataModel = WELTADOR.Fasttrack.Interface;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.VehicleAccess.Interface;
using System;
using System.Collections;
using WELTADOR.Taurus.TaurusPlatform.Interface;
using System.Reflection;

#endregion

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Vehicle proxy that forwards the diagnostic calls to the Fasttrack native implementation.
    /// </summary>
    [ServiceName("FasttrackDirect")]
    [ImplementsAll(true)]
    public class FasttrackProxyDirect : VehicleProxyBase, IVehicleProxy, WELTADOR.Taurus.ActivityNotifierInterface.IActivityNotifier, ILogisticsProxy, ISolvitraServiceProxy
    {
        private FasttrackImplPassthroughHelper fasttrackNativeHelper;
        private IFasttrackNative fasttrackNative;
        private SolvitraServiceChannelInfo channelInfo;
        private List<string> logicalLinks = new List<string>();

        /// <summary>
        /// Constructor the constructor of class FasttrackProxyDirect.
        /// </summary>
        public FasttrackProxyDirect(ISolvitraServiceSessionManagerProxy aSessionManagerProxy)
        {
        }

        public override void Init(object initObject, SolvitraServiceChannelInfo aChannelInfo, bool bResetServiceList)
        {
            //loading the service implementation
            string loadDir = Path.Combine(Pathfinder.GetPath("bmwfcluso", "FtmService"), "bmwfcluso");
            if(!this.LoadImplementation(loadDir))
            {
                //indicate an error
                throw new SolvitraServicePanic(SolvitraServicePanicType.ServiceNotInitialised, "Implementation library could not be loaded!");
            }
            
            //create fasttrack native
            FasttrackProxyInitType init = (FasttrackProxyInitType)initObject;
            
            Console.WriteLine("Fasttrack Init");
            Console.WriteLine(" - vm handle: " + aChannelInfo.iVMHandle);
            
            string vbfLocation = null;
            string ipAddress = null;
            int port = 0;
            long? vmHandle = null;
            long parsedHandle;
            if(long.TryParse(aChannelInfo.iVMHandle, out parsedHandle))
            {
                vmHandle = parsedHandle;
            }

            int fasttrackResult;
            if(vmHandle.HasValue)
            { // local case with VM 
                IVehicleAccess connect = null;
                ITaurusPlatform platform;
                if(ErrorCode.OK == TaurusPlatformFactory.Create(out platform))
                {
                    IList<IVehicleAccess> connection;
                    if(ErrorCode.OK == platform.GetVehicleList(out connection))
                    {
                        Console.WriteLine("Available VMs:");

                        int num = 0;
                        foreach(IVehicleAccess current in connection)
                        {
                            string str = "        ";
                            num++;
                            if(current.Handle.ToString() == aChannelInfo.iVMHandle)
                            {
                                str = str + "<preferred> ";
                                ipAddress = current.Connection.IPAddress;
                                connect = current;
                            }
                            else
                            {
                                str += "          ";
                            }
                            int serverPort = 0;
                            foreach(IVehicleAccessChannelInfo vehicleAccessChannelInfo in current.Channels)
                            {
                                if(vehicleAccessChannelInfo.Name == "DoIP")
                                {
                                    serverPort = vehicleAccessChannelInfo.Port;
                                }
                            }
                            // Only the preferred VM's DoIP port is used for the connection.
                            if(current == connect)
                            {
                                port = serverPort;
                            }
                            string iPAddress = current.Connection.IPAddress;
                            if(iPAddress == null)
                            {
                                iPAddress = "";
                            }
                            str = str + "[" + num + "] " + string.Format("handle={0}", current.Handle) + " ip=" + iPAddress + " serverPort=" + serverPort;
                            Console.WriteLine(str);
                        }
                    }
                }
                if(ipAddress == null)
                {
                    ipAddress = "127.0.0.1";
                }
                if(port == 0)
                {
                    port = 50160;
                }
                vbfLocation = string.Format("TesterADam:{0}:{1}:{2}:{3}", new object[]
                {
                    ipAddress,
                    port,
                    (connect == null) ? "" : connect.Type,
                    aChannelInfo.Channel
                });
                string arg = "0:0:0";
                string lifLocation = string.Format("{0}:{1}", vbfLocation, arg);
                Console.WriteLine("fasttrackInit: Initializing LIF Channel with vbfLocation = " + lifLocation + ".");
                string text = string.Format("Initializing fasttrack with arguments vbfLocation='{0}'", lifLocation);
                object[] data = new object[] { initObject, aChannelInfo, bResetServiceList};
                LocalLogger.Progress(LogLevel.INFO, text, String.Empty, data);
                fasttrackResult = fasttrackNative.fasttrackInit(aChannelInfo.Oem, "DEFAULT", init.ModelSeries,
                                                                aChannelInfo.Channel, lifLocation, String.Empty);
            }
            else
            {
                vbfLocation = aChannelInfo.iVMHandle;
                string vbfDirConfigured;
                Pathfinder.TryGetKronosSetting("VbfDir", aChannelInfo.Oem, out vbfDirConfigured);

                if (string.IsNullOrEmpty(vbfDirConfigured) || vbfDirConfigured != "")
                {
                    string tempMessage;
                    LogLevel messageLogLevel;
                    string[] tokens = vbfLocation.Split(new char[] { '@' });
                    if (tokens.Length == 2) //VBF was present like <VIN>@<Channel>
                    {
                        vbfLocation = string.Format("{0}", tokens[0]);
                        tempMessage = "fasttrackInit: Adapted physical channel to logical channel, as the VBF was already present: " + vbfLocation;
                        messageLogLevel = LogLevel.INFO;
                        Console.WriteLine(tempMessage);
                    }
                    else
                    {
                        tempMessage = "fasttrackInit: No VBF found in the configuration, defaulting to VBFs for configuration\\<VIN>@<Channel>";
                        Console.WriteLine(tempMessage);
                        messageLogLevel = LogLevel.FOLLOWUP;
                    }

                    LocalLogger.Progress(messageLogLevel, tempMessage, String.Empty, initObject, aChannelInfo, bResetServiceList);
                }

                if (!string.IsNullOrEmpty(aChannelInfo.PChannel))
                {
                    int pindex = vbfLocation.ToUpperInvariant().IndexOf(aChannelInfo.PChannel.ToUpperInvariant()  + "\\");
                    if (pindex != -1)
                    {
                        vbfLocation = vbfLocation.Substring(0, pindex) + aChannelInfo.Channel + "\\" + vbfLocation.Substring(pindex + 1 + aChannelInfo.PChannel.Length);
                    }
                }
                fasttrackResult = fasttrackNative.fasttrackInit(aChannelInfo.Oem, "DEFAULT", init.ModelSeries,
                                                                aChannelInfo.Channel, vbfLocation, String.Empty);
            }

            if(fasttrackResult != 0)
            {
                throw new SolvitraServicePanic(SolvitraServicePanicType.ServiceNotInitialised, "Fasttrack native could not be initialized");
            }

            this.ChannelInfo = aChannelInfo;
            string[] list;
            fasttrackNative.fasttrackListLogicalLinks(out list);
            this.LogicalLinks = new List<string>(list);
            LocalLogger.Progress(LogLevel.INFORMATIONAL, "fasttrackInit: logical links listed", String.Empty);
            Console.WriteLine("Fasttrack Finished init.");
        }

        public override void End()
        {
            if(fasttrackNative != null)
            {
                fasttrackNative.fasttrackEnd();
                string logMessage = string.Format("fasttrackEnd: terminate FasttrackNative");
                WELTADOR.Common.Logger.LocalLogger.Progress(LogLevel.INFO, logMessage, String.Empty);
            }
        }
         
        #region IVehicleProxy Members

        /// <summary>
        /// Identify a single ECU. This function is a specialized version of IdentifyEcuList 
        /// used for ECU stimulation mode. </summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is read-only.</param>
        /// <param name="aLogicalVehicle"> The current vehicle data set. Is read-only.</param>
        /// <param name="aEcuToIdentify"> The ECU to identify. Is read-only.</param>
        /// <param name="aEcusToSkip"> Do not send request to these ECUs. Is read-only.</param>
        /// <remarks>
        /// The calling application (Component A) owns the instance of this object and has to
        /// delete it properly (which means before SARgui does terminate). 
        /// 
        /// 
        /// The service returns all responding ECUs but not the addressed ECU that has been send one request before.
        /// </remarks>
        public virtual void IdentifySingleEcu(SolvitraSharedVehicleSettingsDO aCurrentContext,
                                               SolvitraLogicalVehicleDO aLogicalVehicle,
                                               SolvitraEcuDO2 aEcuToIdentify,
                                               IEnumerable<SolvitraEcuDO2> aEcusToSkip)
        {
            List<SolvitraEcuDO2> aIdentifiedEcus = new List<SolvitraEcuDO2>();
            this.IdentifyEcuListInternal(aCurrentContext, aLogicalVehicle, new SolvitraEcuDO2[] { aEcuToIdentify }, aEcusToSkip, AddressingMode.Physical, ref aIdentifiedEcus);
        }


        [MethodImplemented(false)]
        public virtual void ReadOdometer(SolvitraEcuDO2 aRelevantEcu, ref SolvitraOdometerDO aOdometerData)
        {
            throw new NotImplementedException("Method not implemented");
        }


        /// <summary>
        /// Identify vehicle ECUs with enhanced addressing modes.
        /// The calling application (Component A) owns the instance of these objects and has to
        /// delete them properly (which means before SARgui does terminate).
        /// 
        /// 
        /// The service returns all responding ECUs but not the addressed ECUs that have been send one request before.</summary>
        /// <param name="aCurrentSharedVehicleSettings"> The current vehicle context. Is read-only.</param>
        /// <param name="aLogicalVehicle"> The current vehicle data set. Is read-only.</param>
        /// <param name="aEcusToIdentify"> The mask of ECUs to identify, can be empty, but not null. Is read-only.</param>
        /// <param name="aEcusToSkip"> Do not send request to these ECUs. Is read-only.</param>
        /// <param name="aAddrMode"> The addressing mode of the request.</param>
        /// <param name="aIdentifiedEcus"> The identified ECUs.</param>
        public virtual void IdentifyEcuList(SolvitraSharedVehicleSettingsDO aCurrentSharedVehicleSettings,
                                              SolvitraLogicalVehicleDO aLogicalVehicle,
                                              IEnumerable<SolvitraEcuDO2> aEcusToIdentify,
                                              IEnumerable<SolvitraEcuDO2> aEcusToSkip,
                                              Solvitra.Services.Interface.AddressingMode aAddrMode,
                                              List<SolvitraEcuDO2> aIdentifiedEcus)
        {
            this.IdentifyEcuListInternal(aCurrentSharedVehicleSettings, aLogicalVehicle,
                                  aEcusToIdentify, aEcusToSkip, aAddrMode, ref aIdentifiedEcus);
        }

        #region loadSWVersion
        /// <summary>
        /// not used anymore
        /// </summary>
        [MethodImplemented(false)]
        public virtual void ReadSoftwareVersion(SolvitraEcuDO2 aEcuInQuestion, ref SolvitraIntegrationLevelDO aIntegrationLevels)
        {
            throw new System.Exception("not used anymore");
        }

        /// <summary>
        /// not used anymore
        /// </summary>
        [MethodImplemented(false)]
        public virtual void ReadSoftwareVersion(SolvitraLogicalContextDO aCurrentContext,
                                                 ref SolvitraIntegrationLevelDO aIntegrationLevels)
        {
            throw new System.Exception("not used anymore");
        }

        #endregion

        #region ReadVehicleConfiguration / VerifyVehicleConfig
        /// <summary>
        /// Reads the vehicle configuration e.g. the vehicle order.
        /// This D-service is executed on the physical bus (root node).
        /// 
        /// The calling application (Component A) owns the instance of these objects and has to
        /// delete them properly (which means before SARgui does terminate).
        /// 
        /// Prototype : PerformReadCodingJob(aCurrentContext, aCommunicatingEcu, ref aCurrentContext.SharedSettings.VehicleOrder)
        /// </summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is read-only.</param>
        /// <param name="aCommunicatingEcu"> The vehicle order reader ECU. Is read-only.</param>
        /// <param name="aVehicleOrder"> The read vehicle order.</param>
        public void ReadVehicleConfiguration(SolvitraLogicalContextDO aCurrentContext, SolvitraEcuDO2 aCommunicatingEcu, ref SolvitraVehicleOrderDO2 aVehicleOrder)
        {
            Dictionary<string, object> jobParameters = new Dictionary<string, object>();
            
            string ecuAddress = this.BuildLogicalLinkName(aCommunicatingEcu);

            List<Dictionary<string, object>> aJobResults;
            fasttrackNative.fasttrackExecuteJob(ecuAddress, "FS_ECU_LESEN", jobParameters, out aJobResults);
            
            try
            {
                string vin = this.GetResult<string>(aJobResults, "VIN");
                if (vin == null)
                {
                    return;
                }

                string modelSeries = null;
                List<string> sa = new List<string>();
                List<string> special = new List<string>();

                string[] kvPairs = vin.Split(new char[] { ';' });
                foreach (string kvPairString in kvPairs)
                {
                    // Split string into key-value pair
                    string[] kvPair = kvPairString.Split(new char[] { ':' });
                    if (kvPair.Length != 2)
                    {
                        throw new SolvitraServiceException(string.Format("Expected ':' in key-value-pair string; got '{0}'", kvPairString));
                    }

                    // Determine type of key-value-pair and add it to corresponding properties
                    string key = kvPair[0];
                    switch (key)
                    {
                        case "SE":
                            modelSeries = kvPair[1];
                            break;
                        case "SA":
                            sa.Add(kvPair[1]);
                            break;
                        case "special":
                            special.Add(kvPair[1]);
                            break;
                        default:
                            throw new SolvitraServiceException(string.Format("Unknown key '{0}' in key-value-pair string", kvPair[0]));
                    }
                }

                if (string.IsNullOrEmpty(modelSeries))
                {
                    throw new SolvitraServiceException("Vehicle order does not contain model series info which is mandatory");
                }

                SolvitraVehicleOrderDO2 solvitraVehicleOrder = new SolvitraVehicleOrderDO2(modelSeries);
                solvitraVehicleOrder.VOElements["SA"] = special;
                solvitraVehicleOrder.VOElements["SonderAusstattung"] = sa;
                aVehicleOrder = solvitraVehicleOrder;
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Not required by SARgui!
        /// Verifies the vehicle configuration e.g. the vehicle order.
        /// 
        /// The calling application (Component A) owns the instance of these objects and has to
        /// delete them properly (which means before SARgui does terminate).
        /// </summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is read-only.</param>
        /// <param name="aCommunicatingEcu"> The vehicle order verification ECU. Is read-only.</param>
        /// <param name="aNominalVO"> The expected vehicle order. Is read-only.</param>
        [MethodImplemented(false)]
        public virtual void VerifyVehicleConfiguration(SolvitraLogicalContextDO aCurrentContext,
                                                        SolvitraEcuDO2 aCommunicatingEcu,
                                                        string aNominalVO)
        {
            throw new NotImplementedException("Method not implemented");
        }
        #endregion

        #region ReadVin

        /// <summary>
        /// Read the vin from a simulated procedure call(FS_ECU_LESEN).</summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is assigned this value.</param>
        /// <param name="aQualifiedVinReaderEcu"> The ECUs which should read the VIN.</param>
        public void ReadVin(SolvitraLogicalContextDO aCurrentContext, IEnumerable<SolvitraEcuDO2> aQualifiedVinReaderEcu)
        {
            Dictionary<string, object> jobParameters = new Dictionary<string, object>();

            SolvitraEcuDO2 selectedEcu = new List<SolvitraEcuDO2>(aQualifiedVinReaderEcu)[0];
            string ecuAddress = this.BuildLogicalLinkName(selectedEcu);

            List<Dictionary<string, object>> aJobResults;
            fasttrackNative.fasttrackExecuteJob(ecuAddress, "FS_ECU_LESEN", jobParameters, out aJobResults);

            try
            {
                string vin = this.GetResult<string>(aJobResults, "VIN");
                aCurrentContext.SharedSettings.Vin17 = vin;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region ReadSupportedVehicleOrder

        /// <summary>
        /// Read the supported extended vehicle order.</summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is read-only.</param>
        /// <param name="aReadMode"> The read mode for the supported extended vehicle order. Is read-only.</param>
        /// <param name="aSupportedVO"> The supported extended vehicle order.</param>
        public void ReadExtendedVehicleConfiguration(SolvitraLogicalContextDO aCurrentContext,
                                                       ReadExtendedVehicleConfigurationMode aReadMode,
                                                       ref List<String> aSupportedVO)
        {
            aSupportedVO = new List<String>();
        }

        #endregion

        [MethodImplemented(false)]
        public virtual void DeployFlashImage(SolvitraLogicalContextDO aCurrentContext,
                                              SolvitraEcuDO2 aCommunicatingEcu,
                                              SolvitraFlashDescriptionDO2 aFlashDesc,
                                              FlashModeType aFlashMode)
        {
            throw new NotImplementedException("Method not implemented");
        }

        [MethodImplemented(false)]
        public virtual void EraseFlashImage(SolvitraLogicalContextDO aCurrentContext,
                                             SolvitraEcuDO2 aCommunicatingEcu,
                                             SolvitraFlashDescriptionDO2 aFlashDesc,
                                             FlashModeType aFlashMode)
        {
            throw new NotImplementedException("Method not implemented");
        }
        
        [MethodImplemented(false)]
        public virtual void DeployCoding(SolvitraCurrentLogicalContextDO aCurrentContext,
                                          SolvitraFutureLogicalContextDO aFutureContext,
                                          SolvitraEcuDO2 aCommunicatingEcu,
                                          SolvitraCodingDescriptionDO aCodingDescription)
        {
            throw new NotImplementedException("Method not implemented");
        }

        #region Set calls

        /// <summary>
        /// Sets the vehicle configuration e.g. the vehicle order.
        /// This D-service is executed on the physical bus (root node).
        /// 
        /// The calling application (Component A) owns the instance of these objects and has to
        /// delete them properly (which means before SARgui does terminate).
        /// 
        /// Prototype : PerformWriteCodingJob(aCurrentContext, aCommunicatingEcu, aVehicleOrder)
        /// Note : Only used by Component A and the reference service. 
        /// This service function is not used for real implementation services.
        /// </summary>
        /// <param name="aCurrentContext"> The current vehicle context. Is read-only.</param>
        /// <param name="aCommunicatingEcu"> The vehicle order writer ECU. Is read-only.</param>
        /// <param name="aVehicleOrder"> The vehicle order to write. Is read-only.</param>
        [MethodImplemented(false)]
        public void WriteVehicleConfiguration(SolvitraLogicalContextDO aCurrentContext,
                                               SolvitraEcuDO2 aCommunicatingEcu,
                                               SolvitraVehicleOrderDO2 aVehicleOrder)
        {
        }

        /// <summary>
        /// not used anymore
        /// </summary>
        [MethodImplemented(false)]
        public void WriteSoftwareVersion(SolvitraEcuDO2 aEcuInQuestion, SolvitraIntegrationLevelDO aIntegrationLevels)
        {
            throw new System.Exception("not used anymore");
        }

        /// <summary>
        /// not used anymore
        /// </summary>
        [MethodImplemented(false)]
        public void WriteSoftwareVersion(SolvitraLogicalContextDO aCurrentContext,
                                                 SolvitraIntegrationLevelDO aIntegrationLevels)
        {
            throw new System.Exception("not used anymore");
        }

        #endregion

        #region Dtc / User profile

        /// <summary>
        /// Clears the DTCs of all specified ECUs. If no ECUs are specified, all ECUs that 
        /// are addressed physically in aLogicalContext will be read. 
        /// 
        /// The service may delegate the command to a master gateway, if appropriate.
        ///
        /// All calls to ISolvitraServices.SetLogicalContext and ISolvitraServices.ReadSharedData
        /// during execution of this method will create an exception!
        ///
        /// The calling application owns the instances of these objects and will delete
        /// them after execution of this method has finished.
        /// </summary>
        /// <param name="aLogicalContext">
        /// The logical context of the vehicle.
        /// Read-only.
        /// </param>
        /// <param name="aEcusToClear">
        /// All ECUs from within this collection will be include in the
        /// calls to ClearDtc. Can be empty, but not null.
        /// If this collection is empty, all ECUs that are physically addressed
        /// in the <value>aLogicalContext</value> will be addressed. 
        /// Read-only.
        /// </param>
        /// <param name="aStopAtFirstError">
        /// If <value>true</value>, the first reject of a DTC Clear requests indicates
        /// an error that makes continuing the clear procedure useless.
        /// </param>
        /// <param name="aDtcList">
        /// Optionally nominate the DTCs to clear. Only these DTCs will be cleared for
        /// each ECU. If empty all are cleared.
        /// </param>
        /// <param name="aRejectedDtcList">
        /// A list of all DTCs rejected to clear.
        /// </param>
        /// <remarks>
        /// This is the only SOLVITRA call that does not live on remote visualization 
        /// on the taurus device. It will be issued directly from the ubox.
        /// </remarks>
        [MethodImplemented(true)]
        public void ClearDtc(SolvitraContextConfigurationDO aLogicalContext,
                              List<SolvitraEcuDO2> aEcusToClear,
                              bool aStopAtFirstError,
                              List<SolvitraDtcDO> aDtcList,
                              ref List<SolvitraDtcDO> aRejectedDtcList)
        {
            string[] arguments = new string[] { "ALLE", "CURRENT" };

            if (aEcusToClear == null)
            {
                aStopAtFirstError = true;
            }

            List<Dictionary<string, object>> aJobResults = null;
            aJobResults = executeFasttrackDtcJob(arguments, aStopAtFirstError, aEcusToClear);

            if (aJobResults == null)
            {
                LocalLogger.Progress(LogLevel.INFORMATIONAL, string.Format("ReadDtc returned null as aJobResults"), String.Empty);
            }

            mergeResults(aJobResults, aEcusToClear, ref aRejectedDtcList); 
        }
        /// <summary>
        /// Reads DTCs of all specified ECUs. If no ECUs are specified, all ECUs that 
        /// are addressed physically in aLogicalContext will be read. 
        /// 
        /// The service may delegate the command to a master gateway, if appropriate.
        ///
        /// All calls to ISolvitraServices.SetLogicalContext and ISolvitraServices.ReadSharedData
        /// during execution of this method will create an exception!
        ///
        /// The calling application owns the instances of these objects and will delete
        /// them after execution of this method has finished.
        /// </summary>
        /// <param name="aLogicalContext">
        /// The logical context of the vehicle.
        /// Read-only.
        /// </param>
        /// <param name="aEcusToRead">
        /// All ECUs from within this collection will be addressed. Can be empty, but 
        /// not null. If this collection is empty, all ECUs that are physically 
        /// addressed in the <value>aLogicalContext</value> will be addressed. 
        /// Read-only.
        /// </param>
        /// <param name="aStopAtFirstError">
        /// If <value>true</value>, the first reject of a DTC request, indicates an error 
        /// that makes continuing the read procedure useless.
        /// </param>
        /// <param name="aNominatedDtcList">
        /// Optionally nominate the DTCs to read. Only these DTCs will be read.
        /// </param>
        /// <param name="aDtcList">
        /// A list of all known and permanent DTCs.
        /// </param>
        [MethodImplemented(true)]
        public void ReadDtc(SolvitraContextConfigurationDO aLogicalContext,
                             List<SolvitraEcuDO2> aEcusToRead,
                             bool aStopAtFirstError,
                             List<SolvitraDtcDO> aNominatedDtcList,
                             ref List<SolvitraDtcDO> aDtcList)
        {
            string[] arguments = new string[] { "ALLE", "CURRENT" };

            if (aEcusToRead == null)
            {
                aStopAtFirstError = true;
            }

            List<Dictionary<string, object>> aJobResults = null;
            aJobResults = executeFasttrackDtcJob(arguments, aStopAtFirstError, aEcusToRead);

            if (aJobResults == null)
            {
                throw new Exception("aJobResults cannot be null");
            }

            mergeResults(aJobResults, aEcusToRead, ref aDtcList); 
        }

        /// <summary>
        /// Merge Dictionaries with same key
        /// </summary>
        /// <param name="jobResultsList"></param>
        /// <param name="ecusToRead"></param>
        /// <param name="dtcList"></param>
        protected void mergeResults(List<Dictionary<string, object>> jobResultsList,List<SolvitraEcuDO2> ecusToRead,ref List<SolvitraDtcDO> dtcList)
        {
            if (jobResultsList == null)
            {
                return;
            }

            for (int i = 0; i < jobResultsList.Count; i++)
            {
                Dictionary<string, object> jobResults = jobResultsList[i];

                if (jobResults == null)
                    continue;

                List<string> keyList = new List<string>(jobResults.Keys);

                bool erased = false;
                foreach (string key in keyList)
                {
                    List<System.Collections.Generic.Dictionary<string, object>> aDictionaryList = jobResults[key] as List<Dictionary<string, object>>;

                    if (aDictionaryList == null)
                        continue;

                        foreach (Dictionary<string, object> current in aDictionaryList)
                        {
                            foreach (KeyValuePair<string, object> kvp in jobResults)
                            {
                                if (kvp.Key == key)
                                    continue;

                                if (current.ContainsKey(kvp.Key))
                                    continue;

                                current[kvp.Key] = kvp.Value;
                            }

                        }

                        erased = true;

                    jobResultsList.AddRange(aDictionaryList);
                    jobResults.Remove(key);
                }

                if (erased)
                {
                    jobResultsList.RemoveAt(i);
                    i--;
                }
            }

            if (dtcList == null)
            {
                dtcList = new List<SolvitraDtcDO>();
            }

            foreach (Dictionary<string, object> jobResult in jobResultsList)
            {
                SolvitraDtcDO dtc = new SolvitraDtcDO();

                foreach (string key in jobResult.Keys)
                {
                    try
                    {
                        object temp = jobResult[key];
                        string value = temp !=null ? temp.ToString() : "";

                        dtc[key] = new SolvitraStringDO(value);
                    }
                    catch(Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }

                }

                //Remove wrong Dtc Diag_Adresse=null, SG_DEFAULT
                // Getting the ECU_ID
                SolvitraStringDO ecuID = dtc["ECU_ID"];

                if (ecuID == null || string.IsNullOrEmpty(ecuID.DefaultString))
                {
                    continue;
                }

                // Checking for the relevant DTC.
                ecuID = dtc["DTC_ID"];
                if (ecuID != null && ecuID.DefaultString.Contains("SG_DEFAULT"))
                {
                    continue;
                }

                dtcList.Add(dtc);
            }

            //debug
            System.Text.StringBuilder sb = new System.Text.StringBuilder(2048);
            sb.AppendFormat("aDtcList count after merge: {0}", dtcList.Count);

            foreach (SolvitraDtcDO rejectedDTC in dtcList)
            {
                sb.AppendFormat("\n");
                sb.AppendFormat("[dtc {0}]", rejectedDTC.DtcNumber);
                foreach (var entry in rejectedDTC.Properties.Data)
                {
                    sb.AppendFormat("[dtc {0} prop {1}={2}]", rejectedDTC.DtcNumber, entry.key, entry.value);
                }
            }

            string message = sb.ToString();

            if (!String.IsNullOrEmpty(message))
            {
                Console.WriteLine("Message: " + message);
                LocalLogger.Progress(LogLevel.INFO, message, String.Empty);
            }
            //debug


        }

        #region ISolvitraUserProfile Members

        /// <summary>
        /// Transfers the user profile data from the vehicle.
        /// It is a function of the ISolvitraUserProfile interface.
        /// 
        /// The calling application owns the instances of these objects and will delete
        /// them after execution of this method has finished.
        /// </summary>
        /// <param name="aLogicalContext">
        /// The logical context of the vehicle.
        /// Read-only.
        /// </param>
        /// <param name="aUserProfile">
        /// The retrieved user profile.
        /// If the vehicle does not contain user profile, this is null.
        /// </param>
		[MethodImplemented(false)] 
        public void ReadUserProfile(SolvitraLogicalContextDO aLogicalContext, ref SolvitraUserProfileDO2 aUserProfile)
        {
            throw new System.Exception("not used anymore");
        }


        /// <summary>
        /// Transfers the user profile data to the service. It is dependent on
        /// the underlying implementation if the transfer is canceled or rejected,
        /// for example because no user profile is supported by this vehicle.
        /// In this case, this method will return null.
        /// 
        /// It is a function of the ISolvitraUserProfile interface.
        /// 
        /// The calling application owns the instances of these objects and will delete
        /// them after execution of this method has finished.
        /// </summary>
        /// <param name="aLogicalContext">
        /// The logical context of the vehicle.
        /// Read-only.
        /// </param>
        /// <param name="aUserProfile">
        /// The user profile to apply to the vehicle.
        /// Read-only.
        /// </param>
        /// <returns>
        /// The user profile returned from the vehicle.
        /// In particular, this may, and should, contain information about the write procedure.
        /// </returns>
		[MethodImplemented(false)] 
        public SolvitraUserProfileDO2 WriteUserProfile(SolvitraLogicalContextDO aLogicalContext, SolvitraUserProfileDO2 aUserProfile)
        {
            return null;
        }
        #endregion

        #endregion

        #region ECU function

        /// <summary>
        /// Performs an ECU function.
        /// </summary>
        /// <param name="aRelevantEcu">
        /// The ECU that will execute the function.
        /// The calling application has to keep the information available during 
        /// the execution of the function.
        /// Use the WELTADOR.Common.Sanitizer's ZeroOutFast function to securely 
        /// erase the information if needed.
        /// </param>
        /// <param name="aFunctionName">
        /// The name of the function which will be executed.
        /// </param>
        /// <param name="aInParameters">
        /// Additional input parameters used for the ECU function.
        /// The collection may be empty, but not null
        /// The calling application has to keep the information available during 
        /// the execution of the function. 
        /// Use the WELTADOR.Common.Sanitizer's ZeroOutFast function to securely 
        /// erase the information if needed.
        /// </param>
        /// <param name="aResourceID">
        /// If the ECU function returns information that cannot be returned using 
        /// the aOutParameters parameter, the ECU function may store the information 
        /// in a temporary file. This parameter contains a reference to this temporary 
        /// file instead.
        /// </param>
        /// <param name="aOutParameters">
        /// The output values of the ECU function. 
        /// </param>
        /// <remarks>
        /// Note: Functions without ECU defined will be called for all ECUs.
        /// </remarks>
        public void PerformEcuFunction(SolvitraEcuDO2 aRelevantEcu,
                                         string aFunctionName,
                                         SolvitraEcuFunctionParameters aInParameters,
                                         string aResourceID,
                                         ref Hashtable aOutParameters)
        {
            SolvitraServiceArgCheck.IsNotNull("aFunctionName", aFunctionName);

            string aEcuAddress = String.Empty;
            if (String.IsNullOrEmpty(aResourceID))
            {
                aEcuAddress = this.BuildLogicalLinkName(aRelevantEcu);
            }
            else if (aResourceID.Contains("channel"))
            {
                SolvitraEcuFunctionParameter channelParameter = aInParameters.Find(p => {return p.Name == "Channel";});
                aEcuAddress = channelParameter.Value as string;
                aInParameters.Remove(channelParameter);
            }

            Dictionary<string, object> inParameters = new Dictionary<string, object>();
            foreach (SolvitraEcuFunctionParameter inOutParameter in aInParameters)
            {
                if (String.IsNullOrEmpty(inOutParameter.Name))
                    continue;

                inParameters[inOutParameter.Name] = inOutParameter.Value;
            }


            List<Dictionary<string, object>> aJobResults;
            fasttrackNative.fasttrackExecuteJob(aEcuAddress, aFunctionName, inParameters, out aJobResults);



            Hashtable hashtable = new Hashtable();
            int num = 0;
            var sb = new System.Text.StringBuilder();
            string seperator = String.Empty;

            foreach (Dictionary<string, object> dictionary in aJobResults)
            {
                sb.Append(seperator);
                sb.AppendFormat("results[{0}]=", num);
                seperator = ", ";
                string innerSeperator = String.Empty;
                sb.Append(string.Empty);

                Dictionary<string, SolvitraEcuFunctionParameter> item = new Dictionary<string, SolvitraEcuFunctionParameter>();
                foreach (KeyValuePair<string, object> keyValuePair in dictionary)
                {
                    FasttrackDataModel.AsamParameterDO asamParameter = keyValuePair.Value as FasttrackDataModel.AsamParameterDO;
                    if (asamParameter == null)
                    {
                        LocalLogger.Log(LogLevel.FOLLOWUP, "FasttrackProxyDirect::PerformEcuFunction: invalid parameter type in aJobResults", String.Empty,
                            aRelevantEcu, aFunctionName, aInParameters, aResourceID, aOutParameters);

                        continue;
                    }

                    SolvitraEcuFunctionParameter ecuFunctionParameter = ConvertToSolvitraEcuFunctionParameter(asamParameter);

                    item[keyValuePair.Key] = ecuFunctionParameter;

                    sb.Append(innerSeperator);
                    sb.AppendFormat("ecuFnctnOutPrm[{0}]={1}", keyValuePair.Key, ecuFunctionParameter.GetLogString());
                    innerSeperator = ", ";
                }
                sb.Append(string.Empty);
                hashtable[num++] = item;

            }
            aOutParameters = hashtable;

            string debug = sb.ToString();

            LocalLogger.Leave(debug, string.Empty, aRelevantEcu, aFunctionName, aInParameters, aResourceID, aOutParameters);
        }

        #endregion

        #region Additional info

        /// <summary>
        /// Retrieves an additional information for the hybrid vehicles.
        ///
        /// All calls to ISolvitraServices.SetLogicalContext and ISolvitraServices.ReadSharedData
        /// during execution of this method will create an exception!
        /// Deep copy the context to get access to this information.
        ///
        /// This method is called for each SWUP action that could be done automatically.
        /// The action parameter is passed by reference and extended by the method. XHV requires
        /// aSWUP_ActivationCode to be extended. Other implementations may do some things 
        /// differently. The method was prepared to handle an empty variable. It is called by reference 
        /// to allow the components for replacing the variable to keep the variable valid for XHV.
        /// </summary>
        /// <param name="aCurrentContext">
        /// The current vehicle status. read-only.
        /// </param>
        /// <param name="aFutureContext">
        /// The desired vehicle status. read-only.
        /// </param>
        /// <param name="aTherapyPlanAction">
        /// The action based on which the additional information are retrieved.
        /// </param>
        /// <param name="aTherapyPlan">
        /// Unprocessed plan, whose action is the scope of the informatin retrieval.
        /// </param>
		[MethodImplemented(true)] 
        public void GetAdditionalInfo(ref SolvitraTherapyPlanActionDO2 aTherapyPlanAction,
                                       SolvitraCurrentLogicalContextDO aCurrentContext,
                                       SolvitraFutureLogicalContextDO aFutureContext,
                                       SolvitraTherapyPlanDO2 aTherapyPlan)
        {
        }
        #endregion

        #region Fast Track

        [MethodImplemented(true)] 
        public void EvaluateSWUAvailability(SolvitraLogicalContextDO aCurrentContext,
                                                     List<SolvitraTherapyPlanActionDO2> aActionList)
        {
        }

        [MethodImplemented(false)]
        public void ExecutePlanAsync(LoggableComplexType<SolvitraTherapyPlanDO2> aTherapyPlan,
                                              LoggableComplexType<SolvitraActionPlanDO2> aActionPlan,
                                              LoggableComplexType<SolvitraCurrentContextDO2> aCurrentContext,
                                              LoggableComplexType<SolvitraFutureContextDO2> aFutureContext,
                                              ref bool? aResult,
                                              AsyncPlanHaltedCallback aHaltedCB)
        {
            throw new System.Exception("not used anymore");
        }

        [MethodImplemented(false)]
        public void AbortExecution()
        {
            throw new System.Exception("not used anymore");
        }

        [MethodImplemented(true)]
        public void MustExecAsync(LoggableComplexType<SolvitraTherapyPlanActionDO2> aPlanAction, ref bool? aAsync)
        {
            if (false == aAsync.HasValue)
            {
                aAsync = false;
            }

            return;
        }

        [MethodImplemented(false)]
        public bool PauseExecution()
        {
            throw new System.Exception("not used anymore");
        }

        [MethodImplemented(false)]
        public bool ResumeExecution()
        {
            throw new System.Exception("not used anymore");
        }
        #endregion

        [MethodImplemented(true)]
        public override void CanExecuteAction(string aActionName, ref bool? aCanExecute)
        {
            if (false == aCanExecute.HasValue)
            {
                aCanExecute = false;
            }

            return;
        }

        [MethodImplemented(false)]
        public void StoreActivationCode(SolvitraLogicalContextDO aCurrentContext,
                                         SolvitraEcuDO2 aCommunicatingEcu,
                                         SolvitraActivationCodeStateDO2 aActivationCode)
        {
        }

        [MethodImplemented(false)]
        public void EnableActivationCode(SolvitraLogicalContextDO aCurrentContext,
                                          SolvitraEcuDO2 aCommunicatingEcu,
                                          SolvitraActivationCodeStateDO2 aActivationCode)
        {
        }

        [MethodImplemented(false)]
        public void StoreAndEnableActivationCode(SolvitraLogicalContextDO aCurrentContext,
                                                  SolvitraEcuDO2 aCommunicatingEcu,
                                                  SolvitraActivationCodeStateDO2 aActivationCode)
        {
        }

        [MethodImplemented(false)]
        public void DisableActivationCode(SolvitraLogicalContextDO aCurrentContext,
                                           SolvitraEcuDO2 aCommunicatingEcu,
                                           SolvitraActivationCodeStateDO2 aActivationCode)
        {
        }

        [MethodImplemented(false)]
        public void ExportVehicleTherapyData(LoggableComplexType<IEnumerable<string>> aVins,
                                              string aTargetPath,
                                              ExportVehicleTherapyDataModeType aExportMode)
        {
        }

        [MethodImplemented(false)]
        public void SetConfigurationPath(string aConfigurationPath)
        {
        }

        [MethodImplemented(true)]
        public void CompleteEcuInfo(SolvitraLogicalContextDO aCurrentContext, SolvitraEcuDO2 aEcu)
        {
        }

        [MethodImplemented(true)]
        public override void ReevaluateContext(SolvitraLogicalContextDO aCurrentContext,
                                               IEnumerable<SolvitraEcuDO2> aEcus,
                                               ReevaluateContextActions aReevaluateMethod)
        {
        }

        public override bool TryGetProgress(ref List<SolvitraProgressElementDO> aProgress, ref string aMessage)
        {
            throw new System.Exception("not used anymore");
        }

        /// <summary>
        /// Get Expected ECU List
        /// </summary>
        /// <param name="currentContext"></param>
        /// <param name="aLogicalVehicle"></param>
        /// <param name="expecuEcus"></param>
        //This function is used for reading the expectedECU list for DTC read and clear dtc functionalities.
        [MethodImplemented(false)]
        public void GetExpectedEcus(SolvitraCurrentLogicalContextDO currentContext,
                                     Dictionary<string, IEnumerable<SolvitraEcuDO2>> aLogicalVehicle,
                                     ref List<SolvitraEcuDO2> expecuEcus)
        {
            // Ensure to return a non-null list.
            if (expecuEcus == null)
            {
                expecuEcus = new List<SolvitraEcuDO2>();
            }

            expecuEcus.Add(new SolvitraEcuDO2("Anaconda"));

            expecuEcus.Add(new SolvitraEcuDO2("ZGM/FEM"));
            expecuEcus.Add(new SolvitraEcuDO2("CAS"));

            SolvitraVehicleOrderDO2 vehicleOrder;

            // Add an additional ECU if the vehicle is a F30.
            if (currentContext.LogicalVehicle != null && null != (vehicleOrder = currentContext.SharedSettings.VehicleOrder.Data))
            {
                var allModelSeries = vehicleOrder.VOElements["BaureihenVerbund"];
                {
                    if (allModelSeries.Contains("F30"))
                    {
                        expecuEcus.Add(new SolvitraEcuDO2(""));
                    }
                }
            }
        }
        #endregion


        #region DPT methods
        /// <summary>
        /// This methode is called after the therapy is planned and shown in the SARgui on paretsite
        /// you get the appropriate collection, for example uncheking one ECU don't remove it, there are
        /// conditions you have to evaluate
        /// </summary>
        /// <param name="aCurrentContext">Logical context reflects current vehicle status.</param>
        /// <param name="aFutureContext">Logical context reflects future vehicle status.</param>
        /// <param name="aCurrentPlan"> The plan created by Solvitra methods. It will be delivered to the UpdatePlanAsync method later.</param>
        /// <param name="aNewPlan">The plan that will put in UpdatePlanAsync</param>
        [MethodImplemented(true)] 
        public void CalculatePlan(SolvitraCurrentLogicalContextDO aCurrentContext,
                                           SolvitraFutureLogicalContextDO aFutureContext,
                                           SolvitraTherapyPlanDO2 aCurrentPlan,
                                           ref SolvitraTherapyPlanDO2 aNewPlan)
        {
            if (aNewPlan == null)
            {
                aNewPlan = new SolvitraTherapyPlanDO2();
            }
            return;
        }

        [MethodImplemented(true)] 
        public void RegardSolvitraChanges(SolvitraCurrentLogicalContextDO aCurrentContext,
                                               SolvitraFutureLogicalContextDO aFutureContext,
                                               SolvitraTherapyPlanDO2 aNewPlan)
        {
            return;
        }

        #endregion


        /// <summary>
        /// Too bad the implementation of this method is not specified for SOLVITRA.
        /// In fact, some services use extended nomenclature of the GoalLevel Parameter.
        /// Actually, both the UpdateOnboardDiag-Job as well as the UpdateSoftwareID-Job both
        /// support "NewestResult" vs "LatestResult". The good old UpdateSoftware-JOB though
        /// seems to support only "LatestResult" as goal level so far.
        /// </summary>
        /// <param name="aNominatedGoalLevel">
        /// A goal level pattern accepted by the goal level selected by SOLVITRA by default.
        /// </param>
        /// <param name="anActualGoalLevel">
        /// Although the parameter documentation does not specify this proper, it should be 
        /// irrelevant in this context. If the Provider template is applied, it may be relevant.
        /// </param>
        /// <param name="allPreferedGoalLevels">
        /// A list of all goal levels acceptable in the current context.
        /// </param>
        [MethodImplemented(true)] 
        public void DeterminePossibleGoalLevels(string aNominatedGoalLevel, string anActualGoalLevel, ref List<string> allPreferedGoalLevels)
        {
            allPreferedGoalLevels = new List<string>();
            allPreferedGoalLevels.Add(aNominatedGoalLevel);
            return;
        }

        /// <summary>
        /// Evaluate the 'Nominated GoalLevel' field of the ActionPlan column.
        /// Choose the oemActionType for the action of aTherapyPlanAction.
        /// Check, if this all going wrong tests,...
        /// Choose the action type of the action depending on the oem...
        /// UPDATE 6.2.0 ==> refine and powerdown call removed here.
        /// </summary>
        /// <param name="aNominatedGoalLevel">
        /// One of the goal levels determined by DeterminePossibleGoalLevels
        /// </param>
        /// <param name="aCurrentGoalLevel">
        /// The current goal level
        /// </param>
        /// <param name="aFinalizedGoalLevel">
        /// The goal level to which the flash action will be issued
        /// </param>
        [MethodImplemented(true)] 
        public void DetermineGoalLevel(string aNominatedGoalLevel,
                                               string aCurrentGoalLevel,
                                               ref string aFinalizedGoalLevel)
        {
            aFinalizedGoalLevel = aNominatedGoalLevel;
        }

        /// <summary>
        /// Re-initializes the service implementation.
        /// </summary>
        [MethodImplemented(true)]
        public void ReInit()
        {
        }

        /// <summary>
        /// Read the model series from the vehicle based on VIN. 
        /// </summary>
        /// <param name="vin">the VIN of the vehicle</param>
        /// <param name="aToolingInfo">the model series of the vehicle and the actual topology.</param>
        [MethodImplemented(false)] 
        public void FindModelSeriesGroupByVin(string vin, ref ModelSeriesGroupDO aToolingInfo)
        {
            return;
        }

        /// <summary>
        /// Is the given ECU relevant for Spares Logistics.
        /// </summary>
        /// <param name="anAction">
        /// The action to request ECU information for.
        /// </param>
        /// <param name="isLogisticsRelevant">
        /// Is the ECU relevant for logistics
        /// </param>
        [MethodImplemented(true)] 
        public void IsLogisticsRelevant(SolvitraTherapyPlanActionDO2 anAction,
                                                 ref bool? isLogisticsRelevant)
        {
            if (false == isLogisticsRelevant.HasValue)
            {
                isLogisticsRelevant = false;
            }

            return;
        }

        [MethodImplemented(true)] 
        public void GetPreviousOemVersion(SolvitraCurrentLogicalContextDO aCurrentContext, ref OemVersionQueryResultDO aOemVersion)
        {
            return;
        }

        /// <summary>
        /// Does the service support partial execution.
        /// </summary>
        /// <param name="aPartialPlans">
        /// true, then the service supports partial execution.
        /// </param>
        [MethodImplemented(true)] 
        public void GetSupportsPartialPlans(ref bool? aPartialPlans)
        {
            if (false == aPartialPlans.HasValue)
            {
                aPartialPlans = true;
            }
        }

        /// <summary>
        /// Evaluates the interactions between the vehicle's target ECUs/SWEs.
        /// This method is used to get the latest information about the vehicles.
        ///
        /// All calls to ISolvitraServices.SetLogicalContext and ISolvitraServices.ReadSharedData
        /// during execution of this method will create an exception!
        ///
        /// <param name="aCurrentContext">
        /// The current vehicle status.
        /// </param>
        /// <param name="aFutureContext">
        /// The desired vehicle status.
        /// </param>
        /// </summary>
		[MethodImplemented(true)] 
        public void UpdateContext(SolvitraCurrentLogicalContextDO aCurrentContext,
                                           SolvitraFutureLogicalContextDO aFutureContext,
                                           List<SolvitraEcuDO2> aEcus,
                                           UpdateContextActions anUpdateMethod)
        {
        }

        #region activity listener
        /// <summary>
        /// Allows to register a listener for activity tracking of vehicle access
        /// </summary>
        /// <param name="aActivityListener">Activity listener</param>
        /// <returns>ErrorCode.OK if registration is successful, error code otherwise</returns>
        public override ErrorCode RegisterActivityListener(WELTADOR.Taurus.ActivityNotifierInterface.IActivityListener aActivityListener)
        {
            return ((WELTADOR.Taurus.ActivityNotifierInterface.IActivityNotifier)this.fasttrackNative).RegisterActivityListener(aActivityListener);
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Private method to load an implementation
        /// </summary>
        /// <param name="aImplementationDll">dll name of the implementation</param>
        /// <returns>true if implementation is loaded, false otherwise</returns>
        private bool LoadImplementation(string aImplementationDll)
        {
            LocalLogger.Progress(LogLevel.INFORMATIONAL, "loading service implementation dll...", String.Empty, aImplementationDll);
            bool result;
            try
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(aImplementationDll);

                // load the impl
                object impl = base.LoadImplementation<object>(assemblyName, "Solvitra.Services.Implementation.IFasttrackNative");
                this.fasttrackNativeHelper = new FasttrackImplPassthroughHelper(impl);

                this.fasttrackNative = fasttrackNativeHelper.ServiceInstance;

                LocalLogger.Progress(LogLevel.INFO, "loading service implementation dll SUCCESSFULLY", String.Empty, aImplementationDll);

                result = true;
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, "FasttrackProxyDirect::loadImplementation:", aImplementationDll);
                string caughtMessage = "loading service implementation failed! Exception:\n";
                LocalLogger.Progress(LogLevel.WARNING, caughtMessage, String.Empty, aImplementationDll);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Private method for getting the parameters from an asam parameter object
        /// </summary>
        /// <param name="asamParameter">asam parameter object</param>
        /// <returns>ecu function parameter object</returns>
        private SolvitraEcuFunctionParameter ConvertToSolvitraEcuFunctionParameter(FasttrackDataModel.AsamParameterDO asamParameter)
        {
            if (asamParameter == null)
                throw new ArgumentNullException("asamParameter");

            SolvitraEcuFunctionParameter result = null;
            if (asamParameter.Count == 0)
            {
                result = new SolvitraEcuFunctionParameter(asamParameter.Value, asamParameter.Name, asamParameter.AsamDataType, asamParameter.Encoding);
            }
            else
            {
                List<SolvitraEcuFunctionParameter> children = new List<SolvitraEcuFunctionParameter>();
                foreach (FasttrackDataModel.AsamParameterDO child in asamParameter)
                {
                    children.Add(ConvertToSolvitraEcuFunctionParameter(child));
                }
                result = new SolvitraEcuFunctionParameter(asamParameter.Name, asamParameter.AsamDataType, children);
            }

            return result;
        }

        #region Helper functions

        /// <summary>
        /// Finds a value inside Fasttrack's notorious Dictionary Lists
        /// </summary>
        /// <typeparam name="T">The type of the return object</typeparam>
        /// <param name="aIn">Fasttrack's notorious Dictionary Lists</param>
        /// <param name="aParamName">Parameter name that shall be searched for</param>
        /// <returns>Value within the Fasttrack conform structure</returns>
        private T GetResult<T>(List<Dictionary<string, object>> aIn, string aParamName)
        {
            SolvitraServiceArgCheck.IsNotNull("aIn", aIn);

            var findAll = aIn.FindAll(delegate (Dictionary<string, object> row)
            {
                return row.ContainsKey(aParamName);
            });

            if (findAll.Count == 0)
            {
                string msg = "Parameter " + aParamName + " not found.";
                InvalidOperationException exc = new System.InvalidOperationException(msg);
                LocalLogger.Exception(exc, "FasttrackProxy::GetResult<T>:", aIn, aParamName);
                throw exc;
            }
            else if (findAll.Count > 1)
            {
                LocalLogger.Log(LogLevel.FOLLOWUP, "Multiple instances of " + aParamName + " have been found. Choosing the first one.", String.Empty, aIn, aParamName);
            }

            Dictionary<string, object> entry = findAll[0];

            T result = default(T);

            object anasamOut = null;

            if (!entry.TryGetValue(aParamName, out anasamOut))
            {
                string msg = "Parameter " + aParamName + " not found.";
                InvalidOperationException exc = new System.InvalidOperationException(msg);
                LocalLogger.Exception(exc, "FasttrackProxy::GetResult<T>:", aIn, aParamName);
                throw exc;
            }

            FasttrackDataModel.AsamParameterDO asamParameter = anasamOut as FasttrackDataModel.AsamParameterDO;
            if (asamParameter == null)
            {
                string msg = "Parameter " + aParamName + " has an unexpected type: " + anasamOut.GetType().ToString();
                InvalidOperationException exc = new System.InvalidOperationException(msg);
                LocalLogger.Exception(exc, "FasttrackProxy::GetResult<T>:", aIn, aParamName);
                throw exc;
            }
            else if (asamParameter.Value != null)
            {
                try
                {
                    result = (T)asamParameter.Value;
                }
                catch (Exception e)
                {
                    LocalLogger.Catch(e, "FasttrackProxyDirect::GetResult<T>:", aIn, aParamName);
                    string msg = "Parameter '" + aParamName + "' has the wrong type (" + asamParameter.AsamDataType + "), expected " + typeof(T).ToString() + ".";
                    InvalidOperationException exc = new System.InvalidOperationException(msg);
                    LocalLogger.Exception(exc, "FasttrackProxy::GetResult<T>:", aIn, aParamName);
                    throw exc;
                }
            }
            else
            {
                string msg = "Parameter " + aParamName + " is null.";
                InvalidOperationException exc = new System.InvalidOperationException(msg);
                LocalLogger.Exception(exc, "FasttrackProxy::GetResult<T>:", aIn, aParamName);
                throw exc;
            }

            return result;

        }

        /// <summary>
        /// builds Link for ECU
        /// </summary>
        /// <param name="aCommunicatingEcu">the ECU to build the logical link name for</param>
        /// <returns>link as string</returns>
        protected virtual string BuildLogicalLinkName(LoggableComplexType<SolvitraEcuDO2> aCommunicatingEcu)
        {
            SolvitraServiceArgCheck.IsNotNull("aCommunicatingEcu", aCommunicatingEcu);

            SolvitraEcuDO2 addnInfo = aCommunicatingEcu.Value;
            SolvitraServiceArgCheck.IsNotNull("aCommunicatingEcu.EcuAddress", addnInfo.EcuAddress);

            string name = string.Empty;
            try
            {
                string daNr = addnInfo.EcuAddress;

                int i = 0;
                if (Int32.TryParse(daNr, out i))
                {
                    daNr = i.ToString("x2");
                }

                name = String.Format("{0}@{1}", daNr, ChannelInfo.Channel);

                if (LogicalLinks.Count > 0)
                {
                    List<string> list = LogicalLinks.FindAll(new Predicate<string>(delegate (string link)
                    {
                        return link.EndsWith(name);
                    }));

                    if (list.Count == 1)  //found maximal one link with matching ECU_AD and base variant
                    {
                        return list[0];
                    }

                    LocalLogger.Progress(LogLevel.INFORMATIONAL, "no logical link found for given ECU, use format", String.Empty, aCommunicatingEcu);
                }

                if (!String.IsNullOrEmpty(addnInfo.BaseVariant))
                {
                    name = addnInfo.BaseVariant + name;
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Catch(ex, "FasttrackProxyDirect::buildLogicalLinkName:", aCommunicatingEcu);
                LocalLogger.Log(LogLevel.WARNING, "ERROR calculating logical link name", String.Empty, aCommunicatingEcu);
            }


            if (LogicalLinks.Count > 0 && false == LogicalLinks.Contains(name))
            {
                SolvitraServiceArgumentValueException exception = new SolvitraServiceArgumentValueException("name of logical link", name, "logical link not exist in the list");
                LocalLogger.Exception(exception, "FasttrackProxyDirect::buildLogicalLinkName:", aCommunicatingEcu);
                throw exception;
            }

            return name;
        }

        /// <summary>
        /// Executes the fasttrackNative DTC Job and gets  the results.
        /// </summary>
        /// <param name="anArguments">the command to be executed</param>
        /// <param name="aStopAtFisrtError">flag for stop at first error</param>
        /// <param name="allEcus">the ECUs to address</param>
        /// <returns>dictionary list</returns>
        private List<Dictionary<string, object>> executeFasttrackDtcJob(string[] anArguments, bool aStopAtFisrtError, List<SolvitraEcuDO2> allEcus)
        {

            //Converting the allEcus list from List<SOLVITRAEcuDO2> to List<EcuDO>.
            FasttrackDataModel.EcuDO[] ftmECUs = null;
            if (allEcus != null && allEcus.Count > 0)
            {
                var allECUList = new List<FasttrackDataModel.EcuDO>();
                foreach (SolvitraEcuDO2 ecu in allEcus)
                {
                    uint ecuID;
                    if (UInt32.TryParse(ecu.EcuAddress, out ecuID))
                        allECUList.Add(new FasttrackDataModel.EcuDO(ecuID, ecu.BaseVariant, anArguments));
                }
                ftmECUs = allECUList.ToArray();
            }
            else
            {
                ftmECUs = new WELTADOR.Fasttrack.Interface.EcuDO[] { };
            }

            int exitResult = fasttrackNative.fasttrackGetEcuProperties(aStopAtFisrtError, ftmECUs,out ftmECUs);

            if (exitResult != 0)
            {
                throw new SolvitraServiceResultException(exitResult);
            }

            List<Dictionary<string, object>> knownResults = new List<Dictionary<string, object>>();
            foreach (FasttrackDataModel.EcuDO ecu in ftmECUs)
            {
                Dictionary<string, object> tempList = new Dictionary<string, object>();
                foreach (string ecuProperty in ecu.Properties.Keys)
                {
                    if (String.IsNullOrEmpty(ecuProperty))
                        continue;

                    object aValue = ecu.Properties[ecuProperty];
                    if (aValue == null)
                        continue;

                    tempList.Add(ecuProperty, ecu.Properties[ecuProperty]);
                }
                {
                    tempList["DIAG_ADRESSE"] = ecu.DiagnosticAddress.ToString();
                }

                knownResults.Add(tempList);
            }          
                
            return knownResults;
        }

        /// <summary>
        /// Identifies the requested ECUs from the Fasttrack ECU properties and sets their states.
        /// </summary>
        /// <param name="aCurrentSharedVehicleSettings">The current vehicle context</param>
        /// <param name="aLogicalVehicle">The current vehicle data set</param>
        /// <param name="aEcusToIdentify">The ECUs to identify</param>
        /// <param name="aEcusToSkip">Do not send request to these ECUs</param>
        /// <param name="aAddrMode">The addressing mode of the request</param>
        /// <param name="aIdentifiedEcus">Receives the responding ECUs that were not requested</param>
        internal void IdentifyEcuListInternal(Solvitra.DataModel.SolvitraSharedVehicleSettingsDO aCurrentSharedVehicleSettings, 
            Solvitra.DataModel.SolvitraLogicalVehicleDO aLogicalVehicle,
                                      System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> aEcusToIdentify,
                                      System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> aEcusToSkip,
                                      Solvitra.Services.Interface.AddressingMode aAddrMode,
                                      ref System.Collections.Generic.List<Solvitra.DataModel.SolvitraEcuDO2> aIdentifiedEcus)
        {
            LocalLogger.Enter("FasttrackProxyDirect::IdentifyEcuList");

            List<SolvitraEcuDO2> reqEcus = new List<SolvitraEcuDO2>(aEcusToIdentify);
            var allEcus = new List<SolvitraEcuDO2>();
            if (aEcusToSkip != null)
            {
                allEcus.AddRange(aEcusToSkip);
            }

            string[] args = new string[] { };
            List<Dictionary<string, object>> aJobResults = null;
            aJobResults = executeFasttrackDtcJob(args, aAddrMode == AddressingMode.Functional, reqEcus);

            List<string> respondingEcus = new List<string>();
            if (aJobResults != null)
            {
                foreach (Dictionary<string, object> restable in aJobResults)
                {
                    if (restable == null)
                        continue;

                    if (restable.Count == 0)
                        continue;

                    try
                    {
                        string address = restable["DIAG_ADRESSE"] as string;
                        SolvitraEcuDO2 tempEcu = reqEcus.Find(delegate (SolvitraEcuDO2 ecu)
                        {
                            return ecu.EcuAddress == address;
                        });

                        if (tempEcu == null)
                        {
                            tempEcu = new SolvitraEcuDO2(address);
                            if (aIdentifiedEcus == null)
                            {
                                aIdentifiedEcus = new List<SolvitraEcuDO2>();
                            }
                            aIdentifiedEcus.Add(tempEcu);
                        }

                        restable.Remove("DIAG_ADRESSE");
                        LocalLogger.Progress(LogLevel.INFORMATIONAL, "Identified an ECU with address: " + address, String.Empty);

                        if (restable.Count > 0)
                        {
                            tempEcu.SetState("PRESENT");
                            tempEcu.SetState("IDENTIFIED");
                            respondingEcus.Add(address);
                        }
                        else
                        {
                            tempEcu.SetState("SILENT");
                            tempEcu.SetState("ERRONEOUS");
                        }

                        foreach (string resultsKey in restable.Keys)
                        {
                            tempEcu[resultsKey] = restable[resultsKey].ToString();
                        }

                        LocalLogger.Progress(LogLevel.INFORMATIONAL, "IdentifyEcuList: ECU result evaluated", String.Empty, reqEcus, aEcusToSkip, aIdentifiedEcus);
                    }
                    catch (Exception ex)
                    {
                        LocalLogger.Catch(ex, "FasttrackProxyDirect::IdentifyEcuList:", reqEcus, aEcusToSkip, aIdentifiedEcus);
                        LocalLogger.Progress(LogLevel.FOLLOWUP, "IdentifyEcuList: ECU result could not be evaluated", String.Empty, reqEcus, aEcusToSkip, aIdentifiedEcus);
                    }
                }
            }

            // requested ECUs without a response
            foreach (SolvitraEcuDO2 ecu in reqEcus)
            {
                if (respondingEcus.Contains(ecu.EcuAddress))
                {
                    continue;
                }
                ecu.SetState("SILENT");
            }
        }

        #endregion

        #endregion

        private SolvitraServiceChannelInfo ChannelInfo
        {
            get
            {
                return channelInfo;
            }
            set
            {
                channelInfo = value;
            }
        }

        private List<string> LogicalLinks
        {
            get
            {
                return logicalLinks;
            }
            set
            {
                logicalLinks = value;
            }
        }

        public IExecution ExecutionSystem
        {
            [MethodRequiresInitialisedService(false)]
            get
            {
                return null;
            }
        }

        public IAbortableExecution ExecutionController
        {
            [MethodRequiresInitialisedService(false)]
            get
            {
                return null;
            }
        }

        Dictionary<string, string> IVehicleProxy.RunProcess(string aProcessName,
                                                             ProcessTargetType aTargetType,
                                                             Dictionary<string, string> aParameters,
                                                             IEnumerable<SolvitraEcuDO2> aEcus,
                                                             SolvitraCurrentLogicalContextDO aCurrentContext,
                                                             SolvitraFutureLogicalContextDO aFutureContext)
        {
            return base.RunProcess(aProcessName, aTargetType, aParameters, aEcus, aCurrentContext, aFutureContext);
        }
    }
}
