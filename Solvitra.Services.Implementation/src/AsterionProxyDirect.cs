/*
 * Wraps a loaded implementation library so logistics and update calls reach an ASTERION service
 * through the IAsterionNative interface. Init must run first: it resolves a path with Pathfinder,
 * calls LoadLib to build the passthrough helper and fill _service, then calls AsterionInit with
 * the channel's OEM plugin name and the model series from the init object. UpdateContext then uses
 * _service for each call, opening a session per call and either completing a property list or
 * fetching a node list, depending on UpdateDtcByService. The ILogisticsProxy methods marked
 * MethodImplemented(false) return without touching their arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WELTADOR.Asterion.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using Solvitra.DataModel;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Proxy to directly connect to a closed WELTADOR implementation library
    /// </summary>
    [ServiceName("AsterionDirect")]
    [ImplementsAll(true)]
    public class AsterionProxyDirect : SolvitraServiceProxyBase, ILogisticsProxy, ISolvitraServiceProxy
    {
        /// <summary>
        /// Holds the passthrough helper built in LoadLib; _service is taken from it, so both are
        /// null until Init has loaded the library.
        /// </summary>
        private AsterionImplPassthroughHelper _impl;

        /// <summary>
        /// Every call in Init and UpdateContext goes through this reference, so calling them before
        /// a successful LoadLib gives a NullReferenceException.
        /// </summary>
        private IAsterionNative _service;

        private SolvitraServiceChannelInfo _channelInfo;

        List<string> _LogicalLinks = new List<string>();

        /// <summary>
        /// Initializes a new instance of <see cref="AsterionProxyDirect"/> 
        /// </summary>
        public AsterionProxyDirect(ISolvitraServiceSessionManagerProxy sessionManager)
            : base()
        {
        }

        /// <summary>
        /// Loads the implementation library and initializes ASTERION to the model series of the init object.
        /// </summary>
        /// <param name="initObject">an <see cref="AsterionProxyInitType"/></param>
        /// <param name="channelInfo">channel information</param>
        /// <param name="readOnly">read-only flag</param>
        public override void Init(object initObject, SolvitraServiceChannelInfo channelInfo, bool readOnly)
        {
            String targetPath = null;

            if (targetPath == null)
                targetPath = Path.Combine(Pathfinder.GetPath(GlobalConstants.DEFAULTPATH_SPECIAL_APPLICATION, GlobalConstants.LOCATIONID_SPECIAL_APPLICATION), "");
            if (!string.IsNullOrEmpty(targetPath))
                targetPath = Path.Combine(targetPath, "");
            // LoadLib fills _impl and _service and returns false instead of throwing, so this
            // check is what stops Init before _service is used while still null.
            if (!LoadLib(targetPath))
            {
                throw new SolvitraServiceException("AsterionProxyDirect; ");
            }

            // A direct cast, so an init object of any other type throws InvalidCastException here,
            // after the library has already been loaded.
            AsterionProxyInitType proxyInitType = (AsterionProxyInitType)initObject;
            String oemPluginName = channelInfo.Oem;

            int Result;

            // The service reports success as 0, and any other code throws below, so ChannelInfo is
            // set only when initialisation succeeded.
            Result = _service.AsterionInit("1", oemPluginName, proxyInitType.ModelSeries, "", "", "");
            if (Result != 0)
            {
                throw new SolvitraServiceException("AsterionProxyDirect; Error code is unknown");
            }

            this.ChannelInfo = channelInfo;
        }

        //Not needed for now. Stub added to enable the end-call.
        public override void End()
        {
        }

        [MethodImplemented(false)]
        public virtual void GetExpectedEcus(SolvitraCurrentLogicalContextDO context, Dictionary<String, IEnumerable<SolvitraEcuDO2>> inventory, ref List<SolvitraEcuDO2> expectedEcus)
        {
            // Returns at once, so expectedEcus stays exactly as the caller passed it.
            return;
        }

        [MethodImplemented(false)]
        public void CalculatePlan(SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext, SolvitraTherapyPlanDO2 originalPlan, ref SolvitraTherapyPlanDO2 resultingPlan)
        {
            return;
        }

        [MethodImplemented(false)]
        public void RegardSolvitraChanges(SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext, SolvitraTherapyPlanDO2 originalPlan)
        {
            return;
        }

        [MethodImplemented(false)]
        public void DeterminePossibleGoalLevels(string vin17, String solvitraBrand, ref List<string> possibleGoalLevels)
        {
            return;
        }

        [MethodImplemented(false)]
        public void DetermineGoalLevel(String vin17, string marke, ref string goalLevel)
        {
            return;
        }

        [MethodImplemented(false)]
        public void ReInit()
        {
            return;
        }

        [MethodImplemented(false)]
        public void FindModelSeriesGroupByVin(String mainVin17, ref ModelSeriesGroupDO result)
        {
            return;
        }

        [MethodImplemented(false)]
        public void IsLogisticsRelevant(SolvitraTherapyPlanActionDO2 action, ref Boolean? logisticsRelevant)
        {
            return;
        }

        [MethodImplemented(false)]
        public void GetPreviousOemVersion(SolvitraCurrentLogicalContextDO currentContext, ref OemVersionQueryResultDO result)
        {
            return;
        }

        [MethodImplemented(false)]
        public void GetSupportsPartialPlans(ref Boolean? supportsPartialPlans)
        {
            return;
        }

        [MethodImplemented(true)]
        public void UpdateContext(SolvitraCurrentLogicalContextDO currentContext, SolvitraFutureLogicalContextDO futureContext, List<SolvitraEcuDO2> inventory, UpdateContextActions updateActions) 
        {
            // modelSeries stays null when no current context is given, and StartSession then
            // receives null.
            string modelSeries = null;
            if (currentContext != null)
                modelSeries = currentContext.SharedSettings.ModelSeriesGroup;

            // Complete mode sends the caller's properties to the service, reads the same
            // dictionary back after the call, and folds keys with known suffixes into the entry of
            // their base key.
            if (updateActions.UpdateDtcByService == UpdateContextActionMode.Complete)
            {
                String sSessionKey = "Gŏ";
                AsterionSessionDO currentSession = _service.StartSession(sSessionKey, modelSeries);
                Dictionary<String, String> properties = new Dictionary<string, string>();
                if (updateActions.Properties != null)
                {
                    // update properties
                    foreach (KeyValuePair<String, SolvitraStringDO> propPair in updateActions.Properties)
                    {
                        // Entries with an empty key or a null value are left out, so they are
                        // neither sent nor returned.
                        if (string.IsNullOrEmpty(propPair.Key))
                            // no property name for value
                            continue;
                        if (propPair.Value == null)
                            // property value-string-DO is null
                            continue;
                        String propText = propPair.Value.DefaultString;
                        String propName = propPair.Key;
                        properties.Add(propName, propText);
                    }
                }

                // A false result throws, so updateActions.Properties keeps its old value when the
                // service call fails.
                bool result = _service.CompletePropertyList(currentSession, properties, true);
                if (!result)
                {
                    throw new SolvitraServiceException("OemOperationsImpl; " + "");
                }
                Dictionary<String, SolvitraStringDO> propertiesResult = new Dictionary<string, SolvitraStringDO>();
                if (null != properties)
                {
                    foreach (KeyValuePair<String, String> propPair in properties)
                    {
                        propertiesResult[propPair.Key] = new SolvitraStringDO(propPair.Value);
                        String key = propPair.Key;
                        String text = null;
                        String cat = null;
                        String nbKey = null;
                        // The suffix checks run one after another on the shortened key, so a key
                        // can lose several suffixes in one pass, e.g.
                        // "A_TEXTID_IFR_TECHNOLOGIE_NB" first sets nbKey and becomes
                        // "A_TEXTID_IFR_TECHNOLOGIE", then sets cat and becomes "A".
                        if (key.EndsWith("_BEZ"))
                        {
                            text = propPair.Value;
                            key = key.Substring(0, key.Length - 4);
                        }
                        if (key.EndsWith("-ŋɥ"))
                        {
                            text = propPair.Value;
                            key = key.Substring(0, key.Length - 3);
                        }
                        if (key.EndsWith("_NB"))
                        {
                            nbKey = propPair.Value;
                            key = key.Substring(0, key.Length - 3);
                        }
                        if (key.EndsWith("_TEXTID_IFR_TECHNOLOGIE"))
                        {
                            cat = propPair.Value;
                            // The suffix "_TEXTID_IFR_TECHNOLOGIE" is 23 characters long, so this
                            // leaves just the base key.
                            key = key.Substring(0, key.Length - 23);
                        }

                        if (text == null && nbKey == null && cat == null)
                            continue;
                        propertiesResult.Remove(propPair.Key);
                        SolvitraStringDO str;
                        // A base key that is missing, or maps to null, gets a new entry here, so
                        // that TextId or TextCategory can be set on it below.
                        if (!propertiesResult.TryGetValue(key, out str) || str == null)
                            str = propertiesResult[key] = new SolvitraStringDO(nbKey);
                        if (nbKey != null)
                        {
                            // A "_NB" value replaces the entry's string but keeps the TextId and
                            // TextCategory gathered so far, e.g. after "DOOR_BEZ"="T1" then
                            // "DOOR_NB"="N5", the entry under "DOOR" holds "N5" with TextId "T1".
                            SolvitraStringDO oldString = str;
                            str = propertiesResult[key] = new SolvitraStringDO(nbKey);
                            str.TextId = oldString.TextId;
                            str.TextCategory = oldString.TextCategory;
                        }
                        if (text != null)
                            str.TextId = text;
                        if (cat != null)
                            str.TextCategory = cat;
                    }
                }
                // The caller's Properties is replaced by the merged map, so suffixed keys no
                // longer appear in it.
                updateActions.Properties = propertiesResult;
            }

            // Update mode differs from Complete mode: entries with a null value are still sent as
            // filter entries with a null text, and the service's nodes are returned in Objects,
            // not Properties.
            if (updateActions.UpdateDtcByService == UpdateContextActionMode.Update)
            {
                String sSessionKey = "Gŏ";
                AsterionSessionDO currentSession = _service.StartSession(sSessionKey, modelSeries);
                Dictionary<String, String> filter = new Dictionary<string, string>();
                if (updateActions.Properties != null)
                {
                    // update properties
                    foreach (KeyValuePair<String, SolvitraStringDO> propPair in updateActions.Properties)
                    {
                        if (string.IsNullOrEmpty(propPair.Key))
                            // no property name for value
                            continue; // continue in foreach
                        String propText = null;
                        if (propPair.Value != null)
                            propText = propPair.Value.DefaultString;
                        String propName = propPair.Key;
                        filter.Add(propName, propText);
                    }
                }
                List<Dictionary<String, String>> list;
                bool result = _service.GetNodeList(currentSession, filter, out list);
                if (!result)
                {
                    throw new SolvitraServiceException("OemOperationsImpl; " + "");
                }
                if (null != list)
                {
                    // Existing Objects are kept, and the non-null nodes are appended after them.
                    if (updateActions.Objects == null)
                        updateActions.Objects = new List<Object>();
                    foreach (Dictionary<String, String> node in list)
                        if (null != node)
                            updateActions.Objects.Add(node);
                }
            }
        }

        /// <summary>
        /// Loads the implementation library from the given file.
        /// </summary>
        /// <param name="file">The library file to load</param>
        /// <returns>True, if the library was loaded. False in every other case</returns>
        private Boolean LoadLib(String file)
        {
            // Progress is logged at Notification level before loading, at Result level on success,
            // and at ProcessError level on failure.
            LogLevel level = LogLevel.Notification;
            String classStr = "";
            String methodStr = "LoadOEMPlugin";

            LocalLogger.Progress(level, classStr, methodStr, new Object[] { file }, "HŬɣͥ", "");

            try
            {
                // GetAssemblyName reads the assembly identity from the file and throws if the file
                // is missing or is not a .NET assembly, which the catch below turns into a false
                // result.
                System.Reflection.AssemblyName assembly = System.Reflection.AssemblyName.GetAssemblyName(file);

                // The base class creates the helper named by this full type name from the
                // assembly, and AsterionImplPassthroughHelper then exposes it as IAsterionNative.
                object passThroughHelper = this.LoadImplementation<object>(assembly, "Solvitra.Services.Implementation.OEM.OemPassthroughHelper");
                _impl = new AsterionImplPassthroughHelper(passThroughHelper);
                _service = _impl.ServiceInstance;

                level = LogLevel.Result;

                LocalLogger.Progress(level, classStr, methodStr, new Object[] { file }, "HŬɣͥ", "");

                return true;
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so control falls through to the failure
                // log and returns false.
                LocalLogger.Catch(e, classStr, new Object[] { file }, "HŬɣͥ", "");
            }
            level = LogLevel.ProcessError;

            String text1 = "";

            LocalLogger.Progress(level, text1, methodStr, new Object[] { file }, "HŬɣͥ", "");

            return false;
        }

        /// <summary>
        /// Channel information the proxy was initialized with
        /// </summary>
        private SolvitraServiceChannelInfo ChannelInfo
        {
            get { return _channelInfo; }
            set { _channelInfo = value; }
        }

        /// <summary>
        /// List of logical links
        /// </summary>
        private List<string> LogicalLinks
        {
            get { return _LogicalLinks; }
            set { _LogicalLinks = value; }
        }
    }
}
