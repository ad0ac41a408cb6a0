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
	public class OssInfo4Istap : Configuration {
		private  string ossSessionIdField 	 ;
		private  string ossPortalIdField 	 ;
		private  string ossIstapServerField 	 ;
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public  string ossSessionId { 
			get { return ossSessionIdField ;}
			set {  ossSessionIdField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  string ossPortalId { 
			get { return ossPortalIdField ;}
			set {  ossPortalIdField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public  string ossIstapServer { 
			get { return ossIstapServerField ;}
			set {  ossIstapServerField = value;}
		}
	}
}
