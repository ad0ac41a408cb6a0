namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    [DebuggerStepThrough()]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReserveDevice {
        
        private short errorField;
        
        private long handleField;
        
        private short idField;
        
        private ListEntry listEntryField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=0)]
        public short error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=1)]
        public long handle {
            get {
                return this.handleField;
            }
            set {
                this.handleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=2)]
        public short id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public ListEntry listEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
    }
}
