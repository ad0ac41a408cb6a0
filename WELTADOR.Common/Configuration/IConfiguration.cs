/*
 * Contract for validating a plugin's configuration files or raw configuration text against its
 * schemas; each check returns true when it collects no entries and hands back all problems found
 * through results.
 */
namespace WELTADOR.Common.Configuration
{
    /// <summary>
    /// Prüfung der Konfigurationsdateien eines Plugins gegen seine Schemata.
    /// </summary>
    public interface IConfiguration
    {
        string[] GetSchemaDefinitions(string configClass);

        bool IsValidConfigurationFile(string configurationFile, out ConfigurationErrorEntry[] results);

        bool IsValidConfigurationFile(string configurationFile, string configClass, out ConfigurationErrorEntry[] results);

        bool IsValidConfigurationText(string configurationContents, string configClass, out ConfigurationErrorEntry[] results);
    }
}
