using System.ComponentModel;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
	public class VirtualMachineState : Bean
    {
        private string stateField;

        private string lastInformationField;

        private string lastWarningField;

        private string lastErrorField;

        public VirtualMachineState()
        {
            this.stateField = "UNKNOWN";
        }

		[System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        [System.ComponentModel.DefaultValueAttribute("UNKNOWN")]
        public string state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

		[System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string lastInformation
        {
            get
            {
                return this.lastInformationField;
            }
            set
            {
                this.lastInformationField = value;
            }
        }

		[System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string lastWarning
        {
            get
            {
                return this.lastWarningField;
            }
            set
            {
                this.lastWarningField = value;
            }
        }

		[System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string lastError
        {
            get
            {
                return this.lastErrorField;
            }
            set
            {
                this.lastErrorField = value;
            }
        }
    }
}
