using WELTADOR.Common.Configuration;
using System.Reflection;

namespace WELTADOR.Taurus.DealerInfoProvider.Implementation
{
    /// <summary>
    /// Validierung der Konfigurationsdatei
    /// </summary>
    public class ConfigurationChecker : ConfigurationBase
    {
        /// <summary>
        /// Schema Definition
        /// </summary>
        /// <param name="configClass">Konfigurationsklasse (<code>Provider</code> oder noch andere)</param>
        /// <returns>Gibt die Schemadefinition zurueck</returns>
        public override string[] GetSchemaDefinitions(string configClass)
        {
            // asm must be set to this plug-in's assembly before the base call, because the base
            // call runs with whatever asm holds at that moment.
            asm = Assembly.GetExecutingAssembly();
            return base.GetSchemaDefinitions(configClass);
        }

        public override bool IsValidConfigurationFile(string configFile, out ConfigurationErrorEntry[] results)
        {
            // Same order as above: asm is set to this assembly first, then the base check runs.
            asm = Assembly.GetExecutingAssembly();
            return base.IsValidConfigurationFile(configFile, out results);
        }
    }
}
