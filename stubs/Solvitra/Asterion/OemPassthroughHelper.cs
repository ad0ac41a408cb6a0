// Stand-in for the Asterion implementation library, the closed logistics library that the Solvitra services'
// AsterionProxyDirect loads and that is not rebuilt here. It answers from the node files under
// stubs/data/asterion/ (one per model series: each node a set of properties).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WELTADOR.Asterion.Interface;
using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace Solvitra.Services.Implementation.OEM
{
    /// <summary>
    /// Logistik ohne Datenbank: die Knoten einer Baureihe kommen aus ihrer Datei.
    /// </summary>
    public class OemPassthroughHelper : IAsterionNative
    {
        #region Fields
        public const int UnknownModelSeries = 1;

        private string m_modelSeries;
        #endregion

        /// <summary>
        /// Eine Sitzung mit den Knoten ihrer Baureihe.
        /// </summary>
        private class Session : AsterionSessionDO
        {
            public string Key;
            public List<Dictionary<string, string>> Nodes;
        }

        /// <summary>
        /// Verzeichnis der Knotendateien (stubs/data/asterion neben bin/).
        /// </summary>
        public static string DataDirectory
        {
            get { return Path.GetFullPath(Path.Combine(Pathfinder.BasePath, Path.Combine("..", Path.Combine("stubs", Path.Combine("data", "asterion"))))); }
        }

        #region IAsterionNative
        /// <summary>
        /// Wählt die Baureihe, deren Knotendatei es geben muss.
        /// </summary>
        public int AsterionInit(string version, string oem, string modelSeries, string arg4, string arg5, string arg6)
        {
            LocalLogger.Enter(version, oem, modelSeries);
            int result = File.Exists(NodeFile(modelSeries)) ? 0 : UnknownModelSeries;
            if (result == 0)
                m_modelSeries = modelSeries;
            LocalLogger.Leave(result);
            return result;
        }

        public int AsterionEnd()
        {
            m_modelSeries = null;
            return 0;
        }

        /// <summary>
        /// Sitzung auf den Knoten der Baureihe (ohne Angabe der bei Init gewählten); null, wenn
        /// es die Baureihe nicht gibt.
        /// </summary>
        public AsterionSessionDO StartSession(string key, string modelSeries)
        {
            string file = NodeFile(modelSeries ?? m_modelSeries);
            if (!File.Exists(file))
                return null;
            List<Dictionary<string, string>> nodes = XElement.Load(file).Elements("node")
                .Select(n => n.Elements("property").ToDictionary(p => (string)p.Attribute("name"), p => (string)p.Attribute("value")))
                .ToList();
            return new Session { Key = key, Nodes = nodes };
        }

        /// <summary>
        /// Alle Knoten, die dem Filter entsprechen; ein Filterwert null verlangt nur die Eigenschaft.
        /// </summary>
        public bool GetNodeList(AsterionSessionDO session, Dictionary<string, string> filter, out List<Dictionary<string, string>> nodes)
        {
            nodes = null;
            Session current = session as Session;
            if (current == null)
                return false;
            nodes = current.Nodes.Where(n => Matches(n, filter)).Select(n => new Dictionary<string, string>(n)).ToList();
            return true;
        }

        /// <summary>
        /// Ergänzt die Liste um die fehlenden Eigenschaften des ersten Knotens, der ihren gesetzten
        /// Werten entspricht; false, wenn keiner entspricht.
        /// </summary>
        public bool CompletePropertyList(AsterionSessionDO session, Dictionary<string, string> properties, bool option)
        {
            Session current = session as Session;
            if (current == null)
                return false;
            Dictionary<string, string> given = properties.Where(p => !string.IsNullOrEmpty(p.Value)).ToDictionary(p => p.Key, p => p.Value);
            Dictionary<string, string> node = current.Nodes.FirstOrDefault(n => Matches(n, given));
            if (node == null)
                return false;
            foreach (KeyValuePair<string, string> property in node)
            {
                string value;
                if (!properties.TryGetValue(property.Key, out value) || string.IsNullOrEmpty(value))
                    properties[property.Key] = property.Value;
            }
            return true;
        }
        #endregion

        #region Helpers
        private static string NodeFile(string modelSeries)
        {
            return Path.Combine(DataDirectory, (modelSeries ?? string.Empty) + ".xml");
        }

        private static bool Matches(Dictionary<string, string> node, Dictionary<string, string> filter)
        {
            foreach (KeyValuePair<string, string> condition in filter)
            {
                string value;
                if (!node.TryGetValue(condition.Key, out value))
                    return false;
                if (condition.Value != null && condition.Value != value)
                    return false;
            }
            return true;
        }
        #endregion
    }
}
