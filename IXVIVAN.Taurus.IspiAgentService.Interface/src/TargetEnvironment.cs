namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetEnvironment : Bean
    {

        private string[] stringField;

        [System.Xml.Serialization.XmlElementAttribute("string", IsNullable = true, Order = 0)]
        public string[] @string
        {
            get
            {
                return this.stringField;
            }
            set
            {
                this.stringField = value;
            }
        }
    }
}
