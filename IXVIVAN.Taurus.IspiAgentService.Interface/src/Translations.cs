using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [XmlTypeAttribute(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Translations : Bean
    {

        private Entry[] translationsField;

        [System.Xml.Serialization.XmlElementAttribute("translations", IsNullable = true, Order = 0)]
        public Entry[] translations
        {
            get
            {
                return this.translationsField;
            }
            set
            {
                this.translationsField = value;
            }
        }
    }
}
