/*
 * FasttrackProxy is a vehicle proxy that forwards Fasttrack project, vehicle-info, logical-link
 * and job calls to a service caller, which each constructor creates as a Fasttrack2ZFV bound to
 * this proxy. Init has to run first: it registers the service with the session manager, stores the
 * communication channel and caches the interpreter's logical links. BuildLogicalLinkName later
 * uses that channel and cache to resolve and check the link a function runs on. PerformEcuFunction
 * chooses that link, runs the job through fasttrackExecuteJob and converts each returned
 * AsamParameterDO tree into SolvitraEcuFunctionParameter objects, packed into a Hashtable by
 * result index. Most other IVehicleProxy operations only throw NotImplementedException.
 */
using WELTADOR.Common.Data;
using WELTADOR.Common.Logger;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;
using Interface = Solvitra.Services.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// The service name "Fasttrack" matches the ServiceType that Init sends and the name it passes
    /// to ThrowInitFailureException.
    /// </summary>
    [Solvitra.Services.Interface.ServiceNameAttribute("Fasttrack")]
    [Solvitra.Services.Interface.ImplementsAllAttribute(true)]
    public class FasttrackProxy : VehicleProxyBase, Solvitra.Services.Interface.IVehicleProxy, WELTADOR.Taurus.ActivityNotifierInterface.IActivityNotifier, Solvitra.Services.Interface.ISolvitraServiceProxy
    {
        #region local variables
        /// <summary>
        /// Stays null until Init stores the channel; BuildLogicalLinkName reads its Channel to form
        /// the default link name.
        /// </summary>
        private Interface.SolvitraServiceChannelInfo channelInfo;
        /// <summary>
        /// Every fasttrack* method delegates to this object; vsExecute and RegisterActivityListener
        /// also cast it to IDirectlyLoadedService and IActivityNotifier, so a replacement caller
        /// must implement those interfaces or those calls fail with InvalidCastException.
        /// </summary>
        private ISolvitraFasttrack serviceCaller;
        /// <summary>
        /// Starts empty and is refilled at the end of a successful Init; while it is empty,
        /// BuildLogicalLinkName neither searches nor validates link names.
        /// </summary>
        private List<string> logicalLinks = new List<string>();
        #endregion local variables

        #region public methods
        /// <summary>
        /// Passes no session manager to the base; Init throws ApplicationException if
        /// ServiceSessionManager is still null when it runs.
        /// </summary>
        public FasttrackProxy()
        {
            serviceCaller = new Fasttrack2ZFV(this); //call ZFV
        }

        /// <summary>
        /// The session manager given here is the one Init later uses for the session UID and the
        /// init request.
        /// </summary>
        public FasttrackProxy(Interface.ISolvitraServiceSessionManagerProxy service_session_mgr_proxy)
            : base(service_session_mgr_proxy)
        {
            serviceCaller = new Fasttrack2ZFV(this); //call ZFV
        }
        #endregion public methods
        /// <summary>
        /// Returns the value of the function output arguments as list of dictionaries...
        /// </summary>
        public virtual List<Dictionary<string, object>> fasttrackExecuteJob(string service, string method, Dictionary<string, object> input)
        {
            // delegate the call to the implementation of the Service Caller
            return ServiceCaller.fasttrackExecuteJob(service, method, input);
        }

        /// <summary>
        /// Try to get a list of available projects on the interpreter
        /// </summary>
        /// <returns>List with all available projects on the Interpreter</returns>
        public List<String> fasttrackListProjects()
        {
            // delegate the call to the implementation of the Service Caller
            return (ServiceCaller.fasttrackListProjects());
        }

        /// <summary>
        /// Returns nothing and keeps no local state: whatever project is selected is held by the
        /// service caller, which later list and job calls go through.
        /// </summary>
        public void fasttrackSelectProject(String name)
        {
            // delegate the call to the implementation of the Service Caller
            ServiceCaller.fasttrackSelectProject(name);
        }

        /// <summary>
        /// try to get a list with all available vehicle infos on the interpreter
        /// </summary>
        public List<String> fasttrackListVehicleInfos()
        {
            // delegate the call to the implementation of the Service Caller
            return (ServiceCaller.fasttrackListVehicleInfos());
        }

        public void fasttrackSelectVehicleInfo(String name)
        {
            // delegate the call to the implementation of the Service Caller
            ServiceCaller.fasttrackSelectVehicleInfo(name);
        }

        /// <summary>
        ///  try to get a list with all available logical Links on the interpreter for a specific project and vehicle info
        /// </summary>
        public virtual List<string> fasttrackListLogicalLinks()
        {
            // delegate the call to the implementation of the Service Caller
            return (ServiceCaller.fasttrackListLogicalLinks());
        }

        /// <summary>
        /// The isExtendedExtraction flag and the ECU array pass through unchanged, and the caller's
        /// array is returned as is.
        /// </summary>
        public virtual EcuDO[] fasttrackGetEcuProperties(bool isExtendedExtraction, EcuDO[] ecus)
        {
            // delegate the call to the implementation of the Service Caller
            return (ServiceCaller.fasttrackGetEcuProperties(isExtendedExtraction, ecus));
        }
        /// <summary>
        /// jobArguments is passed by ref, so the service caller can replace the caller's array; the
        /// int it returns is handed back unchanged.
        /// </summary>
        public virtual int vsExecute(int jobId, string jobName, ref object[] jobArguments, int dataOutSizeHint)
        {
            return ((IDirectlyLoadedService)ServiceCaller).vsExecute(jobId, jobName, ref jobArguments, dataOutSizeHint);
        }
        #region implemented abstract members of VehicleProxyBase
        /// <summary>
        /// Checks its inputs, logs progress, sends an init request built from the
        /// FasttrackProxyInitType, stores the returned handle and caches the logical links; any
        /// failure after the checks goes to ThrowInitFailureException together with the recover
        /// flag.
        /// </summary>
        public override void Init(object Init_type, Interface.SolvitraServiceChannelInfo newCommunicationChannel, bool recover)
        {
            // A missing session manager is logged as an exception and then raised, before any
            // state changes.
            if (null == ServiceSessionManager)
            {
                ApplicationException exc = new ApplicationException("value has to be non-null");
                LocalLogger.Exception(exc, "$Exception", new object[] { Init_type, newCommunicationChannel, recover }, "Init", "Fasttrack_Init");
                throw new ApplicationException("value has to be non-null");
            }

            // Init_type must be a FasttrackProxyInitType (or a subtype); null or any other type is
            // rejected with an argument type exception that names the expected type.
            if (null == (Init_type as FasttrackProxyInitType))
            {
                Interface.SolvitraServiceArgumentTypeException exc = new Interface.SolvitraServiceArgumentTypeException("invalid Init_type", Init_type, typeof(FasttrackProxyInitType));
                LocalLogger.Exception(exc, "$Exception", new object[] { Init_type, newCommunicationChannel, recover }, "Init", "Fasttrack_Init");
                throw exc;
            }

            FasttrackProxyInitType initTypeData = Init_type as FasttrackProxyInitType;

            // store the channel information 
            this.channelInfo = newCommunicationChannel;

            // Five positional init parameters: the session manager's UID as a string, the model
            // series, the channel, and two fixed values; the request sends them in this order as
            // InitFuncParams.
            object[] args = new object[] { 
               ServiceSessionManager.SessionUID.Guid.ToString()    // add UID of session manager
                , initTypeData.ModelSeries                          // add Model series path
                , newCommunicationChannel.Channel                   // add CM channel
                , "device = (optionalstring)", string.Empty
            };
            // Logged before the request so the model series appears in the log even if
            // initialisation fails.
            String Init_type_msg = "Init Fasttrack for " + initTypeData.ModelSeries;
            LocalLogger.Progress(LogLevel.Progress, Init_type_msg, "$Interpreter", new object[] { Init_type, newCommunicationChannel, recover }, "Init", "Fasttrack_Init");

            // link the fasttrack component to the service session manager
            Interface.SolvitraServiceInitRequest Init_Req = new Interface.SolvitraServiceInitRequest();
            // Every step in this block is covered by the catch below, so a failed request, handle
            // store or link listing leaves the proxy uninitialised and is reported as an init
            // failure.
            try
            {
                // extract all properties of the init call and store it in the SolvitraServiceInitRequest object
                Init_Req.InitFunction = "Set";
                Init_Req.EndFunc = "End";
                Init_Req.InitFuncParams = args;
                // ServiceType and the CM channel let the session manager route the request for
                // this channel.
                Init_Req.ServiceType = "Fasttrack";
                Init_Req.CMChannelInfo = newCommunicationChannel;
                
                // do the init call
                Interface.SolvitraServiceHandle result = ServiceSessionManager.SendRequest_Init(Init_Req);
                
                // store the handle
                SetServiceHandle(result);

                // get list of logical links
                logicalLinks = this.fasttrackListLogicalLinks();
            }
            catch (Exception exc)
            {
                // The exception is logged with the original Init arguments before it goes to
                // ThrowInitFailureException, which decides from recover how the failure is raised.
                LocalLogger.Catch(exc, "$Catch", new object[] { Init_type, newCommunicationChannel, recover }, "Init", "Fasttrack_Init");
                ThrowInitFailureException(exc, recover, "Fasttrack");
            }
        }

        /// <summary>
        /// Sends the same "End" function name that Init registered as EndFunc.
        /// </summary>
        public override void End()
        {
            SendRequest_End("End");
        }

        /// <summary>
        /// From here on, the ReadVin, Read*, Write*, activation-code, DTC, flash, coding and
        /// plan-execution members only throw NotImplementedException, so callers must not route
        /// those operations through this proxy.
        /// </summary>
        public virtual void ReadVin(Solvitra.DataModel.SolvitraLogicalContextDO context, System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> ecus)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadVehicleConfiguration(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, ref Solvitra.DataModel.SolvitraVehicleOrderDO2 return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadExtendedVehicleConfiguration(Solvitra.DataModel.SolvitraLogicalContextDO context, Interface.ReadExtendedVehicleConfigurationMode mode, ref System.Collections.Generic.List<string> lstStr_return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadSoftwareVersion(Solvitra.DataModel.SolvitraLogicalContextDO context, ref Solvitra.DataModel.SolvitraIntegrationLevelDO return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadSoftwareVersion(Solvitra.DataModel.SolvitraEcuDO2 ecu, ref Solvitra.DataModel.SolvitraIntegrationLevelDO return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadOdometer(Solvitra.DataModel.SolvitraEcuDO2 ecu, ref Solvitra.DataModel.SolvitraOdometerDO return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        /// <summary>
        /// The two identification overrides also throw and never reach the service caller.
        /// </summary>
        public override void IdentifySingleEcu(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> additionalEcus)
        {
            throw new NotImplementedException("Not signaled for ZFV");
        }

        public override void IdentifyEcuList(Solvitra.DataModel.SolvitraLogicalContextDO context, System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> confirmedEcus, System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> missingEcus, Interface.AddressingMode addressingMode, System.Collections.Generic.List<Solvitra.DataModel.SolvitraEcuDO2> newlyDiscoveredEcus)
        {
            throw new NotImplementedException("Not signaled for ZFV");
        }

        public virtual void ReadUserProfile(Solvitra.DataModel.SolvitraLogicalContextDO context, ref Solvitra.DataModel.SolvitraUserProfileDO2 return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void DeployFlashImage(Solvitra.DataModel.SolvitraLogicalContextDO currentContext, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraFlashDescriptionDO2 flashDescription, Interface.FlashModeType flashMode)
        {
            throw new NotImplementedException("not available for ZFV");
        }

        public virtual void EraseFlashImage(Solvitra.DataModel.SolvitraLogicalContextDO currentContext, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraFlashDescriptionDO2 flashDescription, Interface.FlashModeType flashMode)
        {
            throw new NotImplementedException("not available for ZFV");
        }

        public virtual void DeployCoding(Solvitra.DataModel.SolvitraCurrentLogicalContextDO currentLogicalContext, Solvitra.DataModel.SolvitraFutureLogicalContextDO futureLogicalContext, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraCodingDescriptionDO codingDescription)
        {
            throw new System.NotImplementedException("not available for ZFV");
        }

        public virtual void WriteVehicleConfiguration(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraVehicleOrderDO2 vehicleOrder)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void WriteSoftwareVersion(Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraIntegrationLevelDO integrationLevel)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void WriteSoftwareVersion(Solvitra.DataModel.SolvitraLogicalContextDO currentContext, Solvitra.DataModel.SolvitraIntegrationLevelDO integrationLevel)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual Solvitra.DataModel.SolvitraUserProfileDO2 WriteUserProfile(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraUserProfileDO2 userProfile)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ClearDtc(Solvitra.DataModel.SolvitraContextConfigurationDO context, System.Collections.Generic.List<Solvitra.DataModel.SolvitraEcuDO2> ecu, bool ignoreFailures, System.Collections.Generic.List<Solvitra.DataModel.SolvitraDtcDO> dtcToClear, ref System.Collections.Generic.List<Solvitra.DataModel.SolvitraDtcDO> clearedDTCs)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ReadDtc(Solvitra.DataModel.SolvitraContextConfigurationDO context, System.Collections.Generic.List<Solvitra.DataModel.SolvitraEcuDO2> ecuAddresses, bool ignoreFailures, System.Collections.Generic.List<Solvitra.DataModel.SolvitraDtcDO> DTC_requests, ref System.Collections.Generic.List<Solvitra.DataModel.SolvitraDtcDO> return_value)
        {
            throw new NotImplementedException("not available for ZFV");
        }

        public virtual void EnableActivationCode(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraActivationCodeStateDO2 activationCode)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void StoreAndEnableActivationCode(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraActivationCodeStateDO2 activationCode)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void DisableActivationCode(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraActivationCodeStateDO2 activationCode)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void StoreActivationCode(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, Solvitra.DataModel.SolvitraActivationCodeStateDO2 activationCode)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void CompleteEcuInfo(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        /// <summary>
        /// Resolves a logical link, turns the input parameters into a name-to-value dictionary,
        /// runs the job and writes the converted results to outputParameters.
        /// </summary>
        public virtual void PerformEcuFunction(Solvitra.DataModel.SolvitraEcuDO2 ecu, string functionName, Interface.SolvitraEcuFunctionParameters inputParameters, string logicalLinkName, ref Hashtable outputParameters)
        {
            // Only functionName is checked here; ecu is checked only when the link name has to be
            // built from it.
            SolvitraServiceArgCheck.IsNotNull("functionName", functionName);
            String functionLogicalLinkName = string.Empty;
            // A null or empty link name is built from the ECU address, the stored channel and the
            // optional base variant.
            if (string.IsNullOrEmpty(logicalLinkName))
            {
                // override Logical Link: use stored base variant + stored channel

                functionLogicalLinkName = this.BuildLogicalLinkName(ecu);
            }
            else if (logicalLinkName.Contains("Function"))
            {
                // get logical link from input parameters
                Interface.SolvitraEcuFunctionParameter param = inputParameters.Find(delegate(Interface.SolvitraEcuFunctionParameter p)
                {
                    return p.Name == "Function";
                });
                // Any link name containing "Function" (for example "ByFunction") takes the real
                // name from the input parameter named "Function", and removing it keeps it out of
                // the job arguments; this changes the caller's parameter list.
                functionLogicalLinkName = param.Value as string;
                inputParameters.Remove(param);
            }
            else
            {
                // Any other non-empty name is used exactly as given.
                functionLogicalLinkName = logicalLinkName;
            }

            // prepare arguments
            Dictionary<string, object> arguments = new Dictionary<string, object>();
            // Parameters with a null or empty name are skipped; if two share a name, the later
            // value overwrites the earlier.
            foreach (var item in inputParameters)
            {
                if (!string.IsNullOrEmpty(item.Name))
                {
                    arguments[item.Name] = item.Value;
                }
            }

            // The link name is passed as the service argument of fasttrackExecuteJob and
            // functionName as the method.
            List<Dictionary<string, object>> resultList = this.fasttrackExecuteJob(functionLogicalLinkName, functionName, arguments);
            // convert to Hashtable
            Hashtable result = new Hashtable();
            // Hashtable keys are the boxed ints 0, 1, 2 and so on, in the order of the job
            // results, so two results give the keys 0 and 1.
            int index = 0;
            StringBuilder builder = new StringBuilder();
            string dictSeparator = string.Empty;
            foreach (var item in resultList)
            {
                // log result
                builder.Append(dictSeparator);
                // The log string wraps each result as <dictionary index="n"><values>...</values>,
                // with the values separated by single spaces.
                builder.AppendFormat("<dictionary index=\"{0}\">", index);
                dictSeparator = string.Empty;
                string innerSeparator = string.Empty;
                builder.Append("<values>");
                Dictionary<string, Interface.SolvitraEcuFunctionParameter> dict = new Dictionary<string, Interface.SolvitraEcuFunctionParameter>();
                foreach (KeyValuePair<string, object> pair in item)
                {
                    // Values that are not AsamParameterDO are logged as a warning and left out of
                    // both the output dictionary and the log string.
                    var argument = pair.Value as AsamParameterDO;
                    if (argument == null)
                    {
                        LocalLogger.Log(LogLevel.Warn, "$VariableNotSet", "unexpected job result type is skipped.", new object[] { ecu, functionName, inputParameters, logicalLinkName, outputParameters }, "PerformEcuFunction", "FasttrackProxy");
                        continue;
                    }
                    // Nested AsamParameterDO children are converted recursively, so structured
                    // results keep their hierarchy.
                    Interface.SolvitraEcuFunctionParameter p = ConvertToSolvitraEcuFunctionParameter(argument);
                    dict[pair.Key] = p;

                    builder.Append(innerSeparator);
                    builder.AppendFormat("<value name=\"{0}\" value=\"{1}\" />", pair.Key, p.GetLogString());
                    innerSeparator = " ";
                }
                builder.Append("</values>");
                // Every result gets an entry, even one whose values were all skipped, so the
                // Hashtable has as many entries as the job returned results.
                result[index++] = dict;
            }
            // The caller's Hashtable is replaced, not merged into.
            outputParameters = result;
            string value = builder.ToString();
            // The assembled result description is logged on leaving, with outputParameters already
            // set to the new Hashtable.
            LocalLogger.Leave(value, "$FunctionCallResult", new object[] { ecu, functionName, inputParameters, logicalLinkName, outputParameters }, "PerformEcuFunction", "FasttrackProxy");
        }

        public virtual void VerifyVehicleConfiguration(Solvitra.DataModel.SolvitraLogicalContextDO context, Solvitra.DataModel.SolvitraEcuDO2 ecu, string wholeVehicleOrder)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void GetAdditionalInfo(ref Solvitra.DataModel.SolvitraTherapyPlanActionDO2 therapyPlanAction, Solvitra.DataModel.SolvitraCurrentLogicalContextDO currentLogicalContext, Solvitra.DataModel.SolvitraFutureLogicalContextDO futureLogicalContext, Solvitra.DataModel.SolvitraTherapyPlanDO2 therapyPlan)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void SetConfigurationPath(string configurationPath)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void EvaluateSWUAvailability(Solvitra.DataModel.SolvitraLogicalContextDO context, System.Collections.Generic.List<Solvitra.DataModel.SolvitraTherapyPlanActionDO2> similarIfProgSWU)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ExportVehicleTherapyData(LoggableComplexType<System.Collections.Generic.IEnumerable<string>> parameters, string result, Interface.ExportVehicleTherapyDataModeType exportModeType)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        /// <summary>
        /// Listener registration goes straight to the service caller, so activity events come from
        /// it rather than from this proxy.
        /// </summary>
        public override WELTADOR.Common.ErrorCode RegisterActivityListener(IActivityListener listener)
        {
            return ((IActivityNotifier)serviceCaller).RegisterActivityListener(listener);
        }

        public virtual void MustExecAsync(LoggableComplexType<Solvitra.DataModel.SolvitraTherapyPlanActionDO2> therapyPlanAction, ref Nullable<bool> return_value)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void ExecutePlanAsync(LoggableComplexType<Solvitra.DataModel.SolvitraTherapyPlanDO2> therapyPlan, LoggableComplexType<Solvitra.DataModel.SolvitraActionPlanDO2> executedLatestActionPlan, LoggableComplexType<Solvitra.DataModel.SolvitraCurrentContextDO2> currentContext, LoggableComplexType<Solvitra.DataModel.SolvitraFutureContextDO2> futureContext, ref Nullable<bool> return_value, Interface.AsyncPlanHaltedCallback planHaltedCallback)
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual void AbortExecution()
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual bool PauseExecution()
        {
            throw new NotImplementedException("not available for current proxy");
        }

        public virtual bool ResumeExecution()
        {
            throw new NotImplementedException("not available for current proxy");
        }
        #endregion

        #region additional services
        /// <summary>
        /// Explicit interface implementation that hands the call to the base class's RunProcess
        /// unchanged.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> Solvitra.Services.Interface.IVehicleProxy.RunProcess(string actionID, Solvitra.Services.Interface.ProcessTargetType processTarget, System.Collections.Generic.Dictionary<string, string> processInfo, System.Collections.Generic.IEnumerable<Solvitra.DataModel.SolvitraEcuDO2> allConfirmedEcus, Solvitra.DataModel.SolvitraCurrentLogicalContextDO currentContext, Solvitra.DataModel.SolvitraFutureLogicalContextDO futureContext)
        {
            return base.RunProcess(actionID, processTarget, processInfo, allConfirmedEcus, currentContext, futureContext); 
        }
        #endregion

        #region protected methods
        /// <summary>
        /// build the name of the logical link for the given ECU
        /// </summary>
        protected virtual string BuildLogicalLinkName(Solvitra.DataModel.SolvitraEcuDO2 ecu)
        {
            // These argument checks sit outside the try, so a null ECU or ECU address reaches the
            // caller instead of the fallback path.
            SolvitraServiceArgCheck.IsNotNull("ecu", ecu);
            SolvitraServiceArgCheck.IsNotNull("ecu.EcuAddress", ecu.EcuAddress);
            string linkName = string.Empty;
            try
            {
                string addressString = ecu.EcuAddress;
                int number = 0;
                // A decimal address is rewritten as upper-case hex, so "18" becomes "12" and "26"
                // becomes "1A"; an address that does not parse as an int, such as "0x12", is used
                // as it stands.
                if (int.TryParse(addressString, out number))
                {
                    // convert to hex number string
                    addressString = number.ToString("X");
                }
                // With address "18" and channel "1" this gives
                // "Kwp2000_Direct_CC.Kwp2000_Direct_CC_12_ToCh_1"; if this throws, for example
                // because Init has not stored a channel, linkName stays empty and the catch below
                // handles it.
                linkName = string.Format("Kwp2000_Direct_CC.Kwp2000_Direct_CC_{0}_ToCh_{1}", addressString, channelInfo.Channel);
                // search in list of available logical links
                if (logicalLinks.Count > 0)
                {
                    // try to search resulting link name in list
                    List<string> foundLinks = logicalLinks.FindAll(delegate(string element) { return element.EndsWith(linkName); });
                    // Exactly one cached link ending with the built name is returned as it stands,
                    // including any prefix it carries; no match or several matches fall through to
                    // the base-variant step.
                    if (foundLinks.Count == 1)
                    {
                        // found link without base variant
                        // return name of logical link only
                        return foundLinks[0];
                    }
                    LocalLogger.Progress(LogLevel.Debug, "$Interpreter", "Fasttrack_BuildLogicalLinkName", new object[] { ecu }, "BuildLogicalLinkName", "Fasttrack");
                }

                // The base variant is joined directly in front of the name with no separator, so
                // "BV" gives "BVKwp2000_Direct_CC....".
                if (!string.IsNullOrEmpty(ecu.BaseVariant))
                {
                    // add base variant to basic link name
                    linkName = ecu.BaseVariant + linkName;
                }
            }
            catch (Exception exc)
            {
                // After an exception, linkName keeps whatever value it had reached, and the check
                // below still applies to it.
                LocalLogger.Catch(exc, "$Catch", new object[] { ecu }, "BuildLogicalLinkName", "Fasttrack");
                LocalLogger.Log(LogLevel.Definition, "$Logging", "falling back to default name creation: channel-only as logical link.", new object[] { ecu }, "BuildLogicalLinkName", "Fasttrack");
            }
            // While links are cached, the final name must appear in the cache exactly; otherwise
            // an argument value exception is logged and thrown, so an unknown ECU never reaches
            // the interpreter.
            if ((logicalLinks.Count > 0) &&
                (false == logicalLinks.Contains(linkName)))
            {
                Interface.SolvitraServiceArgumentValueException exc = new Interface.SolvitraServiceArgumentValueException("unknown logical link name to be used for function call due to unknown addressed ECU", linkName, "logicalLinkName");
                LocalLogger.Exception(exc, "$Exception", new object[] { ecu }, "BuildLogicalLinkName", "Fasttrack");
                throw exc;
            }
            return linkName;
        }

        /// <summary>
        /// An AsamParameterDO with no children becomes a leaf parameter carrying its value, name,
        /// data type and encoding; one with children becomes a structured parameter built from its
        /// recursively converted children, carrying only its name and data type.
        /// </summary>
        protected virtual Solvitra.Services.Interface.SolvitraEcuFunctionParameter ConvertToSolvitraEcuFunctionParameter(AsamParameterDO data)
        {
            if (null == data)
                throw new ArgumentNullException("data");
            Interface.SolvitraEcuFunctionParameter param = null;
            if (0 == data.Count)
            {
                param = new Interface.SolvitraEcuFunctionParameter(data.Value, data.Name, data.AsamDataType, data.Encoding);
            }
            else
            {
                List<Interface.SolvitraEcuFunctionParameter> lstParam = new List<Interface.SolvitraEcuFunctionParameter>();
                foreach (AsamParameterDO param_data in data)
                {
                    lstParam.Add(ConvertToSolvitraEcuFunctionParameter(param_data));
                }
                param = new Interface.SolvitraEcuFunctionParameter(data.Name, data.AsamDataType, lstParam);
            }
            return param;
        }
        #endregion
        #region helper method
        /// <summary>
        /// Hands the exception to NotifyToInterpreter; nothing here throws it.
        /// </summary>
        protected void ThrowResultException(Interface.SolvitraServiceResultException exc)
        {
            this.NotifyToInterpreter(exc, "Fasttrack>>ThrowResultException");
        }

        /// <summary>
        /// Turns a numeric Fasttrack result into an error report: result 42 gets the text
        /// "Fasttrack runtime error raised # 42", a default "V0Error" declaration and the full
        /// error path, and is then passed to the notify-error delegate with the Save option.
        /// </summary>
        protected void ThrowResultException(int result)
        {
            Solvitra.Common.ExtendedErrorDescription err_descr = new Solvitra.Common.ExtendedErrorDescription();
            err_descr.ErrorNumber = result;
            err_descr.ErrorText = string.Format("Fasttrack runtime error raised # {0}", result);

            Solvitra.Common.ErrorDeclaration err_decl;
            Solvitra.Base.SolvitraClassBase.staticCreateDefaultErrorObj("V0Error", result, out err_decl);
            this.AssignFullErrorPath(err_decl, err_descr);

            // The method info passed on is this ThrowResultException(int) overload itself.
            MethodInfo currentMethod = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
            Solvitra.Base.SolvitraClassBase.GetNotifyError()(currentMethod, err_descr, err_decl, Solvitra.Common.NotifyErrorOptions.Save);
        }
        #endregion
        #region properties
        protected Interface.SolvitraServiceChannelInfo ChannelInfo
        {
            get { return channelInfo; }
            set { channelInfo = value; }
        }

        /// <summary>
        /// Replacing this list changes which names BuildLogicalLinkName accepts, until the next
        /// Init overwrites it.
        /// </summary>
        protected List<string> LogicalLinks
        {
            get { return logicalLinks; }
            set { logicalLinks = value; }
        }

        /// <summary>
        /// The protected setter lets a subclass swap the Fasttrack2ZFV caller; the fasttrack*
        /// methods, vsExecute and RegisterActivityListener all pick up the new object.
        /// </summary>
        public ISolvitraFasttrack ServiceCaller
        {
            get { return serviceCaller; }
            protected set { serviceCaller = value; }
        }

        /// <summary>
        /// Get the execution system 
        /// </summary>
        public Interface.IExecution ExecutionSystem
        {
            // Always returns null; this proxy provides no execution system.
            get { return null; }
        }

        /// <summary>
        /// Get the execution controller 
        /// </summary>
        public Interface.IAbortableExecution ExecutionController
        {
            // Always returns null as well, so there is no controller for aborting execution
            // through this proxy.
            get { return null; }
        }
        #endregion
    }
}
