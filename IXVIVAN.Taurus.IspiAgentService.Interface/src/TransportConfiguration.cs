namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TransportConfiguration : Bean
    {

        private string displayNameField;

        private TransportPriority priorityField;

        private string fileNamePatternField;

        private bool displayField;

        private bool downloadableField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string displayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public TransportPriority priority
        {
            get
            {
                return this.priorityField;
            }
            set
            {
                this.priorityField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string fileNamePattern
        {
            get
            {
                return this.fileNamePatternField;
            }
            set
            {
                this.fileNamePatternField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public bool display
        {
            get
            {
                return this.displayField;
            }
            set
            {
                this.displayField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public bool downloadable
        {
            get
            {
                return this.downloadableField;
            }
            set
            {
                this.downloadableField = value;
            }
        }
    }
}
