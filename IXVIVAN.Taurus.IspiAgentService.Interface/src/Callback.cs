namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CallbackExt))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
    public class Callback : IXVIVAN.Taurus.IspiAgentService.Interface.Bean {
        
        private int affectedScopeField;
        
        private int affectedUsersField;
        
        private IXVIVAN.Taurus.IspiAgentService.Interface.ContactPerson contactPersonField;
        
        private IXVIVAN.Taurus.IspiAgentService.Interface.DeviceInformation deviceField;
        
        private string executedMeasuresField;
        
        private bool locallyDeletedField;
        
        private string problemDescriptionField;
        
        private FbkItemCombination[] selectedFbkEntriesField;
        
        private string stateTicketSystemField;
        
        private string subjectField;
        
        private string suspectedCauseField;
        
        private string ticketIDField;
        
        private long timestampCallbackField;
        
        private long timestampStateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int affectedScope {
            get {
                return this.affectedScopeField;
            }
            set {
                this.affectedScopeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int affectedUsers {
            get {
                return this.affectedUsersField;
            }
            set {
                this.affectedUsersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.ContactPerson contactPerson {
            get {
                return this.contactPersonField;
            }
            set {
                this.contactPersonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public IXVIVAN.Taurus.IspiAgentService.Interface.DeviceInformation device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string executedMeasures {
            get {
                return this.executedMeasuresField;
            }
            set {
                this.executedMeasuresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool locallyDeleted {
            get {
                return this.locallyDeletedField;
            }
            set {
                this.locallyDeletedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string problemDescription {
            get {
                return this.problemDescriptionField;
            }
            set {
                this.problemDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("selectedFbkEntries", IsNullable=true, Order=7)]
        public FbkItemCombination[] selectedFbkEntries {
            get {
                return this.selectedFbkEntriesField;
            }
            set {
                this.selectedFbkEntriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string stateTicketSystem {
            get {
                return this.stateTicketSystemField;
            }
            set {
                this.stateTicketSystemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string suspectedCause {
            get {
                return this.suspectedCauseField;
            }
            set {
                this.suspectedCauseField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string ticketID {
            get {
                return this.ticketIDField;
            }
            set {
                this.ticketIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public long timestampCallback {
            get {
                return this.timestampCallbackField;
            }
            set {
                this.timestampCallbackField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public long timestampState {
            get {
                return this.timestampStateField;
            }
            set {
                this.timestampStateField = value;
            }
        }
    }
}
