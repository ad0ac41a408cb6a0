namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
	public class NetworkConfiguration : Configuration {
		private  NicConfiguration externalInterfaceField ;
		private  NicConfiguration internalInterfaceField ;
		private  NicConfiguration rackInternalInterfaceField ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
		public  NicConfiguration externalInterface { 
			get { return externalInterfaceField ;}
			set {  externalInterfaceField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
		public  NicConfiguration internalInterface { 
			get { return internalInterfaceField ;}
			set {  internalInterfaceField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  NicConfiguration rackInternalInterface { 
			get { return rackInternalInterfaceField ;}
			set {  rackInternalInterfaceField = value;}
		}
	}
}
