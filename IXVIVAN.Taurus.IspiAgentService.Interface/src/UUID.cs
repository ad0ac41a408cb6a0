namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://manager.auriga.valsaria.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UUID
    {

        private long leastSigBitsField;

        private long mostSigBitsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public long leastSigBits
        {
            get
            {
                return this.leastSigBitsField;
            }
            set
            {
                this.leastSigBitsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public long mostSigBits
        {
            get
            {
                return this.mostSigBitsField;
            }
            set
            {
                this.mostSigBitsField = value;
            }
        }
    }
}
