using System.CodeDom.Compiler;
using System.Configuration;
using Holders;
 
namespace Network_Tool_V2_1.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        static Settings defaultInstance;

        static Settings()
        {
            defaultInstance = SettingsCast.Cast (Holder129.Invoke (Holder055.Invoke ()));
        }

        public Settings()
        {

        }

        public static Settings Default
        {
            get
            {
                Settings settings = defaultInstance;
                return settings;
            }
        }
    }
}
