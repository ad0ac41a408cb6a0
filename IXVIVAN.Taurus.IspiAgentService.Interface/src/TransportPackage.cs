namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TransportPackage : Bean
    {

        private string nameField;

        private System.DateTime createdField;

        private long checksumField;

        private System.DateTime lastSendingField;

        private int sendingAttemptsField;

        private int sendingAttemptsFailedField;

        private System.DateTime transferedField;

        private System.DateTime clearedField;

        private string targetField;

        private TransportConfiguration configurationField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public System.DateTime created
        {
            get
            {
                return this.createdField;
            }
            set
            {
                this.createdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public long checksum
        {
            get
            {
                return this.checksumField;
            }
            set
            {
                this.checksumField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public System.DateTime lastSending
        {
            get
            {
                return this.lastSendingField;
            }
            set
            {
                this.lastSendingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public int sendingAttempts
        {
            get
            {
                return this.sendingAttemptsField;
            }
            set
            {
                this.sendingAttemptsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public int sendingAttemptsFailed
        {
            get
            {
                return this.sendingAttemptsFailedField;
            }
            set
            {
                this.sendingAttemptsFailedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public System.DateTime transfered
        {
            get
            {
                return this.transferedField;
            }
            set
            {
                this.transferedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public System.DateTime cleared
        {
            get
            {
                return this.clearedField;
            }
            set
            {
                this.clearedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        public string target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
        public TransportConfiguration configuration
        {
            get
            {
                return this.configurationField;
            }
            set
            {
                this.configurationField = value;
            }
        }
    }
}
