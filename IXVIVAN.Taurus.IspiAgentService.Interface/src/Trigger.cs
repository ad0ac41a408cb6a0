namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://manager.auriga.valsaria.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Trigger
    {

        private short idField;

        private short levelField;

        private bool raiseField;

        private short sourceField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public short id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public short level
        {
            get
            {
                return this.levelField;
            }
            set
            {
                this.levelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public bool raise
        {
            get
            {
                return this.raiseField;
            }
            set
            {
                this.raiseField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public short source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }
    }
}
