namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
	public class Notification {
		private  UUID domainIDField 	 ;
		private  short eventCodeField 	 ;
		private  string messageField 	 ;
		private  short sessionIdField 	 ;
		private  System.DateTime timeField 	 ;
		[System.Xml.Serialization.XmlElementAttribute( Order=0, IsNullable=true)]
		public  UUID domainID { 
			get { return domainIDField ;}
			set {  domainIDField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public  short eventCode { 
			get { return eventCodeField ;}
			set {  eventCodeField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute( Order=2, IsNullable=true)]
		public  string message { 
			get { return messageField ;}
			set {  messageField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public  short sessionId { 
			get { return sessionIdField ;}
			set {  sessionIdField = value;}
		}
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public  System.DateTime time { 
			get { return timeField ;}
			set {  timeField = value;}
		}
	}
}
