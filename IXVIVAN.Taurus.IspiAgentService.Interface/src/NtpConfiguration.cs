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
	public class NtpConfiguration : Configuration {
		
		private  string typeField 		 ;
		private  string serverField 		 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string type { 
			get { return typeField ;}
			set {  typeField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string server { 
			get { return serverField ;}
			set {  serverField = value;}
		}
	}
}
