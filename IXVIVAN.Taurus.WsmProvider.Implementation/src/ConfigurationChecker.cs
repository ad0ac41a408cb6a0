using System.IO;
using System.Xml.Schema;
using WELTADOR.Common.Configuration;

namespace IXVIVAN.Taurus.WsmProvider.Implementation
{
    /// <summary>
    /// Validierung der Konfigurationsdateien (WsmCacheConfig.xml, VirgoAccessProviderConfig.xml,
    /// VirgoAccessList.xml) gegen die eingebetteten Schemata dieser Assembly
    /// </summary>
    public class ConfigurationChecker : ConfigurationBase
    {
        /// <summary>
        /// Schema Definition einer Konfigurationsdatei
        /// </summary>
        /// <param name="path">Pfad der Konfigurationsdatei, ihr Name wählt das Schema</param>
        /// <returns>Gibt die Schemadefinition zurueck</returns>
        public XmlSchema GetSchemaDefinition(string path)
        {
            // The schema resource is named after the file: cfg\WsmCacheConfig.xml -> WsmCacheConfig.xsd
            string configClass = Path.GetFileNameWithoutExtension(path.Replace('\\', Path.AltDirectorySeparatorChar));

            using (var reader = new StringReader(GetSchemaDefinitions(configClass)[0]))
            {
                return XmlSchema.Read(reader, null);
            }
        }
    }
}
