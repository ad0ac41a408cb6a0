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
	public class NicConfiguration : Configuration {
		private  string defaultGatewayField ;
		private  string ipField ;
		private  string macAddressField ;
		private  string nameField ;
		private  string networkMaskField ;
		private  DiscoverMode discoverModeField ;
		
		private  bool discoverModeFieldSpecified;
		[System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
		public  string defaultGateway { 
			get { return defaultGatewayField ;}
			set {  defaultGatewayField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
		public  string ip { 
			get { return ipField ;}
			set {  ipField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
		public  string macAddress { 
			get { return macAddressField ;}
			set {  macAddressField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3, IsNullable=true)]
		public  string name { 
			get { return nameField ;}
			set {  nameField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=4, IsNullable=true)]
		public  string networkMask { 
			get { return networkMaskField ;}
			set {  networkMaskField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public  DiscoverMode discoverMode { 
			get { return discoverModeField ;}
			set {  discoverModeField = value;}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public  bool discoverModeSpecified {
			get {
				return this.discoverModeFieldSpecified;
			}
			set {
				this.discoverModeFieldSpecified = value;
			}
		}
	}
}
