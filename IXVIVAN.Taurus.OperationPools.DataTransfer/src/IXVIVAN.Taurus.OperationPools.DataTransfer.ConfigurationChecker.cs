/*
 * Both overrides set the inherited asm field to the assembly holding this class, then hand the
 * call to the base class, which runs with that value already set.
 */
using System.Reflection;

using WELTADOR.Common.Configuration;

namespace IXVIVAN.Taurus.OperationPools.DataTransfer
{
    public class ConfigurationChecker : ConfigurationBase
    {
        public override string[] GetSchemaDefinitions(string configClass)
        {
            // This assignment must come before the base call, or the base call would see whatever
            // asm held before.
            asm = Assembly.GetExecutingAssembly();
            return base.GetSchemaDefinitions(configClass);
        }

        public override bool IsValidConfigurationFile(string configFile, out ConfigurationErrorEntry[] results)
        {
            asm = Assembly.GetExecutingAssembly();
            return base.IsValidConfigurationFile(configFile, out results);
        }
    }

}
