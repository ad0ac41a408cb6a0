namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SyncDataItem : Bean
    {

        private string sourceField;

        private string destinationField;

        private string sourceUserNameField;

        private string sourcePasswordField;

        private string destinationUserNameField;

        private string destinationPasswordField;

        private int maxRetriesField;

        private int waitTimeRetriesField;

        private string logFileField;

        public SyncDataItem()
        {
            this.maxRetriesField = 5;
            this.waitTimeRetriesField = 30;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string source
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

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string destination
        {
            get
            {
                return this.destinationField;
            }
            set
            {
                this.destinationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string sourceUserName
        {
            get
            {
                return this.sourceUserNameField;
            }
            set
            {
                this.sourceUserNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string sourcePassword
        {
            get
            {
                return this.sourcePasswordField;
            }
            set
            {
                this.sourcePasswordField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string destinationUserName
        {
            get
            {
                return this.destinationUserNameField;
            }
            set
            {
                this.destinationUserNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public string destinationPassword
        {
            get
            {
                return this.destinationPasswordField;
            }
            set
            {
                this.destinationPasswordField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
        public int maxRetries
        {
            get
            {
                return this.maxRetriesField;
            }
            set
            {
                this.maxRetriesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
        public int waitTimeRetries
        {
            get
            {
                return this.waitTimeRetriesField;
            }
            set
            {
                this.waitTimeRetriesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
        public string logFile
        {
            get
            {
                return this.logFileField;
            }
            set
            {
                this.logFileField = value;
            }
        }
    }
}
