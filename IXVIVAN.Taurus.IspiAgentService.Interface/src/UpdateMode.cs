namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UpdateMode : Bean
    {

        private int updatedContentField;

        private bool updateModeField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public int updatedContent
        {
            get
            {
                return this.updatedContentField;
            }
            set
            {
                this.updatedContentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public bool updateMode
        {
            get
            {
                return this.updateModeField;
            }
            set
            {
                this.updateModeField = value;
            }
        }
    }
}
