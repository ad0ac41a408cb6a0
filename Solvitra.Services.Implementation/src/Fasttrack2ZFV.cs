/*
 * Gives ISolvitraFasttrack callers access to Fasttrack by sending each call as a named request
 * through a SolvitraServiceProxyBase. Each method packs its arguments into an object array, sends
 * them with SendRequest_Exec together with a one-slot return-code array and a return-value array
 * of one slot (or none for the select methods), then passes returnValues[0] to VerifyAndAssign to
 * get the typed result. Activity listener registration is handed straight to the proxy. The
 * IDirectlyLoadedService methods return 0 without sending anything.
 */
using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;
using WELTADOR.Taurus.Services.ServerBase.Interface;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    /// <summary>
    /// Class for the access to the fasttrack service through a service proxy
    /// </summary>
    public class Fasttrack2ZFV : IActivityNotifier, ISolvitraFasttrack, IDirectlyLoadedService
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Fasttrack2ZFV"/> 
        /// </summary>
        /// <param name="source">proxy</param>
        public Fasttrack2ZFV(SolvitraServiceProxyBase source)
        {
            // Every method dereferences Target, so a null proxy is rejected here instead of
            // failing on the first call.
            if (source == null)
                throw new ArgumentNullException("source");

            this.Target = source;
        }

        #region ISolvitraFasttrack Members

        public virtual System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> fasttrackExecuteJob(string projectName, string vehicleInfo, System.Collections.Generic.Dictionary<string, object> context)
        {
            object[] args = new object[] { projectName, vehicleInfo, context };

            // One slot for the single value the request returns, and one for its return code.
            object[] returnValues = new object[1];
            int[] returnCodes = new int[1];

            // The string must match the remote method name, since that name is all that selects
            // the operation.
            this.Target.SendRequest_Exec("fasttrackExecuteJob", returnCodes, args, returnValues, true);
            List<Dictionary<string, object>> result;
            this.Target.VerifyAndAssign("", returnValues[0], out result);

            return result;
        }

        public virtual System.Collections.Generic.List<string> fasttrackListProjects()
        {
            object[] args = new object[] { };
            object[] returnValues = new object[1];
            int[] returnCodes = new int[1];
            this.Target.SendRequest_Exec("fasttrackListProjects", returnCodes, args, returnValues, true);
            string[] result;
            this.Target.VerifyAndAssign("", returnValues[0], out result);

            // If result is null, the List constructor throws ArgumentNullException here, unlike
            // fasttrackListLogicalLinks, which returns an empty list.
            return new List<string>(result);
        }

        public virtual void fasttrackSelectProject(string projectName)
        {
            object[] args = new object[] { projectName };
            // The select requests return no value, so the return-value array is empty, but a
            // return-code slot is still supplied.
            object[] returnValues = new object[] { };
            int[] returnCodes = new int[1];

            this.Target.SendRequest_Exec("fasttrackSelectProject", returnCodes, args, returnValues, true);
        }

        public virtual System.Collections.Generic.List<string> fasttrackListVehicleInfos()
        {
            object[] args = new object[] { };
            object[] returnValues = new object[1];
            int[] returnCodes = new int[1];
            this.Target.SendRequest_Exec("fasttrackListVehicleInfos", returnCodes, args, returnValues, true);
            string[] result;
            this.Target.VerifyAndAssign("lŪɥͭѲ", returnValues[0], out result);

             return new List<string>(result); 
        }

        public virtual void fasttrackSelectVehicleInfo(string vehicleInfo)
        {
            object[] args = new object[] { vehicleInfo };
            object[] returnValues = new object[] { };
            int[] returnCodes = new int[1];

            this.Target.SendRequest_Exec("fasttrackSelectVehicleInfo", returnCodes, args, returnValues, true);
        }

        public virtual System.Collections.Generic.List<string> fasttrackListLogicalLinks()
        {
            object[] args = new object[] { };
            object[] returnValues = new object[1];
            int[] returnCodes = new int[1];
            this.Target.SendRequest_Exec("fasttrackListLogicalLinks", returnCodes, args, returnValues, true);
            string[] result;
            this.Target.VerifyAndAssign("iŭɭͩѲ", returnValues[0], out result);

            // A null array from the service becomes an empty list, so callers can enumerate the
            // result without checking for null.
            return result == null ? new List<string>() : new List<string>(result);
        }

        /// <summary>
        /// Method requests properties of Ecu from Fasttrack.
        /// </summary>
        /// <param name="deepInformation">Requests more detailed information whenever they are available.</param>
        /// <param name="ecuDos">Ecu IDs which information are requested of.</param>
        /// <returns>all requested information from the project data. Null if information is not available.</returns>
        public EcuDO[] fasttrackGetEcuProperties(bool deepInformation, EcuDO[] ecuDos)
        {
            object[] args = new object[] { deepInformation, ecuDos };
            object[] returnValues = new object[1];
            int[] returnCodes = new int[1];
            this.Target.SendRequest_Exec("fasttrackGetEcuProperties", returnCodes, args, returnValues, true);
            EcuDO[] result;
            this.Target.VerifyAndAssign("aŠɷͲ", returnValues[0], out result);

            // The array is returned as VerifyAndAssign produced it and may be null when the
            // project data has no information.
            return result;
        }

        /// <summary>
        /// Interface method to set Activity listener for sending activities to Activity Service
        /// </summary>
        public ErrorCode RegisterActivityListener(IActivityListener listener)
        {
            return Target.RegisterActivityListener(listener);
        }

        #endregion

        /// <summary>
        /// The service object wrapped
        /// </summary>
        public SolvitraServiceProxyBase Target { get; private set; }

        #region IDirectlyLoadedService Members

        public int vsExecute(int iJob, string sData, ref object[] aoJobArgs, int iExecCode)
        {
            // Returns 0 without sending a request and leaves aoJobArgs as passed.
            return 0;
        }

        #endregion

        #region IDirectlyLoadedService Members


        public int vsProgress(int iMode, out ProgressElementDO[] asMessages)
        {
            // The out parameter has to be assigned, so it is set to null and 0 is returned without
            // querying the proxy.
            asMessages = null;
            return 0;
        }

        #endregion
    }
}
