using System.ComponentModel;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UncLink : ServiceUser
    {

        private string uncPathField;

        public UncLink()
        {
            this.uncPathField = "";
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string uncPath
        {
            get
            {
                return this.uncPathField;
            }
            set
            {
                this.uncPathField = value;
            }
        }
    }
}
