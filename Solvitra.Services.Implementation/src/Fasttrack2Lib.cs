using System;
using System.Collections.Generic;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;
using Solvitra.Common.Diagnostics;
using Solvitra.Services.Interface;

namespace Solvitra.Services.Implementation
{
    public class Fasttrack2Lib : IActivityNotifier, ISolvitraFasttrack, IDirectlyLoadedService
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Fasttrack2Lib"/>
        /// </summary>
        /// <param name="fasttrack">service instance</param>
        /// <param name="source">source proxy</param>
        public Fasttrack2Lib(IFasttrackNative fasttrack, FasttrackProxy source)
        {
            if (fasttrack == null)
                throw new ArgumentNullException("fasttrack");

            if (source == null)
                throw new ArgumentNullException("source");

            this.Target = fasttrack;
            this.Source = source;
        }

        void VerifyServiceResult(int serviceResult)
        {
            if (serviceResult != 0)
                throw new SolvitraServiceResultException(serviceResult);
        }

        /// <summary>
        /// Requests an job execution from an additional service
        /// </summary>
        public List<Dictionary<string, object>> fasttrackExecuteJob(string projectName, string vehicleInfo, Dictionary<string, object> context)
        {
            List<Dictionary<string, object>> result;
            this.VerifyServiceResult(Target.fasttrackExecuteJob(projectName, vehicleInfo, context, out result));

            return result;
        }

        /// <summary>
        /// Requests a list of available project names.
        /// </summary>
        public List<String> fasttrackListProjects()
        {
            String[] projectNames;
            this.VerifyServiceResult(Target.fasttrackListProjects(out projectNames));

            return new List<String>(projectNames);
        }

        /// <summary>
        /// Selects the project to be worked on.
        /// </summary>
        public void fasttrackSelectProject(string projectName)
        {
            this.VerifyServiceResult(Target.fasttrackSelectProject(projectName));
        }

        /// <summary>
        /// Requests a list of available vehicle info objects.
        /// </summary>
        public List<String> fasttrackListVehicleInfos()
        {
            string[] vehicleInfo;
            this.VerifyServiceResult(Target.fasttrackListVehicleInfos(out vehicleInfo));

            return new List<String>(vehicleInfo);
        }

        /// <summary>
        /// Selects the vehicle info representing the vehicle to be worked on.
        /// </summary>
        public void fasttrackSelectVehicleInfo(string vehicleInfo)
        {
            this.VerifyServiceResult(Target.fasttrackSelectVehicleInfo(vehicleInfo));
        }

        /// <summary>
        /// Requests a list of supported logical links for the selected project and vehicle info.
        /// </summary>
        public List<String> fasttrackListLogicalLinks()
        {
            string[] logicalLinks;
            this.VerifyServiceResult(Target.fasttrackListLogicalLinks(out logicalLinks));

            return new List<String>(logicalLinks);
        }

        /// <summary>
        /// Method requests properties of Ecu from Fasttrack.
        /// </summary>
        /// <param name="deepInformation">Requests more detailed information whenever they are available.</param>
        /// <param name="ecuDos">Ecu IDs which information are requested of.</param>
        /// <returns>all requested information from the project data. Null if information is not available.</returns>
        public EcuDO[] fasttrackGetEcuProperties(bool deepInformation, EcuDO[] ecuDos)
        {
            EcuDO[] result;
            this.VerifyServiceResult(Target.fasttrackGetEcuProperties(deepInformation, ecuDos, out result));

            return result;
        }

        /// <summary>
        /// Interface method to set Activity listener for sending activities to Activity Service
        /// </summary>
        /// <param name="listener">listener</param>
        /// <returns>result</returns>
        public ErrorCode RegisterActivityListener(IActivityListener listener)
        {
            return ((IActivityNotifier)Target).RegisterActivityListener(listener);
        }

        /// <summary>
        /// Executes a service-specific program.
        /// </summary>
        public int vsExecute(int iJob, string sData, ref object[] aoJobArgs, int iExecCode)
        {
            int serviceResult = ((IDirectlyLoadedService)Target).vsExecute(iJob, sData, ref aoJobArgs, iExecCode);
            this.VerifyServiceResult(serviceResult);

            return serviceResult;
        }

        /// <summary>
        /// Method for obtaining progress information about the current/last Execute job.
        /// </summary>
        public int vsProgress(int iMode, out WELTADOR.Taurus.Services.ServerBase.Interface.ProgressElementDO[] asMessages)
        {
            int serviceResult = ((IDirectlyLoadedService)Target).vsProgress(iMode, out asMessages);
            this.VerifyServiceResult(serviceResult);

            return serviceResult;
        }

        /// <summary>
        /// Target of the service.
        /// </summary>
        public IFasttrackNative Target { get; private set; }

        /// <summary>
        /// Gets the <see cref="FasttrackProxy"/> from the currently selected tool.
        /// </summary>
        public FasttrackProxy Source { get; private set; }
    }
}
