// Stand-in for the Fasttrack implementation library, a closed library that talks to the vehicle
// through a tester and is not rebuilt here. The Solvitra services' FasttrackProxyDirect loads it from FtmService;
// the Solvitra session manager stand-in runs it as the service type "Fasttrack" (bin/Fasttrack.dll).
// It has no tester: it answers from the project files under stubs/data/fasttrack/ (one per model
// series: ECUs with logical link, properties, DTCs and job results).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Solvitra.Services.Implementation;
using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Fasttrack.Interface;
using WELTADOR.Taurus.ActivityNotifierInterface;
using WELTADOR.Taurus.Services.ServerBase.Interface;

namespace WELTADOR.Fasttrack.Implementation
{
    /// <summary>
    /// Fasttrack ohne Tester: Projekt, Steuergeräte und Jobergebnisse kommen aus der Projektdatei
    /// der Baureihe.
    /// </summary>
    public class FasttrackNative : IFasttrackNative
    {
        #region Fields
        public const int UnknownProject = 1;
        public const int UnknownLogicalLink = 2;
        public const int UnknownJob = 3;
        public const int NotInitialized = 4;
        public const int NotSupported = 5;

        /// <summary>
        /// Platzhalter des Kanals in den logischen Links der Projektdatei.
        /// </summary>
        private const string ChannelPlaceholder = "{channel}";

        private readonly List<IActivityListener> m_listeners = new List<IActivityListener>();
        private XElement m_project;
        private string m_vehicleInfo;
        private string m_channel;
        private string m_location;
        #endregion

        /// <summary>
        /// Verzeichnis der Projektdateien (stubs/data/fasttrack neben bin/).
        /// </summary>
        public static string DataDirectory
        {
            get { return Path.GetFullPath(Path.Combine(Pathfinder.BasePath, Path.Combine("..", Path.Combine("stubs", Path.Combine("data", "fasttrack"))))); }
        }

        #region Service functions of the interpreter
        /// <summary>
        /// Start als Dienst einer Sitzung: wählt das Projekt auf dem Kanal.
        /// </summary>
        public int Set(string session, string project, string channel, string device, string options)
        {
            return fasttrackInit(string.Empty, m_vehicleInfo, project, channel, device, options);
        }

        public int End()
        {
            return fasttrackEnd();
        }
        #endregion

        #region IFasttrackNative
        /// <summary>
        /// Wählt das Projekt der Baureihe; Fahrzeuginfo, Kanal und Ort des Fahrzeugs werden gemerkt.
        /// </summary>
        public int fasttrackInit(string oem, string vehicleInfo, string project, string channel, string location, string options)
        {
            LocalLogger.Enter(oem, vehicleInfo, project, channel, location, options);
            m_vehicleInfo = vehicleInfo;
            m_channel = channel;
            m_location = location;
            int result = fasttrackSelectProject(project);
            LocalLogger.Leave(result, m_location);
            return result;
        }

        public int fasttrackEnd()
        {
            m_project = null;
            return 0;
        }

        public int fasttrackListProjects(out string[] projects)
        {
            projects = Directory.GetFiles(DataDirectory, "*.xml").Select(Path.GetFileNameWithoutExtension).ToArray();
            return 0;
        }

        public int fasttrackSelectProject(string project)
        {
            string file = Path.Combine(DataDirectory, project + ".xml");
            if (string.IsNullOrEmpty(project) || !File.Exists(file))
                return UnknownProject;
            m_project = XElement.Load(file);
            return 0;
        }

        public int fasttrackListVehicleInfos(out string[] vehicleInfos)
        {
            vehicleInfos = m_vehicleInfo == null ? new string[0] : new string[] { m_vehicleInfo };
            return 0;
        }

        public int fasttrackSelectVehicleInfo(string vehicleInfo)
        {
            m_vehicleInfo = vehicleInfo;
            return 0;
        }

        public int fasttrackListLogicalLinks(out string[] logicalLinks)
        {
            logicalLinks = null;
            if (m_project == null)
                return NotInitialized;
            logicalLinks = m_project.Elements("ecu").Select(LogicalLink).ToArray();
            return 0;
        }

