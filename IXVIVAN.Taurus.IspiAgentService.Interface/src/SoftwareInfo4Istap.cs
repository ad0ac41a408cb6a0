namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SoftwareInfo4Istap : Bean {
        
        private string basisversionField;
        
        private string biosVersionMainField;
        
        private string biosVersionDockingField;
        
        private string firmwareVersionMainField;
        
        private string firmwareVersionDockingField;
        
        private string systemAPIVersionField;
        
        private string wsmVersionField;
        
        private string ivmVersionField;
        
        private long lastSysStartField;
        
        private long freeMemField;
        
        private string jetStreamTransferDirectoryField;
        
        private string istapLogArchiveDirectoryField;
        
        private string istapTempProtocolDirectoryField;
        
        private string pdfFolderField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string basisversion {
            get {
                return this.basisversionField;
            }
            set {
                this.basisversionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string biosVersionMain {
            get {
                return this.biosVersionMainField;
            }
            set {
                this.biosVersionMainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string biosVersionDocking {
            get {
                return this.biosVersionDockingField;
            }
            set {
                this.biosVersionDockingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string firmwareVersionMain {
            get {
                return this.firmwareVersionMainField;
            }
            set {
                this.firmwareVersionMainField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string firmwareVersionDocking {
            get {
                return this.firmwareVersionDockingField;
            }
            set {
                this.firmwareVersionDockingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string systemAPIVersion {
            get {
                return this.systemAPIVersionField;
            }
            set {
                this.systemAPIVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string wsmVersion {
            get {
                return this.wsmVersionField;
            }
            set {
                this.wsmVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string ivmVersion {
            get {
                return this.ivmVersionField;
            }
            set {
                this.ivmVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=8)]
        public long lastSysStart {
            get {
                return this.lastSysStartField;
            }
            set {
                this.lastSysStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=9)]
        public long freeMem {
            get {
                return this.freeMemField;
            }
            set {
                this.freeMemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string jetStreamTransferDirectory {
            get {
                return this.jetStreamTransferDirectoryField;
            }
            set {
                this.jetStreamTransferDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string istapLogArchiveDirectory {
            get {
                return this.istapLogArchiveDirectoryField;
            }
            set {
                this.istapLogArchiveDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string istapTempProtocolDirectory {
            get {
                return this.istapTempProtocolDirectoryField;
            }
            set {
                this.istapTempProtocolDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string pdfFolder {
            get {
                return this.pdfFolderField;
            }
            set {
                this.pdfFolderField = value;
            }
        }
    }
}
