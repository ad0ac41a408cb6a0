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
	public class PXEBootDevice : Configuration {
		
		private  string macAddressField 		 ;
		private  string deviceTypeField 		 ;
		private  string deviceImageField 		 ;
		private  string colorField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string macAddress { 
			get { return macAddressField ;}
			set {  macAddressField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string deviceType { 
			get { return deviceTypeField ;}
			set {  deviceTypeField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  string deviceImage { 
			get { return deviceImageField ;}
			set {  deviceImageField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  string color { 
			get { return colorField ;}
			set {  colorField = value;}
		}
	}
}