        /// <summary>
        /// Führt den Job auf dem Steuergerät des logischen Links aus: eine Ergebniszeile je result.
        /// </summary>
        public int fasttrackExecuteJob(string target, string jobName, Dictionary<string, object> parameters, out List<Dictionary<string, object>> results)
        {
            results = null;
            if (m_project == null)
                return NotInitialized;
            XElement ecu = m_project.Elements("ecu").FirstOrDefault(e => LogicalLink(e) == target);
            if (ecu == null)
                return UnknownLogicalLink;
            XElement job = ecu.Elements("job").FirstOrDefault(j => (string)j.Attribute("name") == jobName);
            if (job == null)
                return UnknownJob;
            results = job.Elements("result")
                .Select(r => r.Elements("parameter").ToDictionary(p => (string)p.Attribute("name"), p => (object)ToParameter(p)))
                .ToList();
            return 0;
        }

        /// <summary>
        /// Eigenschaften der angefragten Steuergeräte, ohne Anfrage aller des Projekts. Ein
        /// Steuergerät ausserhalb des Projekts antwortet nicht (keine Eigenschaften); sind
        /// Argumente angefragt, kommen die Fehlerspeichereinträge als Liste unter "DTC" dazu.
        /// </summary>
        public int fasttrackGetEcuProperties(bool option, EcuDO[] ecus, out EcuDO[] result)
        {
            result = null;
            if (m_project == null)
                return NotInitialized;
            if (ecus == null || ecus.Length == 0)
                ecus = m_project.Elements("ecu").Select(e => new EcuDO((uint)e.Attribute("address"), (string)e.Attribute("variant"), null)).ToArray();
            result = ecus.Select(Answer).ToArray();
            return 0;
        }

        public ErrorCode RegisterActivityListener(IActivityListener listener)
        {
            lock (m_listeners) { m_listeners.Add(listener); }
            return ErrorCode.OK;
        }

        /// <summary>
        /// Dienstspezifische Aufträge gibt es ohne Tester nicht.
        /// </summary>
        public int vsExecute(int iJob, string sData, ref object[] aoJobArgs, int iExecCode)
        {
            return NotSupported;
        }

        public int vsProgress(int iMode, out ProgressElementDO[] asMessages)
        {
            asMessages = new ProgressElementDO[0];
            return 0;
        }
        #endregion

        #region Helpers
        private string LogicalLink(XElement ecu)
        {
            return ((string)ecu.Attribute("link")).Replace(ChannelPlaceholder, m_channel);
        }

        private EcuDO Answer(EcuDO request)
        {
            EcuDO answer = new EcuDO(request.DiagnosticAddress, request.BaseVariant, request.Arguments);
            XElement ecu = m_project.Elements("ecu").FirstOrDefault(e => (uint)e.Attribute("address") == request.DiagnosticAddress);
            if (ecu == null)
                return answer;
            foreach (XElement property in ecu.Elements("property"))
                answer.Properties[(string)property.Attribute("name")] = (string)property.Attribute("value");
            if (request.Arguments.Length > 0)
            {
                answer.Properties["DTC"] = ecu.Elements("dtc")
                    .Select(d => d.Elements("property").ToDictionary(p => (string)p.Attribute("name"), p => (object)(string)p.Attribute("value")))
                    .ToList();
            }
            return answer;
        }

        private static AsamParameterDO ToParameter(XElement element)
        {
            AsamParameterDO parameter = new AsamParameterDO();
            parameter.Name = (string)element.Attribute("name");
            parameter.AsamDataType = (string)element.Attribute("type");
            parameter.Encoding = (string)element.Attribute("encoding");
            foreach (XElement child in element.Elements("parameter"))
                parameter.Add(ToParameter(child));
            if (parameter.Count == 0)
                parameter.Value = ToValue(parameter.AsamDataType, (string)element.Attribute("value"));
            return parameter;
        }

        private static object ToValue(string type, string text)
        {
            switch (type)
            {
                case "A_FLOAT64":
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case "A_INT32":
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case "A_UINT32":
                    return uint.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
        #endregion
    }
}
