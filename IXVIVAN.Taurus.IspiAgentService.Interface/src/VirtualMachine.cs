namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VirtualMachine : Configuration
    {
        private string idField;

        private string pathField;

        private string vmnameField;

        private string hostnameField;

        private string ipField;

        private int memoryField;

        private ScsiConfiguration[] scsiConfigurationsField;

        private HarddiskConfiguration[] harddiskConfigurationsField;

        private DvdRomConfiguration[] dvdRomConfigurationsField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string id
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
        public string path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string vmname
        {
            get
            {
                return this.vmnameField;
            }
            set
            {
                this.vmnameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string hostname
        {
            get
            {
                return this.hostnameField;
            }
            set
            {
                this.hostnameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string ip
        {
            get
            {
                return this.ipField;
            }
            set
            {
                this.ipField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public int memory
        {
            get
            {
                return this.memoryField;
            }
            set
            {
                this.memoryField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public ScsiConfiguration[] scsiConfigurations
        {
            get
            {
                return this.scsiConfigurationsField;
            }
            set
            {
                this.scsiConfigurationsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 7)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public HarddiskConfiguration[] harddiskConfigurations
        {
            get
            {
                return this.harddiskConfigurationsField;
            }
            set
            {
                this.harddiskConfigurationsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order = 8)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public DvdRomConfiguration[] dvdRomConfigurations
        {
            get
            {
                return this.dvdRomConfigurationsField;
            }
            set
            {
                this.dvdRomConfigurationsField = value;
            }
        }
    }
}
